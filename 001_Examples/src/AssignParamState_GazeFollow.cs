/*
 * Fills in the result panel for the following test from two indicator values and stores their
 * weighted score in the shared static state. The TotalScore component later animates that stored
 * score. The first call also copies a canvas, sets it up to render through pdfCamera, and hands
 * its CanvasScaler to pDFCreate.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class AssignParamState_GazeFollow : MonoBehaviour
{
    [SerializeField] private Slider[] paramSlider;
    [SerializeField] private TMP_Text[] paramText;
    [SerializeField] private TMP_Text scoreText;
    [SerializeField] private GameObject paramCanvas = default;
    [SerializeField] private Camera pdfCamera = default;
    [SerializeField] private PDFCreate pDFCreate = default;
    private CanvasScaler canvasScaler;

    /// <summary>
    /// This is an instance flag, so each component copies the canvas only once. ResetData clears
    /// the shared CreatedPDFCanvas flag but not this one.
    /// </summary>
    private bool onceCreate;

    // Use this for initialization
    void Start()
    {
        onceCreate = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Index 0 takes pl and index 1 takes pa, and any further sliders are left unchanged. paramText
    /// needs an entry for each index used. For example, pl = 0.8 is shown as "80.0%".
    /// </summary>
    public void AssignParam(float pl, float pa)
    {
        for (int i = 0; i < paramSlider.Length; i++)
        {
            if (i == 0)
            {
                paramSlider[i].value = pl;
                paramText[i].text = (pl * 100).ToString("N1") + "%";
            }
            if (i == 1)
            {
                paramSlider[i].value = pa;
                paramText[i].text = (pa * 100).ToString("N1") + "%";
            }
        }

        // pl = 0.8, pa = 0.6 gives 40 + 30 = 70.
        float t = pl * StaticVariableField_For_GazeTest.WGF_Pl + pa * StaticVariableField_For_GazeTest.WGF_Pa;
        scoreText.text = "スコア : " + t.ToString("N2");
        StaticVariableField_For_GazeTest.TotalScore_Following = t;

        if (!onceCreate)
        {
            // The copied canvas renders in camera space through pdfCamera and scales against a
            // 1000 by 562 reference size.
            var t_canvas = Instantiate(paramCanvas, Vector3.zero, Quaternion.identity);
            t_canvas.GetComponent<Canvas>().enabled = true;
            t_canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            t_canvas.GetComponent<Canvas>().worldCamera = pdfCamera;
            t_canvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            t_canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1000, 562);
            t_canvas.layer = 11;
            // Looping over a Transform visits only its direct children, so deeper descendants keep
            // their own layer.
            foreach (Transform n in t_canvas.transform) {
                n.gameObject.layer = 11;
            }
            canvasScaler = t_canvas.GetComponent<CanvasScaler>();
            pDFCreate.GetCanvasData(canvasScaler);

            onceCreate = true;
            StaticVariableField_For_GazeTest.CreatedPDFCanvas = true;
        }
    }
}
