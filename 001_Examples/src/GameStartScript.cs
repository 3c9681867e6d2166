/*
 * Prepares a play scene and runs the start countdown. Start makes sure one GazeMouse clone exists
 * and builds targets through CreateTarget according to PlayMode. In Both mode it asks for consent
 * when the player name differs from the last one that agreed. Update then counts down while the
 * caution canvas is hidden, and at the end sets GameStart in StaticVariableField_For_GazeTest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStartScript : MonoBehaviour
{
    private float gameStartTime;

    [SerializeField]
    private Text startText;

    [SerializeField]
    private GameObject gazeMouse;
    [SerializeField]
    private GameObject CreateObject;

    [SerializeField]
    private GameObject cautionCanvas; //注意を促すキャンバス

    //ゲームモードの最初同意を求めるキャンバス
    [SerializeField]
    private Canvas consentFormCanvas;

    //クリック音
    [SerializeField]
    private AudioSource selectSE;

    //カウントダウン時の効果音
    [SerializeField]
    private CountDownSE countSE;

    /// <summary>
    /// The remaining seconds rounded this frame; lastCount holds the value last shown, so the text
    /// and sound change only on a new whole number.
    /// </summary>
    private float countUp;

    private float lastCount;

    private bool countFinish_bool;

    /// <summary>
    /// Static, so it keeps its value across scene reloads; it holds the name that last agreed, and
    /// Both mode skips the consent form when the same player plays again.
    /// </summary>
    private static string playerName = ""; 




    // Use this for initialization
    void Start()
    {
        
        gameStartTime = StaticVariableField_For_GazeTest.COUNTDOWNTIME;
        countFinish_bool = false;

        // Instantiates the prefab only when no object named GazeMouse(Clone) is found, so
        // reloading the scene doesn't add another one.
        if (GameObject.Find("GazeMouse(Clone)") == false)
        {
            Instantiate(gazeMouse, new Vector3(0, 0, 0), Quaternion.identity);
        }


        switch (StaticVariableField_For_GazeTest.PlayMode)
        {
            case "Gaze":
                CreateObject.GetComponent<CreateTarget>().CreatedStartTargetObject();
                StaticVariableField_For_GazeTest.Agree_bool = true;
                break;
            case "Following":
                CreateObject.GetComponent<CreateTarget>().CreatedStartTargetObject_GazeFollowing();
                StaticVariableField_For_GazeTest.Agree_bool = true;
                break;
            case "Both":
                CreateObject.GetComponent<CreateTarget>().CreatedStartTargetObject();
                // In Both mode Agree_bool is set false only for a new player; for the same player
                // it keeps its earlier value.
                if (playerName != StaticVariableField_For_GazeTest.PlayerName)
                {
                    //扉絵の表示
                    StaticVariableField_For_GazeTest.Agree_bool = false;
                    consentFormCanvas.enabled = true;

                }
                break;
        }

        lastCount = 0.0f;

    }

    // Update is called once per frame
    void Update()
    {
        //ゲーム開始カウントダウン

        //注意を促すキャンバスが表示されていたらカウントしない
        if (!cautionCanvas.activeSelf && !StaticVariableField_For_GazeTest.GameStart && !countFinish_bool)
        {
            CountDown();
        }
    }



    private void CountDown()
    {
        // With COUNTDOWNTIME 3, the values round to 3, 2 and 1, and each change updates the text
        // and beeps. The countdown ends once the time drops under 0.6. A long frame can push it
        // under 0.5 first, which shows 0 without a beep.
        if (gameStartTime >= 0.6f)
        {
            gameStartTime -= Time.deltaTime;
            countUp = Mathf.Round(gameStartTime);
            if (lastCount != countUp)
            {
                startText.text = gameStartTime.ToString("N0");
                if (countUp != 0.0f)
                {
                    countSE.countUp();
                }

                lastCount = countUp;
            }
        }
        else
        {
            // Ends the countdown: plays the end sound, sets GameStart and clears the text.
            // countFinish_bool stops Update from calling again.
            countSE.CountEnd();
            StaticVariableField_For_GazeTest.GameStart = true;
            startText.text = string.Empty;
            countFinish_bool = true;
        }
    } 

    //リセット
    public void ResetValue()
    {
        // Restores the countdown so that Update runs it again once GameStart is false and the
        // caution canvas is hidden.
        lastCount = 0.0f;
        countFinish_bool = false;
        gameStartTime = StaticVariableField_For_GazeTest.COUNTDOWNTIME;
    }

    public void ClickedAgreeBtn()
    {
        // Stores the agreeing name so the form is not shown again for the same name.
        StaticVariableField_For_GazeTest.Agree_bool = true;
        consentFormCanvas.enabled = false;

        playerName = StaticVariableField_For_GazeTest.PlayerName;

        selectSE.Play();
    }

    public void ClickedNonAgreeBtn()
    {
        //シーン遷移
        SceneManager.LoadScene("TitleScene");

        selectSE.Play();
    }

}
