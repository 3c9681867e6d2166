/*
 * Holds the state the gaze and following tests share across components as static fields: settings,
 * position lists, gaze indicators, scores and progress flags. Awake puts all of it back to a
 * starting state, and in "Both" mode it first swaps several settings for fixed values. ResetData
 * repeats most of that reset later on. Because every field is static, each component of this type
 * that wakes resets the same data everyone else reads. Scores are computed elsewhere from the
 * indicator fields and the weight constants.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StaticVariableField_For_GazeTest : MonoBehaviour
{
    /// <summary>
    /// These counts are mutable statics. Awake overrides them in "Both" mode, and OrderOfGazeList
    /// is built from TOTALOBJECTNUM.
    /// </summary>
    public static int TOTALOBJECTNUM = 15;
    public static string PanelPos_str = string.Empty;
    public static string PanelTextureName = "Default";
    public static int TOTALOBJECTNUM_FOLLOWING = 3;
    public static string PlayMode = "Gaze";
    public static int CHEAT_int = 3;
    public static int WORD_LOOPCOUNT = 5;
    public static int MAXWORDNUM = 10;

    // 凝視時間の計算に使用するオブジェクトの位置情報
    public static List<Vector3> ObjectPos;
    // 凝視時間の計算に使用するオブジェクトの生成順路
    public static List<string> OrderOfGazeList;
    // 凝視ポイントを表現した直線
    public static List<LineRenderer> LineRendererList;
    // 凝視ポイント
    public static List<List<GameObject>> DotObjectList;
    // 凝視ポイントの位置情報
    public static List<Vector3> DotRPosList;
    public static List<Vector3> DotR_FrontPosList;
    public static List<Vector3> DotYPosList;
    public static List<Vector3> DotY_FrontPosList;
    public static List<Vector3> DotBPosList;
    public static List<Vector3> DotB_FrontPosList;
    // 追従注視凝視点の位置情報
    public static List<Vector3> DotRPosList_GazeFollow;
    public static List<Vector3> DotR_FrontPosList_GazeFollow;
    public static List<Vector3> DotYPosList_GazeFollow;
    public static List<Vector3> DotY_FrontPosList_GazeFollow;

    // オブジェクトの生成数を決定
    public static int ObjectCount;

    // 描画する線の数
    public static int GraphLineCount;
    
    // ゲーム開始判定
    public static bool GameStart;
    // ゲーム終了判定
    public static bool GameEnd;
    // ゲーム終了判定（両方）
    public static bool GameEnd_Both;
    // パラメータ表示用クワッド
    public static bool CreatedParam;
    public static bool CreatedParam_Following;
    // PDF表示用Canvas
    public static bool CreatedPDFCanvas;
    // PDF HeatMap用Canvas
    public static bool CreatedPDF_HeatMapCanvas;
    // 凝視遷移のタイムラグ解消用
    public static bool FirstObjectDestroyed;
    // Cheating判定
    public static bool Cheating_bool;
    // 同意書判定
    public static bool Agree_bool;
    // オブジェクトのサイズ格納用
    public static float ObjectSize;
    // オブジェクトの生成間隔格納用
    public static float ObjectDistance;

    // 計測時間
    public static float GameTime;

    // 横方向動作指標
    public static float Pl;
    // 固視動作指標
    public static float Ps;
    // 注視時間動作指標
    public static float Pa;
    // 移動距離動作指標
    public static float Pd;
    // 到達時間動作指標
    public static float Pt;

    /// <summary>
    /// These are kept apart from the main indicators. Awake zeroes them, but ResetData leaves them
    /// alone.
    /// </summary>
    public static float Pl_6Panels;
    public static float Ps_6Panels;
    public static float Pa_6Panels;
    public static float Pd_6Panels;
    public static float Pt_6Panels;

    // 追従注視動作指標
    public static float GF_Pl;
    public static float GF_Pa;

    // 動作指標から算出したスコアの合計値
    public static float TotalScore;
    // 追従注視から算出したスコアの合計値
    public static float TotalScore_Following;
    // 各指標の割合
    public const float 
        W_Pl = 25.0f, 
        W_Ps = 25.0f, 
        W_Pa = 25.0f, 
        W_Pd = 15.0f, 
        W_Pt = 10.0f;
    /// <summary>
    /// Following score weights, 50 + 50 = 100.
    /// </summary>
    public const float 
        WGF_Pl = 50.0f, 
        WGF_Pa = 50.0f;

    // プレイヤー情報
    public static string PlayerName;
    public static string PlayerAge;

    public static bool DisabilitiesEnabled;

    public static bool DestroyAnimationFlag;

    // 適正検査時の強制値
    public static int Save_TotalObjectNum;
    public static int Save_TotalObjectNum_Following;
    public static int Save_WordLoopCount;
    public static int NotDetectingEyes_int;
    public static string Save_PanelPos_str;
    public static bool Save_Animation;
    public static string Save_Design;
    /// <summary>
    /// These are the fixed values Awake applies in "Both" mode. For example, TOTAL gives 6 objects
    /// instead of the default 15.
    /// </summary>
    private const int TOTAL = 6;
    private const int TOTAL_F = 5;
    private const int WORD = 1;
    private const string PANELPOS_STR = "6";
    private const bool ANIMATION = false;
    private const string DESIGNNAME = "Default";

    // Cross-fade
    public static bool FadeEnabled;

    // 各遷移の時間（秒）
    public const float STARTTIME = 0.2f;
    /// <summary>
    /// TotalScore uses GAZETIME as the length of its score count-up, so with 1.0 the display
    /// reaches the final score after one second.
    /// </summary>
    public const float GAZETIME = 1.0f;
    public const float COUNTDOWNTIME = 5.5f;
    public const float MAXTIME = 1.2f;

    // 追従注視の最大距離
    public static float MaxDistanceFollowing_flo;

    /// <summary>
    /// The order inside Awake matters. The "Both" override runs before OrderOfGazeList is filled,
    /// so the list length follows the overridden count. Then flags, counters, lists, indicators and
    /// scores are all reset.
    /// </summary>
    private void Awake()
    {
        // 適性検査の時、各パラメータを強制的に書き換える。終わったら戻す
        if(PlayMode == "Both")
        {
            // Before the settings are overwritten, the current settings are copied into the Save_
            // fields so the earlier values are still held.
            Save_TotalObjectNum = TOTALOBJECTNUM;
            Save_TotalObjectNum_Following = TOTALOBJECTNUM_FOLLOWING;
            Save_WordLoopCount = WORD_LOOPCOUNT;
            Save_Animation = DestroyAnimationFlag;
            Save_PanelPos_str = PanelPos_str;
            Save_Design = PanelTextureName;
            // In "Both" mode this gives 6 gaze objects, 5 following objects, a word loop count of
            // 1, panel position "6", no destroy animation and the "Default" design.
            TOTALOBJECTNUM = TOTAL;
            TOTALOBJECTNUM_FOLLOWING = TOTAL_F;
            WORD_LOOPCOUNT = WORD;
            PanelPos_str = PANELPOS_STR;
            DestroyAnimationFlag = ANIMATION;
            PanelTextureName = DESIGNNAME;
        }

        ObjectCount = 0;
        GraphLineCount = 0;
        NotDetectingEyes_int = 0;

        GameStart = false;
        GameEnd = false;
        GameEnd_Both = false;
        CreatedPDFCanvas = false;
		CreatedPDF_HeatMapCanvas = false;

        // New list instances replace the old ones. Any component still holding a reference to an
        // earlier list keeps that stale list.
        ObjectPos = new List<Vector3>();
        OrderOfGazeList = new List<string>();

        LineRendererList = new List<LineRenderer>();
        DotObjectList = new List<List<GameObject>>();

        DotRPosList = new List<Vector3>();
        DotR_FrontPosList = new List<Vector3>();
        DotYPosList = new List<Vector3>();
        DotY_FrontPosList = new List<Vector3>();
        DotBPosList = new List<Vector3>();
        DotB_FrontPosList = new List<Vector3>();
        DotRPosList_GazeFollow = new List<Vector3>();
        DotR_FrontPosList_GazeFollow = new List<Vector3>();
        DotYPosList_GazeFollow = new List<Vector3>();
        DotY_FrontPosList_GazeFollow = new List<Vector3>();

        GameTime = 0.0f;

        Pl = 0;
        Ps = 0;
        Pa = 0;
        Pd = 0;
        Pt = 0;

        Pl_6Panels = 0;
        Ps_6Panels = 0;
        Pa_6Panels = 0;
        Pd_6Panels = 0;
        Pt_6Panels = 0;

        GF_Pl = 0;
        GF_Pa = 0;

        TotalScore = 0;
        TotalScore_Following = 0;

        CreatedParam = false;
        CreatedParam_Following = false;
        FirstObjectDestroyed = false;
        Cheating_bool = false;

        // 順路リストに番号を入れる
        for (int i = 0; i < TOTALOBJECTNUM; i++)
        {
            // The route list holds the object indexes as strings. With TOTALOBJECTNUM = 15 it gets
            // "0" to "14", and in "Both" mode it gets "0" to "5".
            OrderOfGazeList.Add(i.ToString());
        }

        // 凝視ポイント格納リストを作成
        for(int i=0; i<3; i++)
        {
            // Three empty inner lists are created up front, so code can index 0 to 2 without null
            // checks.
            DotObjectList.Add(new List<GameObject>());
        }
    }

	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}

    /// <summary>
    /// This resets the per-round state in the same way as Awake, with some differences. It does not
    /// apply the "Both" override. It keeps the _6Panels indicators, NotDetectingEyes_int,
    /// CreatedParam_Following and Cheating_bool. It still rebuilds both lists from the current
    /// TOTALOBJECTNUM.
    /// </summary>
    public void ResetData()
    {
        ObjectCount = 0;
        GraphLineCount = 0;

        GameStart = false;
        GameEnd = false;
        GameEnd_Both = false;
		CreatedPDFCanvas = false;
		CreatedPDF_HeatMapCanvas = false;

        ObjectPos = new List<Vector3>();
        OrderOfGazeList = new List<string>();

        LineRendererList = new List<LineRenderer>();
        DotObjectList = new List<List<GameObject>>();

        DotRPosList = new List<Vector3>();
        DotR_FrontPosList = new List<Vector3>();
        DotYPosList = new List<Vector3>();
        DotY_FrontPosList = new List<Vector3>();
        DotBPosList = new List<Vector3>();
        DotB_FrontPosList = new List<Vector3>();
        DotRPosList_GazeFollow = new List<Vector3>();
        DotR_FrontPosList_GazeFollow = new List<Vector3>();
        DotYPosList_GazeFollow = new List<Vector3>();
        DotY_FrontPosList_GazeFollow = new List<Vector3>();

        GameTime = 0.0f;

        Pl = 0;
        Ps = 0;
        Pa = 0;
        Pd = 0;
        Pt = 0;

        GF_Pl = 0;
        GF_Pa = 0;
        
        TotalScore = 0;
        TotalScore_Following = 0;

        CreatedParam = false;
        FirstObjectDestroyed = false;

        // 順路リストに番号を入れる
        for (int i = 0; i < TOTALOBJECTNUM; i++)
        {
            // This uses whatever TOTALOBJECTNUM currently holds, including a value that Awake
            // overrode.
            OrderOfGazeList.Add(i.ToString());
        }

        // 凝視ポイント格納リストを作成
        for (int i = 0; i < 3; i++)
        {
            // The three inner lists are recreated here as they are in Awake, so indexes 0 to 2
            // stay valid after a reset.
            DotObjectList.Add(new List<GameObject>());
        }
    }
}
