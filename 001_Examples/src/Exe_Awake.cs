/*
 * Runs an external gaze-mouse helper process and drives it by writing "mouse_on" and "mouse_off"
 * lines to its standard input, while it reads the helper's standard output line by line. X_Push
 * records whether control was last turned on. The X key, ClickedGazeBtn, CheckGazeRunning and both
 * scene-loaded handlers change it and send the matching command. The object survives scene loads,
 * and the process handle is released on Return, on the helper's own exit or on destroy. Output
 * lines of "10" raise DetectingEyes_bool, which Update checks and clears about once a second.
 */
using UnityEngine;
using System.Diagnostics;

public class Exe_Awake : MonoBehaviour
{
    // ProcessStartInfo
    private Process cmdprocess;
    private ProcessStartInfo samp;
    private GameObject awaker;
    /// <summary>
    /// True after this object last sent mouse_on, false after mouse_off; every toggle decides by
    /// it.
    /// </summary>
    private bool X_Push;

    // 読み取った文字列確認用
    private const string MOUSE_ON = "0";       //　マウスオンを受け取ったとき
    /// <summary>
    /// Compared with trimmed output lines in OutputHandler; a match is only logged.
    /// </summary>
    private const string MOUSE_OFF = "1";      // マウスオフを受け取ったとき
    private System.String s;

    //ログ用
    public static bool DetectingEyes_bool;
    /// <summary>
    /// Seconds since the last DetectingEyes check; Update resets it after each check.
    /// </summary>
    private float time;

    //正面の注意を促すキャンバス
    GameObject cautionCanvas;

    // Use this for initialization
    void Start()
    {
        // Two sceneLoaded handlers are added, here and at the end of Start; with
        // DontDestroyOnLoad, this object and its handlers stay across scene loads.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneLoaded;
        time = 0f;
        //ログ用フラグ初期化
        DetectingEyes_bool = false;

        DontDestroyOnLoad(this.gameObject);
        //プロセスの作成と初期化
        if (cmdprocess == null)
        {
            cmdprocess = new Process();
            // The path is relative to the working directory. Redirecting standard input and output
            // needs UseShellExecute false. Output lines reach OutputHandler only after
            // BeginOutputReadLine is called.
            cmdprocess.StartInfo.FileName = ".\\gazemouse\\MinimalGazeDataStream.exe";
            cmdprocess.StartInfo.Arguments = "30";
            cmdprocess.EnableRaisingEvents = true;      //プロセス終了を有効化
            cmdprocess.Exited += new System.EventHandler(cmdprocess_Exited);    //プロセス終了時に指定した関数を発動

            cmdprocess.StartInfo.UseShellExecute = false;
            cmdprocess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;      //表示の形式を決める
            cmdprocess.StartInfo.RedirectStandardOutput = true;      //コンソールにプロセス出力結果をリダイレクト
            cmdprocess.StartInfo.RedirectStandardInput = true;    // コンソールにプロセスの入力をリダイレクト
            cmdprocess.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);   //コンソールからの出力が来たら指定した関数を実行
            cmdprocess.Start();
            cmdprocess.BeginOutputReadLine(); // デフォルトではStandardOutputをストリームで取得できないっぽいからこれが必要
        }

        // Sent right after start; the helper's "StartUp" line later makes OutputHandler send
        // mouse_off, and X_Push stays false meanwhile.
        cmdprocess.StandardInput.WriteLine("mouse_on");

        X_Push = false;
        cautionCanvas = GameObject.Find("CautionCanvas");
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
        // Adds up frame time so that DetectingEyes runs about once a second.
        time += Time.deltaTime;
        if (time > 1f)
        {
            DetectingEyes();
            time = 0f;
        }

        //XキーでGazemouse制御
        if (Input.GetKeyDown(KeyCode.X) && StaticVariableField_For_GazeTest.Agree_bool)
        {
            //XキーでGazemouse制御
            if (!X_Push)
            {
                // X works only after consent (Agree_bool). Turning control on also hides the
                // caution canvas if it is showing.
                cmdprocess?.StandardInput.WriteLine("mouse_on");
                if (cautionCanvas.activeSelf)
                {
                    cautionCanvas.SetActive(false);
                }
                X_Push = true;
            }
            else if (X_Push)
            {
                cmdprocess?.StandardInput.WriteLine("mouse_off");
                X_Push = false;
            }
        }


        // Return shuts the helper down. After that cmdprocess is null, and X, the button and the
        // scene handlers pass over it.
        if (Input.GetKeyDown(KeyCode.Return) && cmdprocess != null && !cmdprocess.HasExited)
        {
            cmdprocess.CloseMainWindow();
            cmdprocess.Dispose();
            cmdprocess = null;
        }
    }

    void OutputHandler(object sender, DataReceivedEventArgs args)
    {
        // Called on a thread other than Unity's main thread for each output line; empty lines are
        // skipped and the rest are trimmed before matching.
        if (!string.IsNullOrEmpty(args.Data))
        {
            s = args.Data.Trim();
            switch (s)
            {
                case MOUSE_ON:
                    {
                        UnityEngine.Debug.Log("Yes!");
                    }
                    break;
                case MOUSE_OFF:
                    {
                        UnityEngine.Debug.Log("No!");
                    }
                    break;
                case "StartUp":
                    {
                        // The helper's start-up line is answered with mouse_off, so control stays
                        // off until X or the button turns it on.
                        cmdprocess.StandardInput.WriteLine("mouse_off");
                    }
                    break;
                case "10":
                    {
                        // The flag is raised only while control is on.
                        if (X_Push)
                        {
                            DetectingEyes_bool = true;
                        }
                    }
                    break;
            }
        }
    }

    private void DetectingEyes()
    {
        // A raised flag is used up silently. If no "10" line came since the last check, "false" is
        // logged instead, so with control on and "10" arriving at least once a second nothing is
        // logged.
        if (DetectingEyes_bool)
        {
            DetectingEyes_bool = false;
            return;
        }
        else
        {
            UnityEngine.Debug.Log("false");
        }

    }

    /// <summary>
    /// This runs on the process's thread when the helper exits on its own, and it nulls the handle
    /// just like Return does. It also runs when the exit of a helper that the game closed is seen
    /// late; that handle is already closed and is passed over.
    /// </summary>
    void cmdprocess_Exited(object sender, System.EventArgs e)
    {
        if (cmdprocess == null)
        {
            return;
        }
        cmdprocess.Dispose();
        cmdprocess = null;
    }

    //プロセスを閉じてやる
    void OnDestroy()
    {
        if (cmdprocess == null)
        {
            return;
        }
        // Closes and releases the helper when this object is destroyed, unless Return or the
        // helper's own exit already did.
        cmdprocess.CloseMainWindow();
        cmdprocess.Dispose();
        cmdprocess = null;
    }

    /// <summary>
    /// The button version of the X toggle, with no Agree_bool check and no change to the caution
    /// canvas.
    /// </summary>
    public void ClickedGazeBtn()
    {
        if (!X_Push)
        {
            cmdprocess?.StandardInput.WriteLine("mouse_on");
            X_Push = true;
        }
        else if (X_Push)
        {
            cmdprocess?.StandardInput.WriteLine("mouse_off");
            X_Push = false;
        }
    }

    /// <summary>
    /// Turns control off only if it is on, so a repeated call sends nothing.
    /// </summary>
    public void CheckGazeRunning()
    {
        if (X_Push)
        {
            cmdprocess?.StandardInput.WriteLine("mouse_off");
            X_Push = false;
        }

    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene loaded, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Finds the caution canvas again in each newly loaded scene, and turns control off on
        // every load.
        cautionCanvas = GameObject.Find("CautionCanvas");

        if (X_Push)
        {
            cmdprocess?.StandardInput.WriteLine("mouse_off");
            X_Push = false;
        }

    }


    //タイトル画面に戻ったらGazemouseを切る処理
    void SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Build index 0 is the first scene in the build settings; control is turned off when it
        // loads.
        if(scene.buildIndex == 0)
        {
            if (X_Push)
            {
                cmdprocess?.StandardInput.WriteLine("mouse_off");
                X_Push = false;
            }
        }

    }
}
