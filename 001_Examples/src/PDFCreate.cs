/*
 * Writes a two-page A4 PDF report of gaze-test results with iTextSharp. Page one is a text table
 * of per-object scores taken from caller lists, plus summary values read from
 * StaticVariableField_For_GazeTest; page two holds two camera screenshots. GeneratePDF or
 * GeneratePDF_forFollowing stores the lists, builds a timestamped path under
 * Application.dataPath/log and starts the matching coroutine. That coroutine writes the text,
 * waits for a static "canvas created" flag together with getCanvas_bool (set by GetCanvasData or
 * GetTraceCanvasData), then captures paramCam and heatMapCam into capturedTex and places each
 * image. Update holds a debug key that swaps the heat-map camera and debugCanvas visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using iTextSharp.text;
using iTextSharp.text.pdf;
using UnityEngine.UI;

public class PDFCreate : MonoBehaviour
{

    /// <summary>
    /// Per-object fractions for the stationary-gaze report; GeneratePDF replaces these references
    /// with the caller's lists.
    /// </summary>
    List<float> lList;
    List<float> sList;
    List<float> aList;

    /// <summary>
    /// Per-object fractions for the following report, set by GeneratePDF_forFollowing.
    /// </summary>
    List<float> gf_lList;
    List<float> gf_aList;

    /// <summary>
    /// Both wait coroutines require this flag. It is set by the two Get...CanvasData calls and
    /// cleared after the first capture and again after the second.
    /// </summary>
    private bool getCanvas_bool;

    private CanvasScaler canvasScaler;
    /// <summary>
    /// Only Update reads this; while it is null the debug key does nothing.
    /// </summary>
    private CanvasScaler canvasScaler_HeatMap;

    public Camera paramCam;
    public Camera heatMapCam;

    /// <summary>
    /// Holds the latest TakeScreenshot result until AddImageToPDF encodes it.
    /// </summary>
    private Texture2D capturedTex;

    [SerializeField] Canvas[] debugCanvas;

    // Start is called before the first frame update
    public void Start()
    {
        lList = new List<float>();
        sList = new List<float>();
        aList = new List<float>();

        gf_lList = new List<float>();
        gf_aList = new List<float>();

        getCanvas_bool = false;
    }

    // Update is called once per frame
    private void Update() {


        //for debug
        if(canvasScaler_HeatMap != null)
        {
            // Logs every frame once the heat-map scaler has been supplied.
            Debug.Log("UI : " + canvasScaler_HeatMap.uiScaleMode.ToString());
            if (Input.GetKeyDown(KeyCode.C))
            {
                // Only depths of exactly -2 or 1 are toggled; with any other depth the C key is
                // ignored.
                if (heatMapCam.depth == -2)
                {
                    heatMapCam.depth = 1;
                    for (int j = 0; j < debugCanvas.Length; j++)
                    {
                        debugCanvas[j].enabled = false;
                    }
                }
                else if (heatMapCam.depth == 1)
                {
                    heatMapCam.depth = -2;
                    for (int j = 0; j < debugCanvas.Length; j++)
                    {
                        debugCanvas[j].enabled = true;
                    }
                }
            }
        }
    }

    public void GetCanvasData(CanvasScaler cs) {
        canvasScaler = cs;
        // Forces screen-size scaling before the wait coroutine sees the flag and the parameter
        // camera is captured.
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        getCanvas_bool = true;
    }

    public void GetTraceCanvasData(CanvasScaler cs)
    {
        canvasScaler_HeatMap = cs;
        // Sets the same flag as GetCanvasData, so either call can end either wait.
        getCanvas_bool = true;
    }

    public void GeneratePDF(List<float> l, List<float> s, List<float> a)
    {
        // The lists are stored by reference and must hold at least TOTALOBJECTNUM entries, or
        // indexing in CreatePDF throws.
        lList = l;
        sList = s;
        aList = a;

        // FileStream does not create folders, so log/GazeTest must already exist under the data
        // path; FileMode.Create replaces an existing file.
        string path = Application.dataPath + @"/log/GazeTest/" + "Result-"
           + DateTime.Now.ToString("yyy-MM-dd_HH-mm-ss") + ".pdf";

        StartCoroutine(CreatePDF(path));

    }

    //追視用
    public void GeneratePDF_forFollowing(List<float> l, List<float> a) {
        gf_lList = l;
        gf_aList = a;
        Debug.Log("count : " + gf_aList.Count.ToString());

        string path = Application.dataPath + @"/log/GazeFollowing/" + "Result-"
           + DateTime.Now.ToString("yyy-MM-dd_HH-mm-ss") + ".pdf";

        StartCoroutine(CreatePDF_forFollowing(path));
    }


    /// <summary>
    /// PDF coordinates are points from the bottom-left corner; A4 is 595 x 842, so y 800 is near
    /// the top edge.
    /// </summary>
    public IEnumerator CreatePDF(string path)
    {
        //PDFを作成
        iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);

        //FileStream
        iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None));

        doc.Open();
        doc.NewPage();

        // Identity-H encoding with this TrueType collection lets the non-Latin mode label be
        // drawn.
        var bf = iTextSharp.text.pdf.BaseFont.CreateFont("c:\\windows\\fonts\\msgothic.ttc,0", "Identity-H", false);
        var pdfContentByte = writer.DirectContent;
        pdfContentByte.BeginText();

        // The title is placed with MoveText/ShowText; later labels use ShowTextAligned at absolute
        // positions.
        pdfContentByte.MoveText(5, 800);

        pdfContentByte.SetFontAndSize(bf, 24);

        pdfContentByte.ShowText(new PdfTextArray("- Result -"));
        pdfContentByte.SetFontAndSize(bf, 12);

        ShowTextAligned(pdfContentByte, 150, 800, "Mode : ");
        string mode = "注視";
        ShowTextAligned(pdfContentByte, 200, 800, mode + ",");

        ShowTextAligned(pdfContentByte, 250, 800, "Name : ");
        string name = StaticVariableField_For_GazeTest.PlayerName;
        if (name == string.Empty || name == null)
        {
            name = "No Name";
        }
        ShowTextAligned(pdfContentByte, 300, 800, name + ",");

        ShowTextAligned(pdfContentByte, 400, 800, "Date : ");
        ShowTextAligned(pdfContentByte, 450, 800
            , DateTime.Now.ToString("yyy/MM/dd HH:mm:ss"));

        pdfContentByte.SetFontAndSize(bf, 24);


        DrawLine(pdfContentByte, 2, 790, 840, 790);
        // MoveText offsets from the current line start, but DrawLine's BeginText has just reset
        // the text matrix, so (5,760) lands at that page position.
        pdfContentByte.MoveText(5, 760);
        // N2 gives two decimals with group separators, e.g. 1234.5 becomes "1,234.50" in an
        // English culture.
        pdfContentByte.ShowText(new PdfTextArray("Score : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2")));
        pdfContentByte.SetFontAndSize(bf, 12);

        ShowTextAligned(pdfContentByte, 10, 730, "Linearity : " + StaticVariableField_For_GazeTest.Pl.ToString("N2")
                + ", Stability : " + StaticVariableField_For_GazeTest.Ps.ToString("N2")
                + ", Accuracy : " + StaticVariableField_For_GazeTest.Pa.ToString("N2") + ", Time : " + StaticVariableField_For_GazeTest.Pt.ToString("N2") + ", Distance : " + StaticVariableField_For_GazeTest.Pd.ToString("N2"));


        ShowTextAligned(pdfContentByte, 94, 700, "Linearity(%)");
        ShowTextAligned(pdfContentByte, 194, 700, "Stability(%)");
        ShowTextAligned(pdfContentByte, 294, 700, "Accuracy(%)");
        DrawLine(pdfContentByte, 5, 695, 425, 695);
        // Column rules run from y 710 down to 710 - 20*(N+2). With N = 5 objects they end at 570.
        DrawLine(pdfContentByte, 75, 710, 75, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 2));
        DrawLine(pdfContentByte, 175, 710, 175, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 2));
        DrawLine(pdfContentByte, 275, 710, 275, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 2));
        DrawLine(pdfContentByte, 375, 710, 375, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 2));
        // This rule sits at 710 - 20*(N+1), 590 for N = 5. That is between the last object row (y
        // 600) and the "All" row (574).
        DrawLine(pdfContentByte, 5, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 1), 425, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM + 1));


        float f_l = 0;
        float f_s = 0;
        float f_a = 0;

        for (int j=0 ; j < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; j++)
        {

            float TotalScore = UnityEngine.Random.Range(-1f, 1f) * 100;
            // Rows step 20 points down from 680, so with N = 5 they are at 680, 660, 640, 620 and
            // 600.
            ShowTextAligned(pdfContentByte, 10, 680 - j * 20, "Object" + (j + 1).ToString());
            // The per-object values line up on their right edge at x 136, 236 and 336.
            ShowTextAligned(pdfContentByte, 136, 680 - j * 20, (lList[j] * 100).ToString("N1"), PdfContentByte.ALIGN_RIGHT);
            ShowTextAligned(pdfContentByte, 236, 680 - j * 20, (sList[j] * 100).ToString("N1"), PdfContentByte.ALIGN_RIGHT);
            ShowTextAligned(pdfContentByte, 336, 680 - j * 20, (aList[j] * 100).ToString("N1"), PdfContentByte.ALIGN_RIGHT);

            // Linearity is summed as an absolute value, while stability and accuracy keep their
            // sign. For l = {0.1, -0.2, 0.3}, f_l is 60 but a signed sum would be 20.
            f_l += Mathf.Abs(lList[j])*100;
            f_s += (sList[j]*100);
            f_a += (aList[j]*100);
        }

        ShowTextAligned(pdfContentByte, 10, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20)-6, "All");

        // The 1f factor forces float division. With TOTALOBJECTNUM 0 the loop adds nothing and
        // 0f/0 gives NaN.
        float all_fl = 1f * (f_l) / StaticVariableField_For_GazeTest.TOTALOBJECTNUM;
        float all_fs = 1f * (f_s) / StaticVariableField_For_GazeTest.TOTALOBJECTNUM;
        float all_fa = 1f * (f_a) / StaticVariableField_For_GazeTest.TOTALOBJECTNUM;

        if (all_fl < 0)
        {
            ShowTextAligned(pdfContentByte, 106, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20)-6, all_fl.ToString("N1"));
        }
        else
        {
            ShowTextAligned(pdfContentByte, 112, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20)-6, all_fl.ToString("N1"));
        }

        // Left-aligned, so a negative average starts 6 points further left (206) than a
        // non-negative one (212).
        if (all_fs < 0)
        {
            ShowTextAligned(pdfContentByte, 206, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20) - 6, all_fs.ToString("N1"));
        }
        else
        {
            ShowTextAligned(pdfContentByte, 212, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20) - 6, all_fs.ToString("N1"));
        }

        if (all_fa < 0)
        {
            ShowTextAligned(pdfContentByte, 306, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20)-6 , all_fa.ToString("N1"));
        }
        else
        {
            ShowTextAligned(pdfContentByte, 312, 680 - (StaticVariableField_For_GazeTest.TOTALOBJECTNUM * 20)-6 , all_fa.ToString("N1"));
        }
        // Text must be closed before the page break and the image drawing.
        pdfContentByte.EndText();


        // Everything after this point goes on page two.
        doc.NewPage();

        // Starting by name works because the coroutine is on this MonoBehaviour; yielding on it
        // pauses until it ends, ready or timed out.
        yield return StartCoroutine("WaitforPDFCanvasCreate");
        yield return StartCoroutine(TakeScreenshot(paramCam,
                                Screen.width,
                                Screen.height));
        // The image's lower-left corner is at (5,435). At 585 x 329 points it spans y 435 to 764,
        // above the second image at y 40 to 369.
        AddImageToPDF(writer, capturedTex, 5, 435);

        // Clearing here makes the heat-map wait need a fresh Get...CanvasData call; otherwise it
        // runs its full timeout.
        getCanvas_bool = false;

        yield return StartCoroutine("WaitforHeatMapCanvasCreate");
        yield return StartCoroutine(TakeScreenshot(heatMapCam,
                                Screen.width,
                                Screen.height));
        AddImageToPDF(writer, capturedTex, 5, 40);


        // Closing writes the PDF trailer; a file left unclosed is not a readable PDF.
        doc.Close();
        getCanvas_bool = false;



    }

    /// <summary>
    /// Same layout as CreatePDF with two value columns (linearity, accuracy) sized by
    /// TOTALOBJECTNUM_FOLLOWING, read from the gf_ lists.
    /// </summary>
    public IEnumerator CreatePDF_forFollowing(string path)
    {
        iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4);
        iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, 
                                                                                            new System.IO.FileStream(path, 
                                                                                            System.IO.FileMode.Create,
                                                                                            System.IO.FileAccess.ReadWrite,
                                                                                            System.IO.FileShare.None));

        doc.Open();
        doc.NewPage();

        var bf = iTextSharp.text.pdf.BaseFont.CreateFont("c:\\windows\\fonts\\msgothic.ttc,0", "Identity-H", false);
        var pdfContentByte = writer.DirectContent;
        pdfContentByte.BeginText();

        pdfContentByte.MoveText(5, 800);

        pdfContentByte.SetFontAndSize(bf, 24);

        pdfContentByte.ShowText(new PdfTextArray("- Result -"));
        pdfContentByte.SetFontAndSize(bf, 12);

        ShowTextAligned(pdfContentByte, 150, 800, "Mode : ");
        string mode = "追視";
        ShowTextAligned(pdfContentByte, 200, 800, mode + ",");

        ShowTextAligned(pdfContentByte, 250, 800, "Name : ");

        string name = StaticVariableField_For_GazeTest.PlayerName;
        if (name == string.Empty || name == null)
        {
            name = "No Name";
        }
        ShowTextAligned(pdfContentByte, 300, 800, name + ",");

        ShowTextAligned(pdfContentByte, 400, 800, "Date : ");
        ShowTextAligned(pdfContentByte, 450, 800
            , DateTime.Now.ToString("yyy/MM/dd HH:mm:ss"));

        pdfContentByte.SetFontAndSize(bf, 24);


        DrawLine(pdfContentByte, 2, 790, 840, 790);
        pdfContentByte.MoveText(5, 760);
        pdfContentByte.ShowText(new PdfTextArray("Score : " + StaticVariableField_For_GazeTest.TotalScore_Following.ToString("N2")));
        pdfContentByte.SetFontAndSize(bf, 12);

        ShowTextAligned(pdfContentByte, 10, 730, "Linearity : " + StaticVariableField_For_GazeTest.GF_Pl.ToString("N2")
                + ", Accuracy : " + StaticVariableField_For_GazeTest.GF_Pa.ToString("N2"));

        ShowTextAligned(pdfContentByte, 94, 700, "Linearity(%)");
        ShowTextAligned(pdfContentByte, 194, 700, "Accuracy(%)");
        DrawLine(pdfContentByte, 5, 695, 300, 695);
        DrawLine(pdfContentByte, 75, 710, 75, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING + 2));
        DrawLine(pdfContentByte, 175, 710, 175, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING + 2));
        DrawLine(pdfContentByte, 275, 710, 275, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING + 2));
        // With N = 4 following objects, this separator is at 710 - 100 = 610 and the "All" row at
        // 680 - 80 - 6 = 594.
        DrawLine(pdfContentByte, 5, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING + 1), 300, 710 - 20 * (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING + 1));


        float f_l = 0;
        float f_a = 0;

        for (int j = 0; j < StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING; j++)
        {

            float TotalScore = UnityEngine.Random.Range(-1f, 1f) * 100;
            ShowTextAligned(pdfContentByte, 10, 680 - j * 20, "Object" + (j + 1).ToString());
            ShowTextAligned(pdfContentByte, 136, 680 - j * 20, (gf_lList[j] * 100).ToString("N1"), PdfContentByte.ALIGN_RIGHT);
            ShowTextAligned(pdfContentByte, 236, 680 - j * 20, (gf_aList[j] * 100).ToString("N1"), PdfContentByte.ALIGN_RIGHT);


            // As in CreatePDF, linearity is averaged from absolute values and accuracy from signed
            // values.
            f_l += Mathf.Abs(gf_lList[j]) * 100;
            f_a += (gf_aList[j] * 100);
        }

        ShowTextAligned(pdfContentByte, 10, (680-(StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING * 20)-6), "All");

        float all_fl = 1f * (f_l) / StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING;
        float all_fa = 1f * (f_a) / StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING;

        if (all_fl < 0)
        {
            ShowTextAligned(pdfContentByte, 106, (680-(StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING * 20) - 6), all_fl.ToString("N1"));
        }
        else
        {
            ShowTextAligned(pdfContentByte, 112, (680-(StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING * 20) - 6), all_fl.ToString("N1"));
        }

        if (all_fa < 0)
        {
            ShowTextAligned(pdfContentByte, 206, (680-(StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING * 20) - 6), all_fa.ToString("N1"));
        }
        else
        {
            ShowTextAligned(pdfContentByte, 212, (680-(StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING * 20) - 6), all_fa.ToString("N1"));
        }

        pdfContentByte.EndText();


        doc.NewPage();

        // Captures and placement match CreatePDF, so a page-two change must be made in both
        // coroutines.
        yield return StartCoroutine("WaitforPDFCanvasCreate");
        yield return StartCoroutine(TakeScreenshot(paramCam,
                                Screen.width,
                                Screen.height));
        AddImageToPDF(writer, capturedTex, 5, 435);

        getCanvas_bool = false;

        yield return StartCoroutine("WaitforHeatMapCanvasCreate");
        yield return StartCoroutine(TakeScreenshot(heatMapCam,
                                Screen.width,
                                Screen.height));
        AddImageToPDF(writer, capturedTex, 5, 40);


        doc.Close();
        getCanvas_bool = false;
    }

    /// <summary>
    /// Polls every 0.25 s, checking only after each wait, so it takes at least 0.25 s even when
    /// ready. On the eighth poll time reaches 2.0 and the loop exits without error; the screenshot
    /// is taken anyway.
    /// </summary>
    IEnumerator WaitforPDFCanvasCreate()
    {
        float time = 0.0f;

        while (true)
        {

            yield return new WaitForSeconds(0.25f);

            if (StaticVariableField_For_GazeTest.CreatedPDFCanvas && getCanvas_bool) {
                Debug.Log("PDFCanvasCreate!");
                break;
            }

            time += 0.25f;

            if (time >= 2f)
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// Same timing as WaitforPDFCanvasCreate, but it watches the heat-map flag; both log the same
    /// message.
    /// </summary>
    IEnumerator WaitforHeatMapCanvasCreate()
    {
        float time = 0.0f;

        while (true)
        {

            yield return new WaitForSeconds(0.25f);

            if (StaticVariableField_For_GazeTest.CreatedPDF_HeatMapCanvas && getCanvas_bool)
            {
                Debug.Log("PDFCanvasCreate!");
                break;
            }

            time += 0.25f;

            if (time >= 2f)
            {
                break;
            }
        }
    }

    public IEnumerator TakeScreenshot(Camera cam, int width, int height)
    {
        // 24-bit depth buffer with 8x MSAA; the camera draws into this target instead of the
        // screen.
        RenderTexture rt = new RenderTexture(width, height, 24);
        rt.antiAliasing = 8;
        cam.targetTexture = rt;
        cam.Render();
        // Reading is deferred to frame end, after rendering for the frame has finished.
        yield return new WaitForEndOfFrame();
        // ReadPixels copies from RenderTexture.active, so this assignment must come before it.
        RenderTexture.active = rt;
        // The previous capture is already in the PDF.
        Destroy(capturedTex);
        // RGB24 without mipmaps; alpha is dropped.
        capturedTex = new Texture2D(width, height, TextureFormat.RGB24, false);
        capturedTex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        capturedTex.Apply();

        // Whatever size capturedTex has afterwards is its size on the page, one point per pixel.
        // 585 wide plus the 5-point x offset fits A4's 595-point width.
        TextureScale.Bilinear(capturedTex, 585, 329);

        // Returns the camera to screen output and clears the active target before the texture is
        // destroyed.
        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
    }

    /// <summary>
    /// iText takes alignment first; this wrapper puts position first and defaults to left alignment
    /// with no rotation. With ALIGN_RIGHT, x is the right edge of the text.
    /// </summary>
    private static void ShowTextAligned(PdfContentByte pdfContentByte,
                                    float x, float y, string text, int alignment = PdfContentByte.ALIGN_LEFT, float rotaion = 0)
    {
        pdfContentByte.ShowTextAligned(alignment, text, x, y, rotaion);
    }

    /// <summary>
    /// Path drawing is not allowed inside a BT/ET text object, so the text is closed, the line
    /// stroked and text reopened. Callers must already be in a text object and remain in one
    /// afterwards.
    /// </summary>
    private static void DrawLine(PdfContentByte pdfContentByte,
                                float fromX, float fromY, float toX, float toY)
    {
        pdfContentByte.EndText();
        pdfContentByte.MoveTo(fromX, fromY);
        pdfContentByte.LineTo(toX, toY);
        pdfContentByte.ClosePathStroke();
        pdfContentByte.BeginText();
    }

    public void AddImageToPDF(PdfWriter pdfWriter, Texture2D img, float posX, float posY)
    {
        // Re-encoding as PNG gives iText an image with no DPI data, so each pixel maps to one
        // point.
        byte[] png = img.EncodeToPNG();

        iTextSharp.text.Image pdfImage = iTextSharp.text.Image.GetInstance(png);
        pdfImage.SetAbsolutePosition(posX, posY);

        PdfContentByte pdfContentByte = pdfWriter.DirectContent;
        // Drawn on the writer's current page, which after doc.NewPage is page two; the position is
        // the image's lower-left corner.
        pdfContentByte.AddImage(pdfImage);
    }

}
