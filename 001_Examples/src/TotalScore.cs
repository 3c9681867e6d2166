/*
 * Drives the result screen. Each frame it reads the play mode and the shared flags, computes the
 * weighted gaze score once its inputs are ready, and sends that score to OutputResult. When the
 * parameter panel is created, it plays a sound and starts a count-up that raises the displayed
 * score from zero to the final value over GAZETIME. The following score is taken as already set by
 * AssignParamState_GazeFollow. Once textUpdate is set, the mode switch is skipped for good and
 * only the count-ups keep running.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TotalScore : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI 
        TM_scoreText_1, TM_scoreText_2, TM_scoreText_3;

    /// <summary>
    /// calc stops the score from being computed and sent more than once. textUpdate ends the wait
    /// for the panel flags.
    /// </summary>
    private bool textUpdate, calc;
    /// <summary>
    /// These flags keep a count-up running across frames until its time reaches GAZETIME.
    /// </summary>
    private bool startCoroutine_Gaze, startCoroutine_Following;
    private float scoreGaze_flo, scoreFollowing_flo,
        calcScore_Gaze, calcScore_Following, time_Gaze, time_Following;
    [SerializeField] private AudioSource gageChargeSE;

    // Use this for initialization
    void Start ()
    {
        textUpdate = false;
        calc = false;
        startCoroutine_Gaze = false;
        startCoroutine_Following = false;
        scoreGaze_flo = 0;
        scoreFollowing_flo = 0;
        calcScore_Gaze = 0;
        calcScore_Following = 0;
        time_Gaze = 0;
        time_Following = 0;
    }

    void Update()
    {
        // リザルト画面
        if(!textUpdate)
        {
            switch (StaticVariableField_For_GazeTest.PlayMode)
            {
                // The score is computed only when all five indicators are nonzero and FadeEnabled
                // is set. If any indicator is exactly 0, the score is never computed.
                case "Gaze":
                    // 動作指標をすべて計算してからスコアを計算する
                    if (StaticVariableField_For_GazeTest.Pl != 0 && StaticVariableField_For_GazeTest.Ps != 0
                        && StaticVariableField_For_GazeTest.Pa != 0 && StaticVariableField_For_GazeTest.Pt != 0
                        && StaticVariableField_For_GazeTest.Pd != 0 && StaticVariableField_For_GazeTest.FadeEnabled
                        && calc == false)
                    {
                        // Example: every indicator at 0.5 gives 12.5+12.5+12.5+5+7.5 = 50.
                        StaticVariableField_For_GazeTest.TotalScore =
                            StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl +
                            StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps +
                            StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa +
                            StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt +
                            StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd;

                        // The count-up label starts at zero while the second label shows the final
                        // score right away. The weights add to 100, so indicators between 0 and 1
                        // give a score between 0 and 100.
                        TM_scoreText_1.text = "スコア : 0.00";
                        TM_scoreText_2.text = "スコア : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2");
                        // OutputResult must sit on the same GameObject, because GetComponent looks
                        // only there.
                        this.GetComponent<OutputResult>().Output(
                            StaticVariableField_For_GazeTest.PlayerName,
                            StaticVariableField_For_GazeTest.TotalScore
                            );

                        Debug.Log("スコア表示");

                        calc = true;
                    }

                    if (StaticVariableField_For_GazeTest.CreatedParam)
                    {
                        if (StaticVariableField_For_GazeTest.PlayMode == "Gaze")
                        {
                            gageChargeSE.Play();
                            startCoroutine_Gaze = true;
                        }

                        textUpdate = true;
                    }
                    break;
                case "Following":
                    // Here the score is not computed; AssignParam already stored
                    // TotalScore_Following. This branch only zeroes the label the count-up starts
                    // from.
                    if (StaticVariableField_For_GazeTest.GameEnd
                        && calc == false)
                    {
                        TM_scoreText_3.text = "スコア : 0.00";

                        calc = true;
                    }
                    if (StaticVariableField_For_GazeTest.CreatedParam_Following)
                    {
                        gageChargeSE.Play();
                        startCoroutine_Following = true;

                        textUpdate = true;
                    }
                    break;
                case "Both":
                    // "Both" mode waits for GameEnd_Both and then computes the same weighted gaze
                    // score. When CreatedParam is set, it starts both count-ups together.
                    if (StaticVariableField_For_GazeTest.GameEnd_Both)
                    {
                        if (calc == false)
                        {
                            StaticVariableField_For_GazeTest.TotalScore =
                                StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl +
                                StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps +
                                StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa +
                                StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt +
                                StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd;

                            TM_scoreText_1.text = "スコア : 0.00";
                            TM_scoreText_2.text = "スコア : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2");
                            this.GetComponent<OutputResult>().Output(
                                StaticVariableField_For_GazeTest.PlayerName,
                                StaticVariableField_For_GazeTest.TotalScore
                                );

                            Debug.Log("スコア表示");

                            calc = true;
                        }

                        if (StaticVariableField_For_GazeTest.CreatedParam)
                        {
                            gageChargeSE.Play();
                            startCoroutine_Gaze = true;
                            startCoroutine_Following = true;

                            textUpdate = true;
                        }
                    }
                    break;
            }
        }

        if(startCoroutine_Gaze)
        {
            ScoreUpdate_Gaze();
        }
        if(startCoroutine_Following)
        {
            ScoreUpdate_Following();
        }
    }

    private void ScoreUpdate_Gaze()
    {
        // The counter is advanced by the frame time. The displayed value is the elapsed time
        // multiplied by the score.
        scoreGaze_flo = Time.deltaTime / StaticVariableField_For_GazeTest.GAZETIME * StaticVariableField_For_GazeTest.TotalScore;
        time_Gaze += Time.deltaTime;

        // GAZETIME is 1.0, so this rises linearly to the score. For example, a score of 50 shows
        // 25.00 at 0.5 seconds.
        calcScore_Gaze = StaticVariableField_For_GazeTest.TotalScore * time_Gaze;

        TM_scoreText_1.text = "スコア : " + calcScore_Gaze.ToString("N2");

        // The last frame can pass one second, for example 1.02 seconds giving 51.00. Writing the
        // exact score here removes that overshoot.
        if (time_Gaze >= StaticVariableField_For_GazeTest.GAZETIME)
        {
            TM_scoreText_1.text = "スコア : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2");
            startCoroutine_Gaze = false;
        }
    }
    private void ScoreUpdate_Following()
    {
        scoreFollowing_flo = Time.deltaTime / StaticVariableField_For_GazeTest.GAZETIME * StaticVariableField_For_GazeTest.TotalScore_Following;
        time_Following += Time.deltaTime;

        // This is the same ramp applied to TotalScore_Following and written to the third label.
        calcScore_Following = StaticVariableField_For_GazeTest.TotalScore_Following * time_Following;

        TM_scoreText_3.text = "スコア : " + calcScore_Following.ToString("N2");

        if (time_Following >= StaticVariableField_For_GazeTest.GAZETIME)
        {
            TM_scoreText_3.text = "スコア : " + StaticVariableField_For_GazeTest.TotalScore_Following.ToString("N2");
            startCoroutine_Following = false;
        }
    }
}
