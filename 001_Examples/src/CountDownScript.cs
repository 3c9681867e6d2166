/*
 * Counts down from StaticVariableField_For_GazeTest.COUNTDOWNTIME, but only while cautionCanvas is
 * hidden. It shows the number and calls countSE.countUp each time the rounded value changes. Once
 * the time drops below 0.6 it calls CountEnd, sets Manager.EndCountDown and destroys the text and
 * itself, so that end branch runs only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownScript : MonoBehaviour
{
    float gameStartTime = 0 ;
    [SerializeField] GameObject parentStartText = null;
    [SerializeField] Text startText = null;
    [SerializeField] GameObject cautionCanvas = null;
    [SerializeField] Manager manager;
    float countUp;
    float lastCount;
    [SerializeField] CountDownSE countSE; 

    void Start()
    {
        gameStartTime = StaticVariableField_For_GazeTest.COUNTDOWNTIME;
        lastCount = 0;

    }

    // Update is called once per frame
    void Update()
    {
        if (!cautionCanvas.activeSelf)
        {

            CountDown();
        }
    }


    void CountDown()
    {
        if (gameStartTime >= 0.6f)
        {
            if (!parentStartText.activeSelf)
            {
                parentStartText.gameObject.SetActive(true);
            }
            gameStartTime -= Time.deltaTime;
            countUp = Mathf.Round(gameStartTime);

            // Only a change in the rounded value triggers an update, so the text and sound change
            // about once per second. For example, 3.0 falling to 2.49 rounds to 2. A long frame
            // that takes 0.65 down to 0.45 rounds to 0, which is shown without a sound.
            if (lastCount != countUp)
            {
                startText.text = gameStartTime.ToString("N0");
                if (countUp != 0)
                {
                    countSE.countUp();
                }
                else
                {

                }
                lastCount = countUp;
            }
        }
        else
        {
            countSE.CountEnd();
            Manager.EndCountDown = true;
            startText.text = string.Empty;
            Destroy(parentStartText);
            Destroy(gameObject);
        }
    }
}
