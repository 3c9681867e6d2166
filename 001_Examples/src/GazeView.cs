/*
 * Records the mouse pointer position each fixed step while a gaze test runs. When the game ends it
 * writes the samples to a CSV file and builds heatmap and trace images on a worker thread. It then
 * shows the trace on a canvas, moves the images into the log folder and prepares a copy of the
 * heatmap canvas for the PDF camera. FixedUpdate drives the sequence. countstop stops sampling,
 * heatmap_flag carries the signal from the worker thread, and createHeatMap closes the end-of-game
 * block. In "Both" mode, Start runs again so that a second session can be recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System.Threading;
using UnityEngine.Video;

public class GazeView : MonoBehaviour
{
   //ログ書き込み時に編集
    public static bool Reset_Data = false;
    /// <summary>
    /// Holds the pointer x for each sample, in the same order as GameTime. Start replaces these
    /// lists, so a reference taken earlier keeps the old samples.
    /// </summary>
    public static List<float> Eyepos_x;
    public static List<float> Eyepos_y;
    private List<float> GameTime = new List<float>();

    private float timer;
    private string filename;
    private string fileDate;
    private int time;
    private bool read_flag;

    private System.Threading.Thread thread;

    public GameObject HeatMapCanvas_Gaze;
    public GameObject HeatMapCanvas_GazeFollow;
    private GameObject heatMapCanvas_obj;

    private int count;
    private int countend;
    private int countstop;

    public Texture2D pointTexture;

    public GameObject line_canvas;
    public GameObject lineCanvasGazeFollow;
    private GameObject lineCanvas_obj;

    /// <summary>
    /// Every Start call adds one to this, and it is never reset here. In "Both" mode its value
    /// picks the canvases that get the result.
    /// </summary>
    private int startCount_int;
    private bool createdHeatMap_bool;
    private bool reStart_bool;

    string playDate;
    string playTime;

    bool debugBool;

    bool createHeatMap;

    [SerializeField] CreateTarget createTarget;
    [SerializeField] Camera pdfforHeatMapCamera;
    [SerializeField] PDFCreate pDFCreate;
    public bool createPrimitive;
    string panelNum;

    public Camera camera;
    void Awake()
    {
        Reset_Data = false;
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    void Start()
    {
        reStart_bool = false;
        debugBool = false;
        // A timestamp to the second. It names the CSV file and the heatmap PNG files, and the
        // worker thread reads it too.
        playDate = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
        playTime = System.DateTime.Now.ToString(string.Empty);
        startCount_int++;
        heatmap_flag = 0;
        count = 0;
        timer = 0;
        countstop = 0;
        GameTime = new List<float>();
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();
        read_flag = false;
        createHeatMap = false;
        createdHeatMap_bool = false;
    }
    private Vector3[] positionArray;
    int datacount;
    int[,] pos_calc;
    int[] resolution;
    /// <summary>
    /// The heatmap thread sets this to 1 once both images are written. FixedUpdate polls it, and
    /// EnabledHeatMap clears it.
    /// </summary>
    private int heatmap_flag;
    void FixedUpdate()
    {
        if (countstop == 0 && StaticVariableField_For_GazeTest.GameStart)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each sample adds
            // one step to the timer. At the default setting that step is 0.02 s.
            timer += Time.deltaTime;
            GameTime.Add(timer);
            Eyepos_x.Add(Input.mousePosition.x);
            Eyepos_y.Add(Input.mousePosition.y);
            count++;
        }
        if (StaticVariableField_For_GazeTest.GameEnd && !createHeatMap)
        {
            // This runs once per game end. Setting countstop to 1 stops sampling and blocks a
            // second CreateHeatMap while the thread works.
            if (countstop == 0)
            {
                // countend marks the number of samples taken at the end; EyeLog writes that many
                // rows.
                countend = count;
                CreateHeatMap();
                read_flag = true;
                countstop = 1;
            }
            // This is polled every fixed step until the thread finishes. EnabledHeatMap then sets
            // createHeatMap, which closes the whole block.
            if (heatmap_flag == 1)
            {
                //別スレッドで作成したヒートマップが書き込み完了したらこちら
                EnabledHeatMap(StaticVariableField_For_GazeTest.PlayMode);
            }
        }
        if (Reset_Data == true)
        {
            //ログ書き込み完了したのでリセット
            Start();
            Reset_Data = false;
        }
    }
    //2DからみたX、Y

    int i;
    void CreateHeatMap()
    {
        // datacount and resolution must be set before EyeLog, because its header line uses them.
        // They must also be set before the thread starts, because the thread reads them.
        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];
        resolution[0] = Screen.width;
        resolution[1] = Screen.height;
        EyeLog();
        for (i = 0; i < Eyepos_x.Count; i++)
        {
            // The cast truncates toward zero, so 812.7 becomes 812.
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }
        //別スレッドで、ヒートマップを作る
        thread = new Thread(new ThreadStart(ThreadWork));
        thread.Start();
    }

    void ThreadWork()
    {
        //ヒートマップを作る
        HeatMap_Calc.Calc_Class Heatmap = new HeatMap_Calc.Calc_Class();
        // Both passes read the same samples and differ only in their boolean arguments. When both
        // are done, the thread raises heatmap_flag for the main thread.
        Heatmap.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate);

        //Camera Look Heatmapを作る
        Heatmap.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate);
        heatmap_flag=1;//ヒートマップ作成終了
    }
    private void OnGUI()
    {
        if (read_flag == true)
        {
        }
    }

    public static Texture2D ReadPng(string path)
    {
        //http://answers.unity.com/answers/1480805/view.html
        byte[] image = ReadPngFile(path);
        // A PNG stores width and then height as big-endian 4-byte integers from byte 16. For
        // example, the bytes 00 00 07 80 give 1920.
        var pos = 16;
        int width = 0;
        for (var i = 0; i < 4; i++)
        {
            width = width * 256 + image[pos++];
        }
        var height = 0;
        for (var i = 0; i < 4; i++)
        {
            height = height * 256 + image[pos++];
        }
        Texture2D texture = new Texture2D(width, height);
        // LoadImage replaces the texture's size and pixels with those of the decoded PNG.
        ImageConversion.LoadImage(texture, image);
        return texture;
    }
    /// <summary>
    /// PNGファイルを読み込み
    /// </summary>
    /// <param name="path">ファイルパス</param>
    /// <returns>バイト配列</returns>
    private static byte[] ReadPngFile(string path)
    {
        // Closing the BinaryReader below also closes this stream.
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader binaryReader = new BinaryReader(fileStream);
        byte[] values = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);

        binaryReader.Close();
        return values;
    }



    private static Texture ReadTexture(string path, int width, int height)
    {
        var data = ReadPngFile(path);
        Texture2D texture = new Texture2D(width, height);
        ImageConversion.LoadImage(texture, data);
        return texture;
    }
    public void Restart()
    {
        SceneManager.LoadScene("EasyScene");
    }

    /// <summary>
    /// メニュー画面に戻る
    /// </summary>
    public void Title()
    {
        SceneManager.LoadScene("TitleScene");
    }
    /// <summary>
    /// アプリケーションを終了する
    /// </summary>
    public void End()
    {
        Application.Quit();
    }


    void EyeLog()
    {

        //ゲーム開始時にログフォルダ作成
        string path = Application.dataPath + "/log";
        if (Directory.Exists(path) == false)
        {
            Directory.CreateDirectory(path);
        }
        path = Application.dataPath + "/log/GazeData";
        if (Directory.Exists(path) == false)
        {
            Directory.CreateDirectory(path);
        }
        //utf-8
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");

        // Opens the file in append mode, so a name that already exists gets more rows added.
        StreamWriter SW = new StreamWriter(path + "/GazeData_" + playDate + ".csv", true, enc);

        // The header line holds width, height, sample count and 30, for example 1920,1080,500,30.
        // Every row after it holds the time to three decimals, then x, then y.
        SW.WriteLine(resolution[0].ToString()+","+ resolution[1].ToString() +","+ datacount.ToString()+",30");
        // Writes countend rows, which is the number of samples taken when the end was detected.
        for (int i = 0; i < countend; i++)
        {
            SW.Write(GameTime[i].ToString("f3"));
            SW.Write(",");
            SW.Write(Eyepos_x[i]);
            SW.Write(",");
            SW.Write(Eyepos_y[i]);
            SW.WriteLine();
        }

        //ログファイル生成・書き込み終了
        SW.Flush();
        SW.Close();
    }

    public void ResetGazeData()
    {
        Start();
    }

    //ヒートマップ作成したら、それをCanvasに張付ける
    void EnabledHeatMap(string mode)
    {
        Debug.Log("startCount : " + startCount_int.ToString());


        // Gaze mode also asks createTarget to build its result objects before the gaze canvases
        // are picked.
        if (mode == "Gaze")
        {
            createTarget.CreatedResultPDFTargetObject();
            lineCanvas_obj = line_canvas;
            heatMapCanvas_obj = HeatMapCanvas_Gaze;
        }
        else if (mode == "Following")
        {
            lineCanvas_obj = lineCanvasGazeFollow;
            heatMapCanvas_obj = HeatMapCanvas_GazeFollow;
        }
        else if (mode == "Both")
        {
            // In Both mode, count 1 sends results to the gaze canvases, clears GameEnd and queues
            // a restart. Count 2 uses the follow canvases. Any other count matches no case, so the
            // canvas fields keep their earlier values.
            switch (startCount_int)
            {
                case 1:
                    lineCanvas_obj = line_canvas;
                    heatMapCanvas_obj = HeatMapCanvas_Gaze;
                    // mode is rewritten so the moved files are named Gaze or Following, not Both.
                    mode = "Gaze";

                    reStart_bool = true;
                    StaticVariableField_For_GazeTest.GameEnd = false;
                    break;
                case 2:
                    lineCanvas_obj = lineCanvasGazeFollow;
                    heatMapCanvas_obj = HeatMapCanvas_GazeFollow;
                    mode = "Following";
                    break;
            }
        }

        //ゲーム終了時に、ログフォルダにヒートマップファイルと景色に軌跡を書いたpngファイルを保存する

        lineCanvas_obj.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        // These paths must match the ones the heatmap thread writes: log/<playDate>_Heatmap.png
        // and log/<playDate>_Line.png.
        Texture2D HeatMapTexture = ReadPng(Application.dataPath + "/log/" + playDate + "_Heatmap.png");
        Texture2D trace = ReadPng(Application.dataPath + "/log/" + playDate + "_Line.png");



        //ヒートマップのキャンバス化
        lineCanvas_obj.SetActive(true);
        // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
        Sprite sprite = Sprite.Create(trace, new Rect(0, 0, trace.width, trace.height), Vector2.zero);
        lineCanvas_obj.GetComponent<Image>().sprite = sprite;
        heatmap_flag = 0;

        createHeatMap = true;


        //PDF作成用にログファイルを移動する
        File.Move(Application.dataPath + "/log/" + playDate + "_Heatmap.png", Application.dataPath + "/log/GazeData/" + playDate + "_" + mode + "_Heatmap.png");
        File.Move(Application.dataPath + "/log/" + playDate + "_Line.png", Application.dataPath + "/log/GazeData/" + playDate + "_" + mode + "_Line.png");

        // Switching the canvas off and on runs OnEnable again on it and its children before it is
        // cloned.
        heatMapCanvas_obj.SetActive(false);
        heatMapCanvas_obj.SetActive(true);

        // The clone, not the scene canvas, is sent to pdfforHeatMapCamera and passed on for the
        // PDF.
        Canvas canvas = Instantiate(heatMapCanvas_obj, Vector3.zero, Quaternion.identity).GetComponent<Canvas>();

        canvas.enabled = true;

        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = pdfforHeatMapCamera;
        canvas.planeDistance = 35;

        canvas.gameObject.layer = 11;
        // Iterating a Transform visits only its direct children, so deeper descendants keep their
        // own layer.
        foreach (Transform transform in canvas.transform)
        {
            transform.gameObject.layer = 11;
        }

        var canvasScaler = canvas.GetComponent<CanvasScaler>();
        pDFCreate.GetTraceCanvasData(canvasScaler);

        StaticVariableField_For_GazeTest.CreatedPDF_HeatMapCanvas = true;

        // The restart comes last, after every use of playDate, because Start assigns a new one.
        if (reStart_bool == true)
        {
            Start();
            reStart_bool = false;
        }
    }
}
