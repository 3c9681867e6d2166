/*
 * Runs a timed kana word-pad test in one Unity scene and logs its results. Awake lays out 46 kana
 * panels, and Start shuffles the kana to draw MAXWORDNUM targets per round into the cumulative
 * answer list. Update then checks each pick that other code appends to the static Input_list and
 * signals with Input_Words; it times correct picks and samples the mouse every frame. After
 * WORD_LOOPCOUNT rounds, or at the time limit in Both mode, Write_Log writes a per-pick CSV and
 * builds the result screen. In Both mode it then starts a coroutine that posts scores to a server
 * and appends a row to a local CSV.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.IO;
using System;
using System.Net;

/// <summary>
/// Awake and Start replace or reset the static lists and flags, so values left in them from an
/// earlier load of the scene are discarded.
/// </summary>
public class Manager : MonoBehaviour  //Managerクラスはメインシーンを管理するクラス
{
    //--------------------定数領域--------------------
    const string SERVER_URL_FOR_EXPERIMENT = "https://www.gaze-research.example/gazetest/PreExperimentData/";
    /// <summary>
    /// Sent as the Version field and written to the experiment CSV.
    /// </summary>
    const string VERSION = "ver. 0.02";               //バージョン情報の定数値
    /// <summary>
    /// Horizontal step between result entries when there are fewer than six rounds: 40 + 15 = 55
    /// units. A C# constant may refer to one declared later.
    /// </summary>
    const float POSX_BUFF = POSX_SMALLBUFF + 15;
    /// <summary>
    /// Vertical gap between a result word and its time below it, also used between the block top
    /// and the round total.
    /// </summary>
    const float POSY_BUFF = 30;
    /// <summary>
    /// Vertical step between successive round blocks on the result screen.
    /// </summary>
    const float BGOBJ_POSY_BUFF = 70;
    /// <summary>
    /// Horizontal step between result entries when there are six or more rounds.
    /// </summary>
    const float POSX_SMALLBUFF = 40;
    /// <summary>
    /// Seconds of measured time after which Update ends a Both-mode run.
    /// </summary>
    const float TIMELIMIT = 180;

    //試行回数が６の場合
    const int WORDS_FONTSIZE_SMALL = 25;
    /// <summary>
    /// Font size for the per-pick and total times when there are six or more rounds.
    /// </summary>
    const int TIMES_FONTSIZE_SMALL = 15;
   

    //----------------------------------------
    //----------------------------------------
    //--------------------静的な領域--------------------
    //入力した文字列を格納するlist
    public static List<string> Input_list;
    /// <summary>
    /// Replaced by a new list on every call to Start; Write_Log only reads its count.
    /// </summary>
    public static List<float> Out_Time;

    //文字を入力したかを判定するフラグ
    public static bool Input_word;
    /// <summary>
    /// Set by other code after a pick has been appended to Input_list. Update handles one pick and
    /// clears the flag, so if two picks arrive in the same frame, only the last element is checked.
    /// </summary>
    public static bool Input_Words;
    public static bool Vibe;
    /// <summary>
    /// Read by Update to start the timer once; Awake sets it false, so a reload waits for the
    /// countdown again.
    /// </summary>
    public static bool EndCountDown;
    //----------------------------------------
    //--------------------パブリック領域--------------------

    public GameObject Text;

    //課題のtextオブジェクト
    public TMPro.TMP_Text Answer_Text;

    //カバーオブジェクト
    public GameObject Cover;
    //----------------------------------------
    public GameObject[] Panel; //パネルのオブジェクトを入れる場所

    /// <summary>
    /// Parent of the kana panels; Write_Log hides it when the result screen appears.
    /// </summary>
    public GameObject Canvas;  //Canvasオブジェクト格納場所

    ///テスト用に設置したPanelの配列
    public Vector3[] panel_pos;

    //ワード作成用の座標。
    public Transform[] position;
    //----------------------------------------
    //----------------------------------------
    //--------------------プライベート領域--------------------
    //----------------------------------------

    //入力された文字を入力するテキスト
    TMPro.TMP_Text input_text;

    //課題の文字数表示用オブジェクト
    TMPro.TMP_Text answer_text;

    //入力された文字列
    int count_list;
    int old_count_list;

    //課題の文字
    List<string> answer;
    /// <summary>
    /// Cumulative seconds at each correct pick, one entry per element of answer already matched; a
    /// time-limit stop adds one more entry.
    /// </summary>
    List<float> answer_time;
    List<string> answer_Words;
    //文字数の検知用の変数
    int correct_num;

    /// <summary>
    /// Seconds since the countdown ended, summed from Time.deltaTime only while time_Flag is set.
    /// </summary>
    float time;
    /// <summary>
    /// Set when timing starts and cleared when the run ends; it also gates mouse sampling.
    /// </summary>
    bool time_Flag;
    /// <summary>
    /// Keeps the end of a round from being handled twice; Start clears it for the next round.
    /// </summary>
    bool log_Flag;

    [SerializeField]
    GameObject wordPanel;

    [SerializeField]
    GameObject gazeMouse;

    [SerializeField]
    Text setText;

    [SerializeField]
    BGMController BGM;

    [SerializeField]
    AudioSource CorrectSE;

    //リザルトキャンバス
    [SerializeField]
    GameObject resultCanvas;

    [SerializeField]
    GameObject inputWordsText_InputWords;
    [SerializeField]
    GameObject inputWordsText_Time;
    [SerializeField]
    TMP_Text clearTime_txt;

    [SerializeField]
    GameObject inputWordsAndTimesBackground_obj;
    [SerializeField]
    GameObject inputWordsAndTimesBackground_forLoopOver6_obj;

    [SerializeField]
    Canvas testResultCanvas;

    [SerializeField]
    TMP_Text testResultText;

    [SerializeField]
    TMP_Text testResultTimeText;

    [SerializeField]
    Canvas errorCanvas;


    //------------------------------
    string[] words = {
        "あ","い","う","え","お",
        "か","き","く","け","こ",
        "さ","し","す","せ","そ",
        "た","ち","つ","て","と",
        "な","に","ぬ","ね","の",
        "は","ひ","ふ","へ","ほ",
        "ま","み","む","め","も",
        "や","ゆ","よ",
        "ら","り","る","れ","ろ",
        "わ","を","ん"
    };

    /// <summary>
    /// Launch time, used to name the per-run CSV.
    /// </summary>
    string start_Up_Time;
    string ExperimentDate;

    Vector3 Canvas_pos;

    int[] wordNum;

    /// <summary>
    /// Local positions of the 46 panels, in the same order as words before shuffling.
    /// </summary>
    Vector3[] wordPadPos;

    AudioSource selectSE;

    /// <summary>
    /// Makes the start-of-timing block in Update run only once.
    /// </summary>
    bool gameStart;  //ゲームが開始したかを確かめるフラグ

    /// <summary>
    /// Rounds completed so far; round r's targets sit in answer from index r × MAXWORDNUM upward.
    /// </summary>
    int loopCount;

    Text resultText;

    /// <summary>
    /// Last count written to the debug log, so the count is logged only when it changes.
    /// </summary>
    float debug_flo = 0;

    /// <summary>
    /// True when PlayMode is Both, which enables the time limit and the server upload.
    /// </summary>
    bool bothMode_bool;
    /// <summary>
    /// Set once the time limit has ended the run, so Update does not call Write_Log again and the
    /// result screen shows only the answered part of each round.
    /// </summary>
    bool finish_bool;

    /// <summary>
    /// Path length of the sampled mouse positions, filled in by GetTotalDistance.
    /// </summary>
    float totalDistance;
    /// <summary>
    /// One mouse position per timed frame; the X and Y lists are appended together, so their
    /// indexes match.
    /// </summary>
    List<float> gazePosX;
    List<float> gazePosY;

    /// <summary>
    /// Null when the lookup in Awake failed; it is written to the experiment CSV as it stands.
    /// </summary>
    string ipAddress;

    //--------------------------------------------------
    //--------------------------------------------------
    //---------------------メソッド-----------------------
    void Awake()
    {
        // The static list is replaced here, so picks from an earlier run of the scene are dropped.
        Input_list = new List<string>();
        answer = new List<string>();
        answer_time = new List<float>();
        answer_Words = new List<string>();
        gazePosX = new List<float>();
        gazePosY = new List<float>();

        // A machine with no IPv4 address is only logged, so the rest of Awake still runs.
        try { ipAddress = GetLocalIPAddress(); }
        catch (Exception e) { Debug.Log(e.Message); }
        Debug.Log("IP : " + ipAddress);

        // The log file name is month, day and 24-hour time of launch.
        start_Up_Time = DateTime.Now.ToString("MMdd_HHmmss");

        Canvas_pos = Canvas.transform.position;

        loopCount = 0;

        correct_num = 0;
        time = 0;
        debug_flo = 0;
        totalDistance = 0;

        //ページ表示用の配列に初期値を入力



        wordNum = new int[46];

        wordPadPos = new Vector3[46];

        // Walks a 10 × 5 grid of 50 cells: column i / 5 runs right to left in 85-unit steps and
        // row i % 5 runs top down. Four cells are skipped so the 46 kana fit the gaps of the や and
        // わ columns. After i = 35 the extra i++ skips 36, which puts や at row 0, ゆ at row 2 and よ
        // at row 4; skips after 37, 45 and 47 do the same for わ, を and ん. Example: i = 0 gives
        // (380, 105) and i = 49 gives (-385, -235).
        int j = 0;
        for (int i = 0; i < 50; i++)
        {
            wordPadPos[j] = new Vector3(380 - (i / 5 * 85), 105 - (i % 5 * 85), 0);
            j++;
            if (i == 35 || i == 37 || i == 45 || i == 47)
            {
                i++;
            }
        }

        for (int i = 0; i < 46; i++)
        {
            // Panels take words in its unshuffled order, because Awake runs before Start shuffles
            // the array; the targets change each round but the pad layout stays fixed.
            GameObject word = Instantiate(wordPanel, wordPadPos[i], new Quaternion(0, 0, 0, 0));
            // localPosition is set after parenting, so the position is relative to Canvas.
            word.transform.parent = Canvas.transform;
            word.transform.localPosition = wordPadPos[i];
            word.GetComponent<WordPanelController>().thisWord = words[i];
        }



        DontDestroy_object.Game_Counter--;

        // Found by path in the hierarchy, so the scene must contain SoundObjects/SelectSEObject.
        selectSE = GameObject.Find("SoundObjects/SelectSEObject").GetComponent<AudioSource>();
        // A gaze cursor is created only when no active object with this clone name exists, so a
        // copy already present is reused.
        if (!GameObject.Find("GazeMouse(Clone)"))
        {
            Instantiate(gazeMouse, new Vector3(0, 0, 0), Quaternion.identity);
        }

        EndCountDown = false;

        gameStart = false;
        time_Flag = false;

        // The targets stay hidden until the countdown ends.
        Answer_Text.enabled = false;


        //textコンポーネントの取得
        input_text = Text.GetComponent<TMP_Text>();
        answer_text = Answer_Text.GetComponent<TMP_Text>();


        // Shows the round counter, for example 1/3.
        setText.text = (loopCount + 1).ToString() + "/" + StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString();


        // finish_bool starts false in both modes; only the time limit in Update sets it.
        if(StaticVariableField_For_GazeTest.PlayMode == "Both")
        {
            bothMode_bool = true;
            finish_bool = false;
        }
        else
        {
            bothMode_bool = false;
            finish_bool = false;
        }
    }

    /// <summary>
    /// Unity calls this once, and Update calls it again at the start of each later round. It resets
    /// per-round state, but answer, answer_time and Input_list keep growing across rounds.
    /// </summary>
    void Start()
    {
        //書き込む用の乱数のlistを初期化

        Out_Time = new List<float>();

        //格納する文の文字数を初期化
        count_list = 0;
        old_count_list = 0;


        //入力した文字列を検知するフラグを初期化
        Input_word = false;


        //Textオブジェクト内の文字列をクリア
        Answer_Text.text = string.Empty;
        // Both displays start empty each round.
        input_text.text = string.Empty;


        //文書のランダム表示用の乱数生成処理
        for (int i = 0; i < 20; i++)
        {
            // Swaps each of the first 20 entries with a random one of all 46 (the int overload of
            // Range excludes its upper bound). Because these are swaps, words stays a permutation,
            // so the targets within one round are distinct, though different rounds can share
            // kana.
            int rand = UnityEngine.Random.Range(0, 46);
            string w = words[i];
            words[i] = words[rand];
            words[rand] = w;
        }


        // Appends this round's targets after those of earlier rounds; with MAXWORDNUM 10 and
        // loopCount 1, indexes 10–19 are added and shown.
        for (int i = 0; i < StaticVariableField_For_GazeTest.MAXWORDNUM; i++)
        {
            answer.Add(words[i]);
            answer_text.text += answer[i + (loopCount*StaticVariableField_For_GazeTest.MAXWORDNUM)];
        }

        // Lets the next round's completion be handled.
        log_Flag = false;

        // Drops any pick signal left over from the round just finished.
        Input_Words = false;
    }

    void Update()
    {
        // Once NotDetectingEyes_int reaches CHEAT_int the flag is set, and nothing here clears it;
        // the flag goes into the upload and blocks the local experiment row.
        if(StaticVariableField_For_GazeTest.NotDetectingEyes_int >= StaticVariableField_For_GazeTest.CHEAT_int)
        {
            StaticVariableField_For_GazeTest.Cheating_bool = true;
        }

        // Runs on the first frame after the countdown ends; gameStart keeps it from repeating.
        if (EndCountDown && !gameStart)
        {
            Answer_Text.enabled = true;
            time_Flag = true;
            gameStart = true;
        }



        //キーが押されたらシーンをやり直す処理
        if (Input.GetKeyDown(KeyCode.R) && StaticVariableField_For_GazeTest.PlayMode != "Both")
        {
            // Restart is unavailable in Both mode. LoadScene takes effect at the end of the frame,
            // so the sound call after it still runs.
            SceneManager.LoadScene("WordPadScene");
            selectSE.Play();
        }

        //キーが押されたらタイトル画面に戻る処理
        if (Input.GetKeyDown(KeyCode.T))
        {
            SceneManager.LoadScene("TitleScene");
            selectSE.Play();
        }

        //キーが押されたらタイトル画面に戻る処理
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape sets two flags on DontDestroy_object before returning to the title screen; T
            // returns without setting them.
            DontDestroy_object.Load_Name = true;
            DontDestroy_object.Reset_Use_VIbeMan = true;

            SceneManager.LoadScene("TitleScene");
            selectSE.Play();
        }

        //時間を測定開始
        if (time_Flag)
        {
            // One mouse sample per frame while timing, so the number of samples depends on the
            // frame rate.
            time += Time.deltaTime;
            gazePosX.Add(Input.mousePosition.x);
            gazePosY.Add(Input.mousePosition.y);
        }



        //リストの要素を検知して格納し続ける処理-----------
        count_list = Input_list.Count;
        if(debug_flo != count_list)
        {
            Debug.Log("countList : " + count_list);
            debug_flo = count_list;
        }

        //WordのPadから入力がされた時
        if (Input_Words)
        {

            // Only the newest pick is checked against the next target. A wrong pick changes
            // nothing here but stays in Input_list, which lowers the accuracy computed in
            // Write_Log.
            if (answer[correct_num] == Input_list[count_list - 1])
            {
                correct_num++;
                input_text.text += Input_list[count_list - 1];
                // Stores cumulative time, not the time for this pick; Write_Log takes the
                // differences.
                answer_time.Add(time);
                // A round ends when the correct picks reach the cumulative target count, for
                // example 20 for the second round when MAXWORDNUM is 10.
                if (correct_num == StaticVariableField_For_GazeTest.MAXWORDNUM * (loopCount + 1) && !log_Flag)
                {
                    log_Flag = true;

                    loopCount++;

                    // Not the last round: Start draws the next round's targets and resets the
                    // displays.
                    if (loopCount != StaticVariableField_For_GazeTest.WORD_LOOPCOUNT)
                    {
                        Start();

                        CorrectSE.Play();
                        setText.text = (loopCount + 1).ToString() + "/" + StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString();
                        Debug.Log("Start In");
                    }
                    else if (loopCount == StaticVariableField_For_GazeTest.WORD_LOOPCOUNT)
                    {
                        // Last round: timing and mouse sampling stop before the log is written.
                        time_Flag = false;

                        Write_Log();
                    }


                }

            }
            // Cleared whether or not the pick matched, so each signal is handled once.
            Input_Words = false;
        }
        else if(bothMode_bool && !finish_bool && time >= TIMELIMIT)
        {
            // Both mode only: at 180 seconds the run ends unfinished. This branch is an else, so
            // on a frame that handles a pick the limit is checked on the next frame. The added
            // time entry lets Write_Log give a time to the target in progress.
            time_Flag = false;
            answer_time.Add(time);
            finish_bool = true;
            Write_Log();
        }
    }

    /// <summary>
    /// Writes the per-pick CSV and fills the result screen, then starts the upload in Both mode. It
    /// is called when the last round completes or when the time limit ends a Both-mode run, and it
    /// reads answer, answer_time, Input_list, correct_num and count_list as Update left them.
    /// </summary>
    public void Write_Log()
    {


        // Correct picks over all picks: 3 rounds of 10 with 36 picks gives 30 / 36 * 100
        // = 83.333 percent.
        float Par_of_Correct_Answers = correct_num / (count_list * 1f) * 100;

        int pos_cout = Out_Time.Count;

        int answer_num = 0;
        bool miss_written = false;
        Debug.Log(answer_time);

        // Files go under the application's data folder in log/WordPad; both folders are created
        // when missing.
        string path = UnityEngine.Application.dataPath + "/log";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = UnityEngine.Application.dataPath + "/log/WordPad";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // Named by launch time; because append is false, a second Write_Log in the same launch
        // overwrites the file.
        string filename = "WordTest_" + start_Up_Time + ".csv";

        // Code page 65001 is UTF-8, so the kana are written intact.
        StreamWriter sw = new StreamWriter(path + "/" + filename, false, System.Text.Encoding.GetEncoding(65001));

        sw.Write("Answer,Correct,Time[s]");
        sw.WriteLine();

        Debug.Log("answer : " + answer.Count);
        Debug.Log("inputlist : " + Input_list.Count);


        // One CSV row per pick. answer_num moves to the next target only on a correct pick, and
        // miss_written records that a miss on this target was already written.
        for (int i = 0; i < count_list; i++)
        {
            // Trace with targets あ, い and picks あ, か, き, い: the rows are あ,あ,t0 then か,い,t1, then
            // き,,, then い,,, and answer_num ends at 2. Each target and its time therefore appear
            // once, on its first attempt, and the time is the cumulative time at which that target
            // was finally answered. On a time-limited run, the extra answer_time entry supplies
            // the time for the unfinished target.
            sw.Write(Input_list[i]);
            sw.Write(",");
            if (answer[answer_num] == Input_list[i])
            {
                if (miss_written == false)
                {
                    sw.Write(answer[answer_num]);
                    sw.Write(",");
                    sw.Write(answer_time[answer_num]);
                }
                else
                {
                    sw.Write(string.Empty);
                    sw.Write(",");
                    sw.Write(string.Empty);
                    sw.Write(",");
                    miss_written = false;
                }
                answer_num++;
            }
            else if (miss_written == false)
            {
                // First miss on a target: writes that target and its time once, then miss_written
                // blanks the columns of later misses and of the correct pick that follows them.
                sw.Write(answer[answer_num]);
                sw.Write(",");
                sw.Write(answer_time[answer_num]);
                sw.Write(",");
                miss_written = true;
            }
            else
            {
                sw.Write(string.Empty);
                sw.Write(",");
                sw.Write(string.Empty);
                sw.Write(",");
            }

            sw.WriteLine();

        }
        // A blank line separates the rows from the accuracy line. With no picks the ratio is 0 /
        // 0f, which gives NaN.
        sw.WriteLine();
        sw.Write("正答率," + Par_of_Correct_Answers.ToString("N3") + "%");

        sw.Flush();
        sw.Close();

        // Clears the pad texts and swaps the pad canvas for the result canvas.
        answer_text.text = string.Empty;
        input_text.text = string.Empty;

        resultCanvas.GetComponent<Canvas>().enabled = true;

        Canvas.SetActive(false);

        // Each round gets a background block at (posX, posY2), stepping down 70 per round; with
        // six or more rounds, a second column starts at the sixth round by mirroring posX and
        // resetting posY2. Example with 6 rounds: rounds 1–5 sit at x = -223 with y = 60, -10,
        // -80, -150, -220, and round 6 sits at x = 223, y = 60.
        float posY = 12f;

        float posX = -140;
        float posY2 = 60;

        if(StaticVariableField_For_GazeTest.WORD_LOOPCOUNT >= 6)
        {
            posX = -140 - 83;
        }

        // Uses the field time, which is the whole run's measured time.
        clearTime_txt.text = "クリア時間 : " + time.ToString("N2") + "s";

        for (int i = 0; i < StaticVariableField_For_GazeTest.WORD_LOOPCOUNT; i++)
        {
            float timer = 0;
            // Start x of the first entry in a block; each entry then steps right by 55, or by 40
            // with six or more rounds.
            float posX2 = -277;

            GameObject inputWordsAndTimesBackground = null;
            
            if(StaticVariableField_For_GazeTest.WORD_LOOPCOUNT >= 6)
            {
                posX2 = -203;
                inputWordsAndTimesBackground = Instantiate(inputWordsAndTimesBackground_forLoopOver6_obj, Vector3.zero, Quaternion.identity);
            }
            else
            {
                inputWordsAndTimesBackground = Instantiate(inputWordsAndTimesBackground_obj, Vector3.zero, Quaternion.identity);
            }

                // Only reached with six or more rounds.
                if (i == 5)
            {
                posX *= -1;
                posY2 = 60;
            }

            // The block is parented first and then given its local position and scale, so both are
            // relative to the result canvas.
            inputWordsAndTimesBackground.transform.parent = resultCanvas.transform;

            inputWordsAndTimesBackground.transform.localPosition = new Vector3(posX, posY2, 0);

            inputWordsAndTimesBackground.transform.localScale = Vector3.one;

            float loopNum = StaticVariableField_For_GazeTest.MAXWORDNUM;

            // A run cut off by the time limit shows only as many entries as were answered in
            // this round.
            if(bothMode_bool && finish_bool)
            {
                // With MAXWORDNUM 10 and correct_num 23, the rounds show 10, 10, 3 and 0 entries;
                // a block is still created for every round.
                loopNum = Mathf.Clamp(correct_num - StaticVariableField_For_GazeTest.MAXWORDNUM * i, 0, StaticVariableField_For_GazeTest.MAXWORDNUM);
            }

            for (int j = 0; j < loopNum; j++)
            {

                // This local time hides the field time inside the loop only; clearTime_txt above
                // used the field.
                float time = 0;
                float posY3 = posY;


                GameObject Text_InputWords = Instantiate(inputWordsText_InputWords, Vector3.zero, Quaternion.identity);
                GameObject Text_Time = Instantiate(inputWordsText_Time, Vector3.zero, Quaternion.identity);

                Text_InputWords.transform.parent = inputWordsAndTimesBackground.transform;
                Text_Time.transform.parent = inputWordsAndTimesBackground.transform;

                Text_InputWords.transform.localScale = Vector3.one;
                Text_Time.transform.localScale = Vector3.one;

                // Word at y = 12 and its time 30 units below at -18; the round total uses the same
                // offsets.
                Text_InputWords.transform.localPosition = new Vector3(posX2, posY3, 0);
                posY3 -= POSY_BUFF;
                Text_Time.transform.localPosition = new Vector3(posX2, posY3, 0);

                TMP_Text wordText = Text_InputWords.GetComponent<TMP_Text>();
                TMP_Text timeText = Text_Time.GetComponent<TMP_Text>();

                if (StaticVariableField_For_GazeTest.WORD_LOOPCOUNT >= 6)
                {
                    posX2 += POSX_SMALLBUFF;

                    timeText.fontSize = TIMES_FONTSIZE_SMALL;
                }
                else
                {
                    posX2 += POSX_BUFF;
                }

                // Indexes rounds in steps of MAXWORDNUM into the cumulative answer and answer_time
                // lists.
                wordText.text = answer[j + (StaticVariableField_For_GazeTest.MAXWORDNUM * i)] + "";

                // Entries show the time per pick as differences of cumulative times. The first
                // entry of round 0 uses its raw time. The first entry of a later round subtracts
                // the last time of the round before, since j - 1 + MAXWORDNUM × i is then
                // MAXWORDNUM × i - 1. Example: cumulative 2.0 then 3.5 shows 2.00 and 1.50.
                if (i == 0 && j == 0)
                {
                    time = answer_time[j + (StaticVariableField_For_GazeTest.MAXWORDNUM * i)];
                }
                else
                {
                    time = answer_time[j + (StaticVariableField_For_GazeTest.MAXWORDNUM * i)] - answer_time[j - 1 + (StaticVariableField_For_GazeTest.MAXWORDNUM * i)];
                }

                timeText.text = time.ToString("N2");

                // The sum equals this round's last cumulative time minus the previous round's
                // last, which is the round's duration.
                timer += time;
            }

            // The round total goes one step right of the last entry, on the time row; with
            // MAXWORDNUM 10 and fewer than six rounds that is x = -277 + 10 × 55 = 273.
            GameObject Text_Time_ShowTotal = Instantiate(inputWordsText_Time, Vector3.zero, Quaternion.identity);
            Text_Time_ShowTotal.transform.parent = inputWordsAndTimesBackground.transform;
            Text_Time_ShowTotal.transform.localPosition = new Vector3(posX2, posY - POSY_BUFF, 0);
            Text_Time_ShowTotal.transform.localScale = Vector3.one;

            TMP_Text time_ShowTotal = Text_Time_ShowTotal.GetComponent<TMP_Text>();

            if (StaticVariableField_For_GazeTest.WORD_LOOPCOUNT >= 6)
            {
                time_ShowTotal.fontSize = TIMES_FONTSIZE_SMALL;
            }

            time_ShowTotal.text += timer.ToString("N2");

            posY2 -= BGOBJ_POSY_BUFF;
        }

        BGM.BGMChange();

        // StartCoroutine with a string finds the method by name at run time, so renaming
        // SendToServer_forExperiment breaks this without a compile error.
        if(StaticVariableField_For_GazeTest.PlayMode == "Both")
        {
            testResultCanvas.enabled = true;
            StartCoroutine("SendToServer_forExperiment");
        }
    }

    /// <summary>
    /// Formats the scores held in StaticVariableField_For_GazeTest, fills the result texts, posts
    /// the fields as a form to the experiment server, and finally calls CheckGazeRunning on the
    /// gaze cursor. It first starts WriteLog_forExperiment, which waits a frame and then writes the
    /// local row.
    /// </summary>
    IEnumerator SendToServer_forExperiment()
    {
        StartCoroutine("WriteLog_forExperiment");

        string URL = SERVER_URL_FOR_EXPERIMENT;

        Dictionary<string, string> postData = new Dictionary<string, string>();

        WWWForm wwwForm = new WWWForm();

        // This local name hides the inherited Object.name within the method.
        string name = StaticVariableField_For_GazeTest.PlayerName;
        string age = StaticVariableField_For_GazeTest.PlayerAge;


        // In a custom format "/" stands for the culture's date separator, so the text can differ
        // between machines.
        string date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        string version = VERSION;

        string _screenWidth = Screen.width.ToString();
        string _screenHeight = Screen.height.ToString();

        //ユーザーネームの取得 & 名前が未入力だった場合設定
        if (name == String.Empty || name == null)
        {
            name = "No Name";
        }

        if (age == String.Empty || age == null)
        {
            age = "0";
        }

        string _userName = System.Environment.UserName;
        string _machineName = System.Environment.MachineName;


        //迷路の時
        string Pl = StaticVariableField_For_GazeTest.Pl.ToString("N3");
        string Ps = StaticVariableField_For_GazeTest.Ps.ToString("N3");
        string Pa = StaticVariableField_For_GazeTest.Pa.ToString("N3");
        string Pt = StaticVariableField_For_GazeTest.Pt.ToString("N3");
        string Pd = StaticVariableField_For_GazeTest.Pd.ToString("N3");

        //迷路の6パネルの時
        string Pl_6Panels = StaticVariableField_For_GazeTest.Pl_6Panels.ToString("N3");
        string Ps_6Panels = StaticVariableField_For_GazeTest.Ps_6Panels.ToString("N3");
        string Pa_6Panels = StaticVariableField_For_GazeTest.Pa_6Panels.ToString("N3");
        string Pt_6Panels = StaticVariableField_For_GazeTest.Pt_6Panels.ToString("N3");
        // Each total below is the weighted sum of the five scores times W_Pl through W_Pd; the
        // six-panel total uses the same weights.
        string Pd_6Panels = StaticVariableField_For_GazeTest.Pd_6Panels.ToString("N3");

        //迷路のTotalScore
        string TotalScore = (StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N3");

        //迷路の6パネルのTotalScore
        string TotalScore_6Panels = (StaticVariableField_For_GazeTest.Pl_6Panels * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps_6Panels * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa_6Panels * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt_6Panels * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd_6Panels * StaticVariableField_For_GazeTest.W_Pd).ToString("N3");

        //迷路の6パネルのオブジェクトの個数を記録
        string _objectNum_6Panels = "6";

        //迷路の総数のオブジェクトの個数を記録
        string _objectNum = (StaticVariableField_For_GazeTest.TOTALOBJECTNUM).ToString();


        //液面追随の時
        string _Pl_GF = StaticVariableField_For_GazeTest.GF_Pl.ToString("N3");
        string _Pa_GF = StaticVariableField_For_GazeTest.GF_Pa.ToString("N3");

        //液面追随のTotalScore
        string _TotalScore_GF = (StaticVariableField_For_GazeTest.GF_Pl * StaticVariableField_For_GazeTest.WGF_Pl + StaticVariableField_For_GazeTest.GF_Pa * StaticVariableField_For_GazeTest.WGF_Pa).ToString("N3");

        //液面追随のオブジェクトの個数を記録
        string _objectNum_GF = (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING).ToString();

        //文字パッドの時
        //入力にかかった時間
        string _InputTime = time.ToString("N3");

        //正答率の計算
        float Par_of_Correct_Answers_ = correct_num / (count_list * 1f) * 100;
        // Same formula as in Write_Log, so the uploaded rate matches the CSV line.
        string _CorrectAnswerRate = Par_of_Correct_Answers_.ToString("N3");

        // Yielding the enumerator runs GetTotalDistance as a nested coroutine: the sum is done on
        // its first step, and this method resumes a frame later.
        yield return GetTotalDistance();

        // Truncated toward zero to whole pixels, so 11.8 gives 11.
        string _TotalDistance_Word = ((int)totalDistance).ToString("D"); 

        //障害の有無
        string _disabilityEnabled = StaticVariableField_For_GazeTest.DisabilitiesEnabled.ToString();

        //チート行為をしたか
        string _cheating = StaticVariableField_For_GazeTest.Cheating_bool.ToString();

        // Shows each six-panel score as a percent (0.8 becomes 80.00%) followed by the weighted
        // total, and below them the same for the full set, separated by full-width spaces.
        testResultText.text = ((StaticVariableField_For_GazeTest.Pl_6Panels) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Ps_6Panels) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pa_6Panels) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pt_6Panels) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pd_6Panels) * 100).ToString("N2") + "%　" + (StaticVariableField_For_GazeTest.Pl_6Panels * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps_6Panels * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa_6Panels * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt_6Panels * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd_6Panels * StaticVariableField_For_GazeTest.W_Pd).ToString("N2") + "\n\n" + ((StaticVariableField_For_GazeTest.Pl) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Ps) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pa) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pt) * 100).ToString("N2") + "%　" + ((StaticVariableField_For_GazeTest.Pd) * 100).ToString("N2") + "%　" + (StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N2") + "\n\n";
        testResultTimeText.text = time.ToString("N2") + "秒";


        //gazetest
        postData.Add("Date", date);
        postData.Add("Version", version);
        postData.Add("ScreenWidth", _screenWidth);
        postData.Add("ScreenHeight", _screenHeight);
        postData.Add("UserName", _userName);
        postData.Add("ComputerName", _machineName);
        postData.Add("Name", name);
        postData.Add("Age", age);

        postData.Add("Linearity_6Panels", Pl_6Panels);
        postData.Add("Stability_6Panels", Ps_6Panels);
        postData.Add("Accuracy_6Panels", Pa_6Panels);
        postData.Add("Time_6Panels", Pt_6Panels);
        postData.Add("Distance_6Panels", Pd_6Panels);
        postData.Add("TotalScore_6Panels", TotalScore_6Panels);
        postData.Add("ObjectNum_6Panels", _objectNum_6Panels);

        postData.Add("Linearity", Pl);
        postData.Add("Stability", Ps);
        postData.Add("Accuracy", Pa);
        postData.Add("Time", Pt);
        postData.Add("Distance", Pd);
        postData.Add("TotalScore", TotalScore);
        postData.Add("ObjectNum", _objectNum);

        postData.Add("WordPad_InputTime", _InputTime);
        postData.Add("WordPad_CorrectAnswerRate", _CorrectAnswerRate);
        postData.Add("WordPad_TotalDistance", _TotalDistance_Word);

        postData.Add("IndividualsWithDisabilities", _disabilityEnabled);
        postData.Add("Cheating", _cheating);

        //連想配列で渡された値を送る処理
        foreach (KeyValuePair<string, string> row in postData)
        {
            wwwForm.AddField(row.Key, row.Value);
            Debug.Log("key : " + row.Key + "value : " + row.Value);
        }

        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post(URL, wwwForm);


        // Waits for the request; a failure is only logged, and the code below runs either way.
        yield return www.Send();
        if (www.error != null)
        {
            Debug.Log("error : " + www.error);
        }

        Debug.Log("Sended.");
        www.Dispose();

        // Requires the gaze cursor object to still exist under this name.
        GameObject.Find("GazeMouse(Clone)").GetComponent<Exe_Awake>().CheckGazeRunning();
    }

    /// <summary>
    /// Appends one row to a local experiment CSV, skipping runs whose NotDetectingEyes_int reached
    /// CHEAT_int. The first yield makes the rest run one frame after the upload coroutine started
    /// it.
    /// </summary>
    IEnumerator WriteLog_forExperiment()
    {
        yield return null;

        if (StaticVariableField_For_GazeTest.NotDetectingEyes_int < StaticVariableField_For_GazeTest.CHEAT_int)
        {
            string path = Application.dataPath + "/";
            string fileName = "実験データ.csv";

            StreamWriter sw;

            // The file name has no folder, so it resolves against the process's current directory.
            // The header is written only when the file is new; later runs append rows.
            if (!File.Exists(fileName))
            {
                sw = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(65001));

                // The header and each row begin with an empty column and list the same 28 columns
                // in the same order, so a column added to one must be added to the other.
                sw.Write(string.Empty);
                sw.Write(",");
                sw.Write("Date");
                sw.Write(",");
                sw.Write("Version");
                sw.Write(",");
                sw.Write("ScreenWidth");
                sw.Write(",");
                sw.Write("ScreenHeight");
                sw.Write(",");
                sw.Write("IP Adress");
                sw.Write(",");
                sw.Write("UserName");
                sw.Write(",");
                sw.Write("ComputerName");
                sw.Write(",");
                sw.Write("Name");
                sw.Write(",");
                sw.Write("Age");
                sw.Write(",");
                sw.Write("Linearity_6Panels");
                sw.Write(",");
                sw.Write("Stability_6Panels");
                sw.Write(",");
                sw.Write("Accuracy_6Panels");
                sw.Write(",");
                sw.Write("Time_6Panels");
                sw.Write(",");
                sw.Write("Distance_6Panels");
                sw.Write(",");
                sw.Write("TotalScore_6Panels");
                sw.Write(",");
                sw.Write("ObjectNum_6Panels");
                sw.Write(",");
                sw.Write("Linearity");
                sw.Write(",");
                sw.Write("Stability");
                sw.Write(",");
                sw.Write("Accuracy");
                sw.Write(",");
                sw.Write("Time");
                sw.Write(",");
                sw.Write("Distance");
                sw.Write(",");
                sw.Write("TotalScore");
                sw.Write(",");
                sw.Write("ObjectNum");
                sw.Write(",");
                sw.Write("WordPad_InputTime");
                sw.Write(",");
                sw.Write("WordPad_CorrectAnswerRate");
                sw.Write(",");
                sw.Write("WordPad_TotalDistance");
                sw.Write(",");
                sw.WriteLine("IndividualsWithDisabilities");
            }
            else
            {
                sw = new StreamWriter(fileName, true, System.Text.Encoding.GetEncoding(65001));
            }

   

            string name = StaticVariableField_For_GazeTest.PlayerName;
            string age = StaticVariableField_For_GazeTest.PlayerAge;


            string date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            string version = VERSION;

            string _screenWidth = Screen.width.ToString();
            string _screenHeight = Screen.height.ToString();

            //ユーザーネームの取得 & 名前が未入力だった場合設定
            if (name == String.Empty || name == null)
            {
                name = "No Name";
            }

            if (age == String.Empty || age == null)
            {
                age = "0";
            }

            string _userName = System.Environment.UserName;
            string _machineName = System.Environment.MachineName;


            //迷路の時
            string Pl = StaticVariableField_For_GazeTest.Pl.ToString("N3");
            string Ps = StaticVariableField_For_GazeTest.Ps.ToString("N3");
            string Pa = StaticVariableField_For_GazeTest.Pa.ToString("N3");
            string Pt = StaticVariableField_For_GazeTest.Pt.ToString("N3");
            string Pd = StaticVariableField_For_GazeTest.Pd.ToString("N3");

            //迷路の6パネルの時
            string Pl_6Panels = StaticVariableField_For_GazeTest.Pl_6Panels.ToString("N3");
            string Ps_6Panels = StaticVariableField_For_GazeTest.Ps_6Panels.ToString("N3");
            string Pa_6Panels = StaticVariableField_For_GazeTest.Pa_6Panels.ToString("N3");
            string Pt_6Panels = StaticVariableField_For_GazeTest.Pt_6Panels.ToString("N3");
            string Pd_6Panels = StaticVariableField_For_GazeTest.Pd_6Panels.ToString("N3");

            //迷路のTotalScore
            string TotalScore = (StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N3");

            //迷路の6パネルのTotalScore
            string TotalScore_6Panels = (StaticVariableField_For_GazeTest.Pl_6Panels * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps_6Panels * StaticVariableField_For_GazeTest.W_Ps + StaticVariableField_For_GazeTest.Pa_6Panels * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt_6Panels * StaticVariableField_For_GazeTest.W_Pt + StaticVariableField_For_GazeTest.Pd_6Panels * StaticVariableField_For_GazeTest.W_Pd).ToString("N3");

            //迷路の6パネルのオブジェクトの個数を記録
            string _objectNum_6Panels = "6";

            //迷路の総数のオブジェクトの個数を記録
            string _objectNum = (StaticVariableField_For_GazeTest.TOTALOBJECTNUM).ToString();


            //液面追随の時
            string _Pl_GF = StaticVariableField_For_GazeTest.GF_Pl.ToString("N3");
            string _Pa_GF = StaticVariableField_For_GazeTest.GF_Pa.ToString("N3");

            //液面追随のTotalScore
            string _TotalScore_GF = (StaticVariableField_For_GazeTest.GF_Pl * StaticVariableField_For_GazeTest.WGF_Pl + StaticVariableField_For_GazeTest.GF_Pa * StaticVariableField_For_GazeTest.WGF_Pa).ToString("N3");

            //液面追随のオブジェクトの個数を記録
            string _objectNum_GF = (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING).ToString();

            //文字パッドの時
            //入力にかかった時間
            string _InputTime = time.ToString("N3");

            //正答率の計算
            float Par_of_Correct_Answers_ = correct_num / (count_list * 1f) * 100;
            string _CorrectAnswerRate = Par_of_Correct_Answers_.ToString("N3");

            // Recomputes the same distance that the upload uses.
            yield return GetTotalDistance();

            string _TotalDistance_Word = ((int)totalDistance).ToString("D");

            //障害の有無
            string _disabilityEnabled = StaticVariableField_For_GazeTest.DisabilitiesEnabled.ToString();

            sw.Write(string.Empty);
            sw.Write(",");
            sw.Write(date);
            sw.Write(",");
            sw.Write(version);
            sw.Write(",");
            sw.Write(_screenWidth);
            sw.Write(",");
            sw.Write(_screenHeight);
            sw.Write(",");
            // Null when the lookup in Awake failed; StreamWriter writes nothing for a null string,
            // which leaves the column empty.
            sw.Write(ipAddress);
            sw.Write(",");

            sw.Write(_userName);
            sw.Write(",");
            sw.Write(_machineName);
            sw.Write(",");
            sw.Write(name);
            sw.Write(",");
            sw.Write(age);
            sw.Write(",");

            sw.Write(Pl_6Panels);
            sw.Write(",");
            sw.Write(Ps_6Panels);
            sw.Write(",");
            sw.Write(Pa_6Panels);
            sw.Write(",");
            sw.Write(Pt_6Panels);
            sw.Write(",");
            sw.Write(Pd_6Panels);
            sw.Write(",");
            sw.Write(TotalScore_6Panels);
            sw.Write(",");
            sw.Write(_objectNum_6Panels);
            sw.Write(",");

            sw.Write(Pl);
            sw.Write(",");
            sw.Write(Ps);
            sw.Write(",");
            sw.Write(Pa);
            sw.Write(",");
            sw.Write(Pt);
            sw.Write(",");
            sw.Write(Pd);
            sw.Write(",");
            sw.Write(TotalScore);
            sw.Write(",");
            sw.Write(_objectNum);
            sw.Write(",");

            sw.Write(_InputTime);
            sw.Write(",");
            sw.Write(_CorrectAnswerRate);
            sw.Write(",");
            sw.Write(_TotalDistance_Word);
            sw.Write(",");

            sw.WriteLine(_disabilityEnabled);


            sw.Flush();
            sw.Close();
        }
    }
    /// <summary>
    /// Sums the straight-line distances between consecutive mouse samples. Example: (0,0), (3,4),
    /// (3,10) gives 5 + 6 = 11. With fewer than two samples the sum is 0.
    /// </summary>
    IEnumerator GetTotalDistance()
    {
        float distance = 0;

        for(int i = 1; i < gazePosX.Count; i++)
        {
            distance += Mathf.Sqrt(Mathf.Pow(gazePosX[i] - gazePosX[i - 1], 2) + Mathf.Pow(gazePosY[i] - gazePosY[i - 1], 2));
        }

        totalDistance = distance;

        // The single yield makes the caller resume a frame later.
        yield return null;
    }

    /// <summary>
    /// Returns the first IPv4 address listed for this host's name and throws when there is none;
    /// Awake catches that exception.
    /// </summary>
    string GetLocalIPAddress()
    {
        IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                return ip.ToString();
            }
        }

        throw new Exception("No network adapters with an IPv4 address in the system!");
    }
}
