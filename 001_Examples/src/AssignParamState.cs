/*
 * Shows the results of a gaze test once a shared static flag says its parameters exist: five
 * sliders and percentage labels, a grid of tiles labelled with the gaze order, and a regression
 * line image. Update polls StaticVariableField_For_GazeTest.CreatedParam and runs AssignParam a
 * single time. AssignParam then clones the filled canvas into a camera-rendered copy on layer 11
 * and hands that copy's CanvasScaler to PDFCreate. After the copy exists, Update logs the copy's
 * scale mode every frame, and the D key switches it between ScaleWithScreenSize and
 * ConstantPixelSize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class AssignParamState : MonoBehaviour
{
    /// <summary>
    /// Text components of the spawned tiles, in creation order, so index i lines up with
    /// OrderOfGazeList[i].
    /// </summary>
    private List<Text> orderOfGaze_txt;
    [SerializeField] Slider[] paramSlider;
    [SerializeField] TMP_Text[] paramText;
    [SerializeField] GameObject orderOfGazeParent;
    [SerializeField] GameObject orderOfGazeObject;
    [SerializeField] GameObject bigOrderOfGazeObject;
    [SerializeField] GameObject originOrderOfGazeObject;
    [SerializeField] GameObject bigOriginOrderOfGazeObject;
    [SerializeField] GameObject parent_OrderOfGazeObject;
    [SerializeField] GameObject RegressionLineImage;
    [SerializeField] GameObject paramCanvas;
    [SerializeField] Camera pdfCamera;
    [SerializeField] PDFCreate pDFCreate;
    private bool assignedParam;
    private bool onceCreate;

    /// <summary>
    /// Saved in Start, before AssignParam reparents the image, so its original local position can
    /// be restored afterwards.
    /// </summary>
    Vector3 regressionLineImagePos;
    /// <summary>
    /// Stays null until the PDF canvas copy is made, which keeps Update's logging and D-key toggle
    /// inactive until then.
    /// </summary>
    CanvasScaler canvasScaler;

    private static Dictionary<string, int> dc;
    void Start()
    {
        assignedParam = false;
        onceCreate = false;

        orderOfGaze_txt = new List<Text>();

        regressionLineImagePos = RegressionLineImage.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // assignedParam limits this to one run, even though CreatedParam stays true on later
        // frames.
        if (StaticVariableField_For_GazeTest.CreatedParam && !assignedParam)
        {
            AssignParam();
            assignedParam = true;
        }

        if (canvasScaler != null)
        {
            Debug.Log("UIScaleMode : " + canvasScaler.uiScaleMode.ToString());

            if (Input.GetKeyDown(KeyCode.D))
            {
                if (canvasScaler.uiScaleMode.ToString() == "ScaleWithScreenSize")
                {
                    canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
                }
                else if (canvasScaler.uiScaleMode.ToString() == "ConstantPixelSize")
                {
                    canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                }
            }
        }
    }

    void AssignParam()
    {
        // Slot order is Pl, Ps, Pa, Pt, Pd, and each is shown as a percentage with one decimal:
        // 0.1234 becomes "12.3%".
        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
                case 0:
                    paramSlider[i].value = StaticVariableField_For_GazeTest.Pl;
                    paramText[i].text = (StaticVariableField_For_GazeTest.Pl * 100f).ToString("N1") + "%";
                    break;
                case 1:
                    paramSlider[i].value = StaticVariableField_For_GazeTest.Ps;
                    paramText[i].text = (StaticVariableField_For_GazeTest.Ps * 100f).ToString("N1") + "%";
                    break;
                case 2:
                    paramSlider[i].value = StaticVariableField_For_GazeTest.Pa;
                    paramText[i].text = (StaticVariableField_For_GazeTest.Pa * 100f).ToString("N1") + "%";
                    break;
                case 3:
                    paramSlider[i].value = StaticVariableField_For_GazeTest.Pt;
                    paramText[i].text = (StaticVariableField_For_GazeTest.Pt * 100f).ToString("N1") + "%";
                    break;
                case 4:
                    paramSlider[i].value = StaticVariableField_For_GazeTest.Pd;
                    paramText[i].text = (StaticVariableField_For_GazeTest.Pd * 100f).ToString("N1") + "%";
                    break;

            }
        }

        string panel = StaticVariableField_For_GazeTest.PanelPos_str;
        float num = 0;
        // Picks the grid's left x offset from the panel layout; an unlisted value leaves it at 0.
        // The 15-tile grid ignores it and uses a fixed 100.
        switch (panel)
        {
            case "Left": num = 100;break;
            case "Center": num = 175; break;
            case "Right": num = 250; break;
            case "6": num = 130; break;
            case "4Left": num = 130; break;
            case "4Center": num = 190; break;
            case "4Right": num = 250; break;


        }

        // Lays tiles in rows using the index: column i % columns, row i / columns. For 9 tiles
        // with "Center" (num 175), i = 4 gives x = 1*75 + 175 = 250 and y = -1*80 - 50 = -130. The
        // 6 and 4 layouts use the big prefab with wider 120/100 spacing.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            switch (StaticVariableField_For_GazeTest.TOTALOBJECTNUM)
            {
                // 15, 9, 6, 4
                case 15:
                    GameObject tile15 = Instantiate(orderOfGazeObject, Vector3.zero, Quaternion.identity);
                    // Assigning parent keeps the world position, so localPosition is set
                    // explicitly on the next line.
                    tile15.transform.parent = paramCanvas.transform;
                    tile15.transform.localPosition = new Vector3(i % 5 * 75 + 100, -i / 5 * 80 - 50);
                    tile15.transform.localScale = originOrderOfGazeObject.transform.localScale;
                    tile15.GetComponent<RectTransform>().sizeDelta = originOrderOfGazeObject.GetComponent<RectTransform>().sizeDelta;
                    orderOfGaze_txt.Add(tile15.GetComponentInChildren<Text>());
                    break;
                case 9:
                    GameObject tile9 = Instantiate(orderOfGazeObject, Vector3.zero, Quaternion.identity);
                    tile9.transform.parent = paramCanvas.transform;
                    tile9.transform.localPosition = new Vector3(i % 3 * 75 + num, -i / 3 * 80 - 50);
                    tile9.transform.localScale = originOrderOfGazeObject.transform.localScale;
                    tile9.GetComponent<RectTransform>().sizeDelta = originOrderOfGazeObject.GetComponent<RectTransform>().sizeDelta;
                    orderOfGaze_txt.Add(tile9.GetComponentInChildren<Text>());
                    break;
                case 6:
                    GameObject tile6 = Instantiate(bigOrderOfGazeObject, Vector3.zero, Quaternion.identity);
                    tile6.transform.parent = paramCanvas.transform;
                    tile6.transform.localPosition = new Vector3(i % 3 * 120 + num, -i / 3 * 100 - 70);
                    tile6.transform.localScale = bigOriginOrderOfGazeObject.transform.localScale;
                    tile6.GetComponent<RectTransform>().sizeDelta = bigOriginOrderOfGazeObject.GetComponent<RectTransform>().sizeDelta;
                    orderOfGaze_txt.Add(tile6.GetComponentInChildren<Text>());
                    break;
                case 4:
                    GameObject tile4 = Instantiate(bigOrderOfGazeObject, Vector3.zero, Quaternion.identity);
                    tile4.transform.parent = paramCanvas.transform;
                    tile4.transform.localPosition = new Vector3(i % 2 * 120 + num, -i / 2 * 100 - 70);
                    tile4.transform.localScale = bigOriginOrderOfGazeObject.transform.localScale;
                    tile4.GetComponent<RectTransform>().sizeDelta = bigOriginOrderOfGazeObject.GetComponent<RectTransform>().sizeDelta;
                    orderOfGaze_txt.Add(tile4.GetComponentInChildren<Text>());
                    break;
            }
        }

        // Expects TOTALOBJECTNUM to be 15, 9, 6 or 4, so the loop above added one Text for every
        // index read here.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            orderOfGaze_txt[i].text = StaticVariableField_For_GazeTest.OrderOfGazeList[i];
        }

        // Detaching first and then reattaching makes the image the canvas's last child, so it
        // draws above the tiles just added. Reattaching keeps its world position, so the saved
        // local position is restored next.
        RegressionLineImage.transform.parent = null;

        RegressionLineImage.transform.parent = paramCanvas.transform;
        RegressionLineImage.transform.localPosition = regressionLineImagePos;


        // Canvas カメラ撮影用Canvasを作る
        if (!onceCreate)
        {
            // The copy includes the tiles and the regression image, because they are now children
            // of paramCanvas.
            GameObject pdfPanelCanvas = Instantiate(paramCanvas, Vector3.zero, Quaternion.identity);

            pdfPanelCanvas.GetComponent<Canvas>().enabled = true;

            pdfPanelCanvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;

            pdfPanelCanvas.GetComponent<Canvas>().worldCamera = pdfCamera;
            pdfPanelCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;

            // A fixed reference resolution makes the copy's layout independent of the screen size
            // when it is captured by pdfCamera.
            pdfPanelCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1000f, 562f);

            pdfPanelCanvas.layer = 11;

            // Iterating a Transform visits only direct children, so only they get layer 11 and
            // deeper descendants keep their layers.
            foreach (Transform t in pdfPanelCanvas.transform)
            {
                t.gameObject.layer = 11;

                if (t.gameObject.name == "RegressionLineImage")
                {
                    // Only the copy's image is moved to this fixed spot; the on-screen one keeps
                    // regressionLineImagePos.
                    t.gameObject.transform.localPosition = new Vector3(250f, -128.84f, 0f);
                }
            }
            canvasScaler = pdfPanelCanvas.GetComponent<CanvasScaler>();

            pDFCreate.GetCanvasData(canvasScaler);

            onceCreate = true;
            // Signals, through the shared static class, that the camera canvas for the PDF now
            // exists.
            StaticVariableField_For_GazeTest.CreatedPDFCanvas = true;
        }
    }
}
