/*
 * Drives keyboard navigation between result screens and scenes. Each frame, Update reads one key
 * press and either steps forward or back through a fixed chain of canvases, reloads or switches a
 * scene, or quits. The arrow keys pass the shared static PlayMode string to one of two step
 * methods. Each step method finds the current screen by checking which canvas is enabled, then
 * swaps enabled flags, toggles ResultCamera and plays the select sound. Steps happen only once the
 * static CreatedParam or CreatedParam_Following flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ShortCutKey : MonoBehaviour
{
    /// <summary>
    /// Screens of the "Gaze" chain in order: MainCanvas, then ParamCanvas, then GazeTraceCanvas
    /// shown together with GazeCanvas.
    /// </summary>
    [SerializeField] Canvas MainCanvas;
    [SerializeField] Canvas ParamCanvas;
    [SerializeField] Canvas GazeTraceCanvas;
    [SerializeField] Canvas GazeCanvas;
    /// <summary>
    /// Screens of the "Following" chain in order: radarChartCanvas_Following, then
    /// ParamCanvas_Following, then HeatMapCanvas shown together with resultStageCanvas_Following.
    /// </summary>
    [SerializeField] Canvas radarChartCanvas_Following;
    [SerializeField] Canvas resultStageCanvas_Following;
    [SerializeField] Canvas ParamCanvas_Following;
    [SerializeField] Canvas HeatMapCanvas;
    /// <summary>
    /// Touched only in "Both" mode, where every step leaves it enabled.
    /// </summary>
    [SerializeField] Canvas ThroughTestCanvas;
    /// <summary>
    /// Active only while the gaze-trace screen is showing; every branch that leaves that screen, in
    /// either direction, deactivates it.
    /// </summary>
    [SerializeField] GameObject ResultCamera;
    /// <summary>
    /// Played on every successful step and on the scene keys; a press that matches no branch makes
    /// no sound.
    /// </summary>
    [SerializeField] AudioSource selectSEObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The else-if chain handles at most one key per frame, with priority Right, Left, T or H,
        // Esc, then R. For example, pressing Right and T in the same frame only steps forward.
        if (Input.GetKeyDown(KeyCode.RightArrow))//次の画面へ
        {
            CanvasUpdate_RightArrow(StaticVariableField_For_GazeTest.PlayMode);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))//前の画面へ
        {
            CanvasUpdate_LeftArrow(StaticVariableField_For_GazeTest.PlayMode);
        }
        else if (Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.H))// "T"orHで タイトルへ
        {
            // Loads the title scene from any scene, and the sound is started after the load
            // request.
            SceneManager.LoadScene("TitleScene");
            selectSEObject.Play();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))// "Esc"で タイトルへ、もしくはゲーム終了
        {
            // Esc goes to the title from GazeTestScene and quits from TitleScene. In any other
            // scene it only plays the sound, and Application.Quit has no effect inside the editor.
            string sceneName = SceneManager.GetActiveScene().name;
            if (sceneName == "GazeTestScene")
                SceneManager.LoadScene("TitleScene");
            else if (sceneName == "TitleScene")
            {
                Application.Quit();
            }
            selectSEObject.Play();
        }
        else if (Input.GetKeyDown(KeyCode.R) && StaticVariableField_For_GazeTest.PlayMode != "Both")//"R" で診断実施直後のCanvasへ
        {
            // Reloading the active scene by name returns it to its starting state. The condition
            // above blocks this key when PlayMode is "Both".
            string sceneName = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(sceneName);
            selectSEObject.Play();
        }


    }

    /// <summary>
    /// Steps one screen forward for the given mode. A mode other than "Gaze", "Following" or "Both"
    /// matches no case, and on the last screen of a chain no branch matches, so the press is
    /// ignored.
    /// </summary>
    private void CanvasUpdate_RightArrow(string mode)
    {
        switch (mode)
        {
            case "Gaze":
                // The order of these checks decides the current screen. With MainCanvas and
                // ParamCanvas both enabled, only the first branch runs, so one press moves exactly
                // one step.
                if (StaticVariableField_For_GazeTest.CreatedParam && MainCanvas.enabled)
                {
                    MainCanvas.enabled = false;
                    ParamCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas.enabled)
                {
                    ParamCanvas.enabled = false;
                    GazeTraceCanvas.enabled = true;
                    GazeCanvas.enabled = true;
                    ResultCamera.SetActive(true);
                    selectSEObject.Play();
                }
                break;
            case "Following":
                // This mode checks CreatedParam_Following instead of CreatedParam.
                if (StaticVariableField_For_GazeTest.CreatedParam_Following && radarChartCanvas_Following.enabled)
                {
                    radarChartCanvas_Following.enabled = false;
                    ParamCanvas_Following.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam_Following && ParamCanvas_Following.enabled)
                {
                    ParamCanvas_Following.enabled = false;
                    HeatMapCanvas.enabled = true;
                    resultStageCanvas_Following.enabled = true;
                    selectSEObject.Play();
                }
                break;

            // Joins the two chains in this order: Main, Param, GazeTrace, radar chart,
            // Param_Following, then HeatMap. That makes five forward steps, all gated on
            // CreatedParam alone.
            case "Both":
                if (StaticVariableField_For_GazeTest.CreatedParam && MainCanvas.enabled)
                {
                    MainCanvas.enabled = false;
                    ParamCanvas.enabled = true;
                    // Disabling and then re-enabling in one step leaves ThroughTestCanvas enabled
                    // whatever its earlier state. The same pair repeats in every "Both" branch.
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas.enabled)
                {
                    ParamCanvas.enabled = false;
                    GazeTraceCanvas.enabled = true;
                    GazeCanvas.enabled = true;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    ResultCamera.SetActive(true);
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && GazeTraceCanvas.enabled)
                {
                    // Hands over from the gaze chain to the following chain, so the gaze screens
                    // and ResultCamera are switched off here.
                    radarChartCanvas_Following.enabled = true;
                    GazeTraceCanvas.enabled = false;
                    GazeCanvas.enabled = false;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    ResultCamera.SetActive(false);
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && radarChartCanvas_Following.enabled)
                {
                    radarChartCanvas_Following.enabled = false;
                    ParamCanvas_Following.enabled = true;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas_Following.enabled)
                {
                    ParamCanvas_Following.enabled = false;
                    HeatMapCanvas.enabled = true;
                    resultStageCanvas_Following.enabled = true;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;

                    selectSEObject.Play();
                }
                break;
                
        }
    }


    /// <summary>
    /// Steps one screen back, mirroring CanvasUpdate_RightArrow branch for branch. For example,
    /// going from GazeTrace back to Param deactivates ResultCamera. On the first screen of a chain
    /// no branch matches.
    /// </summary>
    private void CanvasUpdate_LeftArrow(string mode)
    {
        switch (mode)
        {
            case "Gaze":
                if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas.enabled)
                {
                    MainCanvas.enabled = true;
                    ParamCanvas.enabled = false;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && GazeTraceCanvas.enabled)
                {
                    ParamCanvas.enabled = true;
                    GazeTraceCanvas.enabled = false;
                    GazeCanvas.enabled = false;
                    ResultCamera.SetActive(false);
                    selectSEObject.Play();
                }
                break;
            case "Following":
                if (StaticVariableField_For_GazeTest.CreatedParam_Following && ParamCanvas_Following.enabled)
                    {
                        ParamCanvas_Following.enabled = false;
                        radarChartCanvas_Following.enabled = true;
                        selectSEObject.Play();
                    }
                // Unlike the other cases this is a separate if, not an else-if, so it is tested in
                // the same press even after the block above has run.
                if (StaticVariableField_For_GazeTest.CreatedParam_Following && HeatMapCanvas.enabled)
                    {
                        ParamCanvas_Following.enabled = true;
                        HeatMapCanvas.enabled = false;
                        resultStageCanvas_Following.enabled = false;
                        selectSEObject.Play();
                    }
                break;
            case "Both":
                if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas.enabled)
                {
                    MainCanvas.enabled = true;
                    ParamCanvas.enabled = false;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && GazeTraceCanvas.enabled)
                {
                    ParamCanvas.enabled = true;
                    GazeTraceCanvas.enabled = false;
                    GazeCanvas.enabled = false;
                    ResultCamera.SetActive(false);
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && radarChartCanvas_Following.enabled)
                {
                    // In "Both" the gaze trace comes before the radar chart, so going back
                    // re-enables GazeTraceCanvas, GazeCanvas and ResultCamera.
                    radarChartCanvas_Following.enabled = false;
                    GazeTraceCanvas.enabled = true;
                    GazeCanvas.enabled = true;
                    ResultCamera.SetActive(true);
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && ParamCanvas_Following.enabled)
                {
                    ParamCanvas_Following.enabled = false;
                    radarChartCanvas_Following.enabled = true;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                else if (StaticVariableField_For_GazeTest.CreatedParam && HeatMapCanvas.enabled)
                {
                    // Going back from the last screen restores ParamCanvas_Following and hides
                    // both end screens together.
                    ParamCanvas_Following.enabled = true;
                    HeatMapCanvas.enabled = false;
                    resultStageCanvas_Following.enabled = false;
                    ThroughTestCanvas.enabled = false;
                    ThroughTestCanvas.enabled = true;
                    selectSEObject.Play();
                }
                break;
                
        }
    }
}
