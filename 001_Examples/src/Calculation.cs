/*
 * Scores a pointer-driven gaze test and a gaze-following test, then draws, logs and reports the
 * results. During the gaze test Update samples the pointer every frame and cuts the samples into
 * one list per target whenever the shared object count changes, while GetObjectGazeData and
 * GetData take per-target samples and following-test tracks from other components. Once enough
 * targets are done, Update starts a results coroutine by name, which runs the statistics
 * coroutines in a fixed order, later steps reading lists that earlier steps fill, and stores the
 * scores in StaticVariableField_For_GazeTest. The coroutine then draws regression lines and
 * centroid markers, writes a CSV file, fades the screen and passes the lists to the graph, target
 * and PDF components. In "Both" mode the first gaze round's scores are saved and all state is
 * reset through Start for a second round, after which the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Dynamic;
using System.Threading;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

using UnityEngine.UI;


/// <summary>
/// Start fetches CreateGraph from this same GameObject with GetComponent, and every results
/// coroutine calls into it, so both components must sit together.
/// </summary>
public class Calculation : MonoBehaviour
{
    /// <summary>
    /// Plane that receives the regression lines and the gaze path; pixel points are projected onto
    /// it through MainCamera.
    /// </summary>
    [SerializeField] RectTransform MainCanvas;
    /// <summary>
    /// Holds the centroid and stability markers; half its sizeDelta is the offset from pixel
    /// coordinates to canvas-centred positions, and it is disabled once the markers exist.
    /// </summary>
    [SerializeField] Canvas GazeTraceCanvas;
    [SerializeField] Camera MainCamera;
    [SerializeField] GameObject EmptyObject;
    [SerializeField] GameObject RegressionLineObject;

    [SerializeField] GameObject paramImage;
    [SerializeField] GameObject chartImage;

    [SerializeField] GameObject shortCut_txt;

    [SerializeField] GameObject BGMObject;

    [SerializeField] GameObject startPosObject;
    [SerializeField] GameObject goalPosObject;

    [SerializeField] GameObject CreateObject;
    [SerializeField] GameObject GazeCentroidObject;

    [SerializeField] GameObject GazeCentroidDirectionObject;

    [SerializeField] GameObject StabilityObject;

    [SerializeField] GameObject BackgroundImageObject;

    [SerializeField] PDFCreate pdfCreate;

    [SerializeField] Text debugText;

    /// <summary>
    /// Angle reported with each following-test target, in arrival order;
    /// CreateGazeFollowObjectLocus looks up a slot's angle here to number that slot.
    /// </summary>
    private List<int> createRot_arr;

    [SerializeField] AssignParamState_GazeFollow assignParamState_GazeFollow;

    [SerializeField] Camera gazeFollowLocusCamera;
    [SerializeField] RectTransform gazeFollowCanvas;

    /// <summary>
    /// Prefabs for one rotated track image and one number label per following-test target, both
    /// parented under numOfGazeFollowLocusImage_parentObj.
    /// </summary>
    [SerializeField] GameObject gazeFollowLocusImage_obj;
    [SerializeField] GameObject numOfGazeFollowLocusImage_obj;


    [SerializeField] GameObject numOfGazeFollowLocusImage_parentObj;
    [SerializeField] Canvas radarChartCanvas_Following;

    /// <summary>
    /// Full-screen black image whose alpha the fade coroutines ramp; callers move it to the last
    /// sibling so it draws over the other UI.
    /// </summary>
    [SerializeField] Image fadeImage_image;
    [SerializeField] TMP_Text finishText_tmtxt;

    [SerializeField] AudioSource finishSE_aSource;

    [SerializeField] CreateTarget createTarget;

    [SerializeField] GameObject cautionCanvas;

    [SerializeField] GazeFollowingObjectCreate gazeFollowingObjectCreate;

    [SerializeField] GameStartScript gameStartScript;


    [SerializeField] Canvas mainCanvas;

    [SerializeField] TMP_Text ModeNameText;

    /// <summary>
    /// Only its x position is used: a copy of each direction arrow is moved along x by that amount.
    /// </summary>
    [SerializeField] GameObject pdfforHeatMapCamera;


    [SerializeField] Canvas throughTestCanvas;

    /// <summary>
    /// Instance used only for ResetData; every other value is read through the static members of
    /// the same type.
    /// </summary>
    [SerializeField] StaticVariableField_For_GazeTest staticVariableField_For_GazeTest;
    [SerializeField] Canvas errorCanvas;

    //// リストの宣言

    // 注視についての
    private List<float> gazeX;
    /// <summary>
    /// Pointer samples of the segment in progress; Update swaps in fresh lists when the object
    /// count changes, so the lists handed to allGazeX and allGazeY are not written again.
    /// </summary>
    private List<float> gazeY;

    /// <summary>
    /// Samples per target added through GetObjectGazeData; entry i is paired with ObjectPos[i], and
    /// the centroid, stability and accuracy scores read only these lists.
    /// </summary>
    private List<List<float>> objectGazeX;
    private List<List<float>> objectGazeY;

    private List<float> gazeCentroidX; // 注視重心
    private List<float> gazeCentroidY; // 注視重心

    /// <summary>
    /// One list per segment between object-count changes; linearity, total distance, regression
    /// lines and the gaze path are built from these.
    /// </summary>
    private List<List<float>> allGazeX; // 全体の注視座標
    private List<List<float>> allGazeY; // 全体の注視座標

    private List<float> aveX; // 平均
    private List<float> aveY; // 平均

    private List<float> standardDeviationX; // 標準偏差
    private List<float> standardDeviationY; // 標準偏差

    private List<float> afterCovariance; // 共分散
    /// <summary>
    /// Per target, the mean squared distance of the samples from their centroid; CalcPs takes its
    /// square root.
    /// </summary>
    private List<float> gazeCovariance; // 注視点での共分散

    /// <summary>
    /// Filled only by CalcRegressionLine, one pair per lList entry.
    /// </summary>
    private List<float> gradient; // 傾き
    private List<float> intercept; // 切片

    /// <summary>
    /// Per-segment signed correlation, per-target stability and per-target accuracy; indices line
    /// up with targets, and these lists go to the graphs, the CSV and the PDF.
    /// </summary>
    private List<float> lList;
    private List<float> sList;
    private List<float> aList;
    /// <summary>
    /// Replaced as a whole by CalcLineariy and CalcAccuracy with their local result lists.
    /// </summary>
    private List<float> lList_GazeFollow;
    private List<float> aList_GazeFollow;


    //追従用
    private List<List<float>> objectPosX_list;
    /// <summary>
    /// Per following-test target, parallel tracks of target and gaze coordinates; entry j of all
    /// four lists describes the same moment, and GetData appends one list to each.
    /// </summary>
    private List<List<float>> objectPosY_list;
    private List<List<float>> objectGazeX_list;
    private List<List<float>> objectGazeY_list;


    /// <summary>
    /// In CreateGazeCentroidObject the arrow end moves three more offsets along its line, so the
    /// drawn arrow is four times the centroid offset.
    /// </summary>
    private const float DIRECTIONRATIO = 3f; // 視線座標の方向を示す正方向のベクトルの長さの伸び縮み

    // 補正値
    private const float CORRECTIONVALUE_PL = 1f;
    /// <summary>
    /// Every correction factor is 1, so each multiplication by one leaves the value unchanged;
    /// changing one also affects places that reuse it, such as CORRECTIONVALUE_PL inside CalcPs and
    /// the segment means, or CORRECTIONVALUE_PS in CalcGazeCentroid.
    /// </summary>
    private const float CORRECTIONVALUE_PS = 1f;
    private const float CORRECTIONVALUE_PA = 1f;
    private const float CORRECTIONVALUE_PT = 1f;
    private const float CORRECTIONVALUE_PD = 1f;


    /// <summary>
    /// Header labels for the CSV Weights and Skills rows; their order matches the order the values
    /// are written: L, S, A, T, D.
    /// </summary>
    private string[] weightsName;
    private string[] skillsName;


    /// <summary>
    /// Last seen value of the shared ObjectCount; a difference marks a target change, and during
    /// calculation it is the number of targets the loops walk.
    /// </summary>
    private int objectCount; // オブジェクトの数
    /// <summary>
    /// Incremented once by each of the five score coroutines.
    /// </summary>
    private int doneCount;

    //////


    float totalGazeX = 0f; // 注視X座標の総和計算用
    float totalGazeY = 0f; // 注視Y座標の総和計算用
    /// <summary>
    /// These sums carry over between calls and only Start resets them, so each score coroutine must
    /// run once per reset.
    /// </summary>
    private float totalL; // 線形性の評価値の総和
    private float totalS; // 安定性の評価値の総和
    private float totalA; // 正確性の評価値の総和
    private float totalD; // 対象物の動かす距離
    private float totalT; // 評価値
    private float sumGazeCentroidX; // 凝視重心座標Xの総和
    private float sumGazeCentroidY; // 凝視重心座標Yの総和
    private float subX; // 平均からの距離計算用
    private float subY; // 平均からの距離計算用
    private float beforeCovariance; // 分散を求めた後の計算で使う値を作る前の準備する数値
    private float Sd; // ターゲットごとの送り出した注視点から重心点までのユークリッド距離
    private float gameTime; // ゲームが終わるまでの時間
    private float totalDistance;         // トータルの視線移動距離
    private float objectSize;            // ステータス計算するときに使うオブジェクトの半径のサイズを測る
    /// <summary>
    /// CalcPd adds to it, so Start must have cleared it before a new round.
    /// </summary>
    private float minDistance;              // 最小移動距離
    /// <summary>
    /// Set in the frame a results coroutine starts; it stops the game clock and further segment
    /// cuts.
    /// </summary>
    private bool calculated;           // 計算し終わったか否か
    /// <summary>
    /// Guards the one-time capture of startMousePos per round.
    /// </summary>
    private bool pushStartPos;              // 始めのカーソル位置を保存し終わったか否か


    // 追従テスト用
    private float pl_GazeFollow_flo = 0;
    /// <summary>
    /// Mean following-test scores written by CalcLineariy and CalcAccuracy and reused by the CSV,
    /// the parameter display and the chart.
    /// </summary>
    private float pa_GazeFollow_flo = 0;

    /// <summary>
    /// Guards against starting a second following results coroutine.
    /// </summary>
    private bool calculatedFollowing_bool = false;

    /// <summary>
    /// False during the first Both-mode gaze round and true after it; only Awake clears it, so the
    /// Start call used as a reset keeps it true.
    /// </summary>
    private bool finish6Panels_bool;


    /// <summary>
    /// Start point in screen pixels; it is the first vertex of the gaze path and the origin of the
    /// shortest route in CalcPd.
    /// </summary>
    private Vector3 startMousePos; // 最初のマウス座標し
    private Thread StandardDeviationThread, GazeCentroidThread;               // ゲームが終わった後、値を計算に用いるスレッド;
    private Thread TotalDistanceThread;
    private Thread GazeStandardDeviationThread;
    private Thread MinDistanceThread;
    private Thread CalcParamThread;   // 評価値を計算したりする
    private Thread CalcLinearityThread;  // 評価値を計算したりする
    private Thread CalcStabilityThread;  // 評価値を計算したりする
    private Thread CalcAccuratyThread;   // 評価値を計算したりする
    private Thread CalcTimeThread;    // 評価値を計算したりする
    private Thread CalcDistanceThread;    // 評価値を計算したりする
    private Thread LogThread; // csvファイルを出力する

    private CreateGraph createGraph;

    /// <summary>
    /// Timestamp of the last gaze CSV; Log_Following uses its own local copy.
    /// </summary>
    private string nowDate;  // csvファイル名に使用

    /// <summary>
    /// Target of the form post in SendToServer.
    /// </summary>
    private const string SERVER_URL = "https://www.results.example/gaze/GazeTestGame/";
    private const string SERVER_URL_FOR_EXPERIMENT = "https://www.results.example/gaze/GazeTestGame/ExperimentData/";
    /// <summary>
    /// Sent as the Version form field.
    /// </summary>
    private const string VERSION = "ver. 0.02";


    /// <summary>
    /// Runs once per component, unlike Start, which CalcStart_Both_forGaze calls again as a reset.
    /// </summary>
    void Awake()
    {
        finish6Panels_bool = false;
    }

    /// <summary>
    /// Puts every counter, sum, flag and list in its initial state; besides Unity's call before the
    /// first Update, CalcStart_Both_forGaze calls it directly to begin a new round, so any results
    /// state added to this class must be reset here too.
    /// </summary>
    void Start()
    {
        objectCount = 0;
        gameTime = 0;
        totalDistance = 0;
        minDistance = 0;
        totalGazeX = 0f;
        totalGazeY = 0f;
        totalL = 0;
        totalS = 0;
        totalA = 0;
        totalD = 0;
        totalT = 0;
        pl_GazeFollow_flo = 0;
        pa_GazeFollow_flo = 0;
        createRot_arr = new List<int>();
        gazeX = new List<float>();
        gazeY = new List<float>();
        objectGazeX = new List<List<float>>();
        objectGazeY = new List<List<float>>();
        gazeCentroidX = new List<float>();
        gazeCentroidY = new List<float>();
        allGazeX = new List<List<float>>();
        allGazeY = new List<List<float>>();
        standardDeviationX = new List<float>();
        standardDeviationY = new List<float>();
        afterCovariance = new List<float>();
        gazeCovariance = new List<float>();
        aveX = new List<float>();
        aveY = new List<float>();
        gradient = new List<float>();
        intercept = new List<float>();
        lList = new List<float>();
        sList = new List<float>();
        aList = new List<float>();
        lList_GazeFollow = new List<float>();
        aList_GazeFollow = new List<float>();

        objectPosX_list = new List<List<float>>();
        objectPosY_list = new List<List<float>>();
        objectGazeX_list = new List<List<float>>();
        objectGazeY_list = new List<List<float>>();

        calculated = false;
        calculatedFollowing_bool = false;
        pushStartPos = false;
        doneCount = 0;

        weightsName = new string[] { "Weight_L", "Weight_S", "Weight_A", "Weight_T", "Weight_D" };
        skillsName = new string[] { "Linearity", "Stability", "Accuracy", "Time", "Distance" };

        // The graph component must sit on this same GameObject, or the results coroutines fail
        // when they call it.
        createGraph = GetComponent<CreateGraph>();
    }

    /// <summary>
    /// Each frame, the branch for the current PlayMode string advances the game clock, cuts and
    /// samples pointer data and starts a results coroutine once per round; the strings "Gaze",
    /// "Following" and "Both" must match exactly.
    /// </summary>
    void Update()
    {

        // 注視テストモードの場合
        if (StaticVariableField_For_GazeTest.PlayMode == "Gaze")
        {
            // Captured on the first frame of play, before any sample, so it is the starting point
            // of the path and of the shortest route.
            if (!pushStartPos && StaticVariableField_For_GazeTest.GameStart)
            {
                /////////////////////////////////////////////////////
                //////// 始めのマウス座標を入手しておく
                startMousePos = Input.mousePosition;
                Debug.Log("BeforeStartPos : " + startMousePos.ToString());
                // Projecting at depth 45 and back leaves x and y in screen pixels, the same space
                // as the later mouse samples.
                startMousePos.z = 45;
                startMousePos = MainCamera.ScreenToWorldPoint(startMousePos);
                startMousePos = MainCamera.WorldToScreenPoint(startMousePos);
                Debug.Log("AfterStartPos : " + startMousePos.ToString());

                pushStartPos = true;
            }

            ////////////////////////////////////////////
            /// ゲーム時間の測定
            ////////////////////////////////////////////
            if (!calculated && ((StaticVariableField_For_GazeTest.GameStart)))
            {
                // The clock stops once calculated is set, so GameTime covers play up to the last
                // target.
                StaticVariableField_For_GazeTest.GameTime += Time.deltaTime;
            }

            // Runs before the sampling check, so in the frame the count reaches the total the last
            // segment is stored and no further sample joins it; a jump of two in one frame still
            // stores only one list.
            if (objectCount != StaticVariableField_For_GazeTest.ObjectCount && !calculated)
            {
                allGazeX.Add(gazeX);
                allGazeY.Add(gazeY);
                gazeX = new List<float>();
                gazeY = new List<float>();
                objectCount = StaticVariableField_For_GazeTest.ObjectCount;
            }

            /////////////////////////////////////////////////////
            //////// ゲームが終了するまでに注視データを取得する
            /////////////////////////////////////////////////////
            if (objectCount != StaticVariableField_For_GazeTest.TOTALOBJECTNUM && StaticVariableField_For_GazeTest.GameStart )
            {
                Debug.Log("NotFinish.");
                // Sampling continues until the count reaches TOTALOBJECTNUM.
                AddMousePos();
            }
            else if (objectCount == StaticVariableField_For_GazeTest.TOTALOBJECTNUM && !calculated)
            {
                /////////////////////////////////////////////////////
                //////// Status計算&CSV,JSONファイルの出力&グラフへ
                ///////////////////////////////////////////////////// 
                StartCoroutine("CalcStart");
                // StartCoroutine with a string finds the method by name, so renaming CalcStart
                // breaks this call without a compile error; setting the flag in the same frame
                // keeps the coroutine from starting twice.
                calculated = true;
            }

            Debug.Log("ObjectCount : " + objectCount.ToString());
            Debug.Log("StaticVariableField_For_GazeTest.GameStart : " + StaticVariableField_For_GazeTest.GameStart.ToString());

        }

        
        // 追従テストモードの場合
        if (StaticVariableField_For_GazeTest.PlayMode == "Following")
        {
            /////////////////////////////////////////////////////
            //////// Status計算&CSV,JSONファイルの出力&グラフへ
            ///////////////////////////////////////////////////// 
            if (!calculatedFollowing_bool && objectGazeX_list.Count == StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING)
            {
                // GetData fills objectGazeX_list, so the following results start on the first
                // Update after the final target's data arrives.
                StartCoroutine("CalcStart_Following");
                calculatedFollowing_bool = true;
            }
        }

        // 両方のテストモードの場合
        
        if(StaticVariableField_For_GazeTest.PlayMode == "Both")
        {
            //////////////////////////////////////////////////
            /////// 始めの位置を記録しておく ///////
            if (!calculated && !pushStartPos && StaticVariableField_For_GazeTest.GameStart)
            {
                /////////////////////////////////////////////////////
                //////// 始めのマウス座標を入手しておく
                startMousePos = Input.mousePosition;
                Debug.Log("BeforeStartPos : " + startMousePos.ToString());
                startMousePos.z = 45;
                startMousePos = MainCamera.ScreenToWorldPoint(startMousePos);
                startMousePos = MainCamera.WorldToScreenPoint(startMousePos);
                Debug.Log("AfterStartPos : " + startMousePos.ToString());

                pushStartPos = true;
            }

            ///////////////////////////////////////////////
            ///// ゲーム時間の測定 /////
            ///////////////////////////////////////////////
            if (!calculated && ((StaticVariableField_For_GazeTest.GameStart)))
            {
                StaticVariableField_For_GazeTest.GameTime += Time.deltaTime;
            }

            // 注視テスト
            // オブジェクトの個数が増えたら
            if (!calculated && objectCount != StaticVariableField_For_GazeTest.ObjectCount)
            {
                // Same segment cut as in Gaze mode, plus a count of target changes that happen
                // while no eyes are detected.
                allGazeX.Add(gazeX);
                allGazeY.Add(gazeY);
                gazeX = new List<float>();
                gazeY = new List<float>();

                /////////////////////////
                // 目が検出されていない場合加算される
                if (!Exe_Awake.DetectingEyes_bool)
                {
                    // Counted once per target change, not per frame; when it reaches CHEAT_int the
                    // cheating flag is raised, and nothing in this class lowers it again.
                    StaticVariableField_For_GazeTest.NotDetectingEyes_int++;

                    // 目線が検出されていない回数が一定値を超えたらゲーム停止　＆　カンニングをしている判定
                    if (StaticVariableField_For_GazeTest.NotDetectingEyes_int >= StaticVariableField_For_GazeTest.CHEAT_int)
                    {
                        StaticVariableField_For_GazeTest.Cheating_bool = true;
                    }

                    
                }
                    

                objectCount = StaticVariableField_For_GazeTest.ObjectCount;
            }
            
            

            /////////////////////////////////////////////////////
            //////// ゲームが終了するまでに注視データを取得する
            /////////////////////////////////////////////////////
            if (!calculated && objectCount != StaticVariableField_For_GazeTest.TOTALOBJECTNUM && StaticVariableField_For_GazeTest.GameStart)
            {
                AddMousePos();
            }
            else if (!calculated && objectCount == StaticVariableField_For_GazeTest.TOTALOBJECTNUM)
            {
                /////////////////////////////////////////////////////
                //////// Status計算&CSV,JSONファイルの出力&グラフへ
                ///////////////////////////////////////////////////// 
                StartCoroutine("CalcStart_Both_forGaze");
                // Both mode uses CalcStart_Both_forGaze, which may clear this flag again through
                // Start for a second round.
                calculated = true;
            }


            // 追従テスト
            /////////////////////////////////////////////////////
            //////// Status計算&CSV,JSONファイルの出力&グラフへ
            ///////////////////////////////////////////////////// 
            if (!calculatedFollowing_bool && objectGazeX_list.Count == StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING)
            {
                // Independent of the gaze branch; its coroutine also draws the gaze-test graphics,
                // so it relies on the gaze lists already holding a finished round.
                StartCoroutine("CalcStart_Both_forFollowing");
                calculatedFollowing_bool = true;
            }
            
        }
    }


    /// <summary>
    /// 今の注視データを入手
    /// </summary>
    void AddMousePos()
    {
        // Raw Input.mousePosition in screen pixels with a bottom-left origin; one sample per call,
        // so the number of samples per segment depends on frame rate.
        gazeX.Add(Input.mousePosition.x);
        gazeY.Add(Input.mousePosition.y);
    }


    // 注視重心
    IEnumerator CalcGazeCentroid()
    {
        // For target i, the average offset of its samples from ObjectPos[i]: samples at x = 105,
        // 95 and 110 with the target at x = 100 give offsets 5, -5 and 10, averaging 3.33. An
        // empty sample list divides zero by zero and stores NaN. Results are appended, so index i
        // matches the target only when the list started empty.
        for (int i = 0; i < objectCount; i++)
        {
            /// 注視重心を求める
            sumGazeCentroidX = 0;
            sumGazeCentroidY = 0;
            for (int j = 0; j < objectGazeX[i].Count; j++)
            {
                sumGazeCentroidX += objectGazeX[i][j] - StaticVariableField_For_GazeTest.ObjectPos[i].x;
                sumGazeCentroidY += objectGazeY[i][j] - StaticVariableField_For_GazeTest.ObjectPos[i].y;

            }
            gazeCentroidX.Add(sumGazeCentroidX / objectGazeX[i].Count * CORRECTIONVALUE_PS);
            gazeCentroidY.Add(sumGazeCentroidY / objectGazeY[i].Count * CORRECTIONVALUE_PS);
        }

        yield return null;
    }


    // 凝視標準偏差
    IEnumerator CalcGazeStandardDeviation()
    {
        // Needs CalcGazeCentroid first: each sample's squared distance from the absolute centroid,
        // target position plus offset, is averaged, so two samples 3 and 5 pixels away give (9 +
        // 25) / 2 = 17. The stored value is a mean squared distance, not yet a deviation.
        for (int i = 0; i < objectCount; i++)
        {
            // 偏差値を求める
            float deviation = 0;
            for (int j = 0; j < objectGazeX[i].Count; j++)
            {
                deviation += Mathf.Pow((objectGazeX[i][j] - (StaticVariableField_For_GazeTest.ObjectPos[i].x + gazeCentroidX[i])), 2)
                    + Mathf.Pow(objectGazeY[i][j] - (StaticVariableField_For_GazeTest.ObjectPos[i].y + gazeCentroidY[i]), 2);
            }
            gazeCovariance.Add((1f / objectGazeX[i].Count) * deviation);
        }

        yield return null;
    }


    // 標準偏差
    IEnumerator CalcStandardDeviation()
    {
        // Per segment, population means, deviations and covariance of the pointer samples. For
        // (0,0), (1,1), (2,2) both means are 1, subX = subY = 2 and the covariance sum is 2, so
        // both deviations are sqrt(2/3) and the covariance is 2/3.
        for (int i = 0; i < objectCount; i++)
        {
            /// 視線座標上の平均を求める
            totalGazeX = 0;
            totalGazeY = 0;
            subX = 0;
            subY = 0;
            beforeCovariance = 0;
            for (int j = 0; j < allGazeX[i].Count; j++)
            {
                totalGazeX += allGazeX[i][j];
                totalGazeY += allGazeY[i][j];
            }
            aveX.Add(totalGazeX / allGazeX[i].Count * CORRECTIONVALUE_PL);
            aveY.Add(totalGazeY / allGazeY[i].Count * CORRECTIONVALUE_PL);

            /// 視線座標上の標準偏差を求める
            for (int j = 0; j < allGazeX[i].Count; j++)
            {
                subX += Mathf.Pow((allGazeX[i][j] - aveX[i]), 2);
                subY += Mathf.Pow((allGazeY[i][j] - aveY[i]), 2);
                beforeCovariance += (allGazeX[i][j] - aveX[i]) * (allGazeY[i][j] - aveY[i]) * CORRECTIONVALUE_PL;
            }
            // An exact zero covariance sum, as for a single sample or a perfectly flat or vertical
            // path, stores 1, 1 and 1, so CalcPl later gets a correlation of exactly 1 for that
            // segment.
            if (beforeCovariance != 0)
            {
                standardDeviationX.Add(Mathf.Sqrt((1 / (float)allGazeX[i].Count) * subX));
                standardDeviationY.Add(Mathf.Sqrt((1 / (float)allGazeY[i].Count) * subY));
                /// 視線座標での共分散を求める
                afterCovariance.Add((1 / (float)allGazeX[i].Count) * beforeCovariance);
            } else
            {
                standardDeviationX.Add(1);
                standardDeviationY.Add(1);
                afterCovariance.Add(standardDeviationX[i] * standardDeviationY[i] * CORRECTIONVALUE_PL);
            }




        }

        yield return null;
    }

    // 視線移動距離
    IEnumerator CalcTotalDistance()
    {
        // Sums straight steps between consecutive samples inside each segment; the jump from one
        // segment's last sample to the next segment's first is not counted. Samples (0,0), (3,4),
        // (6,8) add 5 + 5 = 10. The loop runs to TOTALOBJECTNUM, so allGazeX needs that many
        // segments.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            float sum = 0;
            for (int j = 1; j < allGazeX[i].Count; j++)
            {
                sum += Mathf.Sqrt(Mathf.Pow((allGazeX[i][j] - allGazeX[i][j - 1]), 2)
                    + Mathf.Pow((allGazeY[i][j] - allGazeY[i][j - 1]), 2));
            }
            // Adds to the field, which only Start resets.
            totalDistance += sum;
            Debug.Log("TotalDistance : " + totalDistance.ToString());
        }

        yield return null;
    }

    // 最小移動距離
    IEnumerator CalcMinDistance()
    {
        // Straight-line length from the start point to the first target and then target to target,
        // logged after each step.
        float distance = Mathf.Sqrt(Mathf.Pow(StaticVariableField_For_GazeTest.ObjectPos[0].x - startMousePos.x, 2)
                + Mathf.Pow(StaticVariableField_For_GazeTest.ObjectPos[0].y - startMousePos.y, 2));

        Debug.Log("マウス位置 : " + startMousePos.ToString());
        for (int i = 1; i < StaticVariableField_For_GazeTest.ObjectPos.Count; i++)
        {
            Debug.Log("オブジェクト[" + i.ToString() + "] : " + StaticVariableField_For_GazeTest.ObjectPos[i].ToString());
        }
        for (int i = 1; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            distance += Mathf.Sqrt(Mathf.Pow((StaticVariableField_For_GazeTest.ObjectPos[i].x - StaticVariableField_For_GazeTest.ObjectPos[i - 1].x), 2)
                + Mathf.Pow((StaticVariableField_For_GazeTest.ObjectPos[i].y - StaticVariableField_For_GazeTest.ObjectPos[i - 1].y), 2));

            Debug.Log("MinDistance : " + distance.ToString());
        }

        yield return null;
    }



    /// <summary>
    /// 線形性の評価値を計算
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcPl()
    {
        /////////////////////////////
        /////// Plを1視線移動ごとに算出 ///////
        /////////////////////////////
        for (int i = 0; i < objectCount; i++)
        {
            // cov / (sdX * sdY) is the Pearson correlation of the segment's x and y samples, from
            // -1 to 1; lList keeps its sign.
            lList.Add((afterCovariance[i] / (standardDeviationX[i] * standardDeviationY[i])) * CORRECTIONVALUE_PL);
        }
        for (int i = 0; i < lList.Count; i++)
        {
            // Only magnitudes count toward the score: correlations -0.8, 0.6 and 1.0 give (0.8 +
            // 0.6 + 1.0) / 3 = 0.8.
            float num = Mathf.Abs(lList[i]) * CORRECTIONVALUE_PL;
            if(num >= 1)
            {
                num = 1;
            }
            totalL += num;
        }
        // その合計を合算
        float pl = totalL / (float)lList.Count * CORRECTIONVALUE_PL;
        // With no segments the division above is 0/0, and NaN passes this cap unchanged.
        if (pl >= 1)
        {
            pl = 1;
        }
        StaticVariableField_For_GazeTest.Pl = pl;

        doneCount++;


        yield return null;
    }

    /// <summary>
    /// 安定性の評価値を計算
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcPs()
    {

        // Half the target size is the radius against which spread and offset are scored.
        float objectSize_Half = StaticVariableField_For_GazeTest.ObjectSize / 2;

        /////////////////////////////
        /////// Psを1視線移動ごとに算出 ///////
        /////////////////////////////
        for (int i = 0; i < objectCount; i++)
        {

            // The square root of the mean squared distance is the RMS distance of the samples from
            // their centroid; Abs keeps Sqrt away from negative input.
            Sd = Mathf.Sqrt(System.Math.Abs(gazeCovariance[i])) * CORRECTIONVALUE_PL;
            Debug.Log("Sd" + i.ToString() + " : " + Sd.ToString());
            // Scores 1 when every sample sits on the centroid, 0 at a spread equal to the radius,
            // and below 0 beyond it: with ObjectSize 100 and Sd 20, (50 - 20) / 50 = 0.6.
            sList.Add(((objectSize_Half - Sd) / objectSize_Half) * CORRECTIONVALUE_PS);

        }
        // 求めた安定性の評価値の合計値を求める（総和）
        for (int i = 0; i < sList.Count; i++)
        {
            // Since Sd is never negative each value is at most 1, and values below 0 enter the
            // total unchanged, pulling the average down.
            float num = (sList[i]) * CORRECTIONVALUE_PS;
            if (num >= 1)
            {
                num = 1;
            }
            totalS += num;
            Debug.Log(i.ToString() + "番目 s : " + sList[i].ToString());
        }
        // その合計を合算
        float ps = totalS / (float)sList.Count * CORRECTIONVALUE_PS;
        if (ps >= 1)
        {
            ps = 1;
        }
        StaticVariableField_For_GazeTest.Ps = ps;
        Debug.Log("Ps : " + StaticVariableField_For_GazeTest.Ps.ToString());

        doneCount++;
        yield return null;
    }

    /// <summary>
    /// 正確性の評価値を求める
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcPa()
    {
        float objectSize_Half = StaticVariableField_For_GazeTest.ObjectSize / 2;

        /////////////////////////////
        /////// Paを1視線移動ごとに算出 ///////
        /////////////////////////////
        for (int i = 0; i < objectCount; i++)
        {
            // Distance of the centroid from the target centre, scaled against the radius: with
            // ObjectSize 100, an offset of (6, 8) is 10 pixels away and scores (50 - 10) / 50 =
            // 0.8, while (30, 40) scores 0.
            float num = (objectSize_Half - Mathf.Sqrt(Mathf.Pow(gazeCentroidX[i], 2) +
                                                 Mathf.Pow(gazeCentroidY[i], 2))) / objectSize_Half;

            // Centroids outside the radius get 0.01 instead of a negative value, so each
            // per-target accuracy stays within [0, 1].
            if(num < 0)
            {
                num = 0.01f;
            }

            aList.Add(num);
        }
        // 求めた正確性の評価値の合計値を求める（総和）
        for (int i = 0; i < aList.Count; i++)
        {
            float num = aList[i] * CORRECTIONVALUE_PA;
            if (num >= 1)
            {
                num = 1;
            }
            totalA += num;
            Debug.Log(i.ToString() + "番目 a: " + aList[i].ToString());
        }
        // その合計を合算
        float pa = totalA / (float)aList.Count * CORRECTIONVALUE_PA;
        if (pa >= 1)
        {
            pa = 1;
        }
        StaticVariableField_For_GazeTest.Pa = pa;

        Debug.Log("Pa : " + StaticVariableField_For_GazeTest.Pa.ToString());

        doneCount++;

        yield return null;
    }

    /// <summary>
    /// 移動距離の評価値を求める（総注視移動距離に対する最短移動距離の割合）
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcPd()
    {
        // 最短距離を計算
        float distance = Mathf.Sqrt(Mathf.Pow(StaticVariableField_For_GazeTest.ObjectPos[0].x - startMousePos.x, 2)
                + Mathf.Pow(StaticVariableField_For_GazeTest.ObjectPos[0].y - startMousePos.y, 2));

        // The shortest route is start-to-first-target plus TOTALOBJECTNUM - 1 hops of the fixed
        // ObjectDistance: a 200 pixel first hop, 15 targets and spacing 300 give 200 + 14 * 300 =
        // 4400.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM - 1; i++)
        {
            minDistance += StaticVariableField_For_GazeTest.ObjectDistance;
        }
        minDistance += distance;

        // 最短距離を総注視移動距離で割った割合をパフォーマンスにする
        float pd = ((minDistance / totalDistance * CORRECTIONVALUE_PD)) * 1;
        // Pd is the shortest route over the travelled distance, 4400 / 5500 = 0.8; travel shorter
        // than the route exceeds 1 and is capped, and a zero totalDistance gives infinity, which
        // is capped to 1 as well.
        if (pd >= 1)
        {
            pd = 1;
        }
        StaticVariableField_For_GazeTest.Pd = pd;

        Debug.Log("MinDis : " + minDistance.ToString() + ", TotalDis : " + totalDistance.ToString());
        Debug.Log("Pd : " + StaticVariableField_For_GazeTest.Pd.ToString());

        doneCount++;
        yield return null;
    }

    /// <summary>
    /// 時間の評価値を求める（最小クリア時間に対しての時間割合）
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcPt()
    {
        // MAXTIME per target times the target count is the reference time; with 2 per target and
        // 15 targets that is 30, so a 40 second run scores 30 / 40 = 0.75 and faster runs are
        // capped at 1.
        float minClearTime = StaticVariableField_For_GazeTest.MAXTIME * StaticVariableField_For_GazeTest.TOTALOBJECTNUM;
        float pt = (minClearTime / StaticVariableField_For_GazeTest.GameTime * CORRECTIONVALUE_PT) * 1;
        if (pt >= 1)
        {
            pt = 1;
        }

        StaticVariableField_For_GazeTest.Pt = pt;

        Debug.Log("Pt : " + StaticVariableField_For_GazeTest.Pt.ToString());

        doneCount++;

        yield return null;
    }


    // 評価値を計算
    void CalcParam()
    {
        Debug.Log("Pl : " + StaticVariableField_For_GazeTest.Pl.ToString() + ", Ps : " + StaticVariableField_For_GazeTest.Ps.ToString() + ", Pa : " + StaticVariableField_For_GazeTest.Pa.ToString()
            + ", Pd : " + StaticVariableField_For_GazeTest.Pd.ToString() + ", Pt : " + StaticVariableField_For_GazeTest.Pt.ToString());
    }

    // 回帰直線を作成
    void CalcRegressionLine()
    {
        // Least-squares line of y on x per segment: slope = r * sdY / sdX and intercept = mean y -
        // slope * mean x. With means (100, 200), r = 0.5 and equal deviations, the slope is 0.5
        // and the intercept 150. A fallback segment gets slope 1 whatever its samples.
        for (int i = 0; i < lList.Count; i++)
        {
            /// 傾き
            gradient.Add(lList[i] * (standardDeviationY[i] / standardDeviationX[i]));
            /// 切片
            intercept.Add(aveY[i] - (gradient[i] * aveX[i]));

            //　始点と終点を入手
            float startX = allGazeX[i].Min();
            float goalX = allGazeX[i].Max();

            float startY = intercept[i] + (gradient[i] * startX);
            float goalY = intercept[i] + (gradient[i] * goalX);

            Vector3 worldPos;
            Vector3[] pos = new Vector3[2];
            // Pixel end points are projected onto the MainCanvas plane through MainCamera, and z
            // is flattened to 0.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(startX, startY), MainCamera, out worldPos);
            pos[0] = new Vector3(worldPos.x, worldPos.y, 0);
            RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(goalX, goalY), MainCamera, out worldPos);
            pos[1] = new Vector3(worldPos.x, worldPos.y, 0);
            GameObject obj = Instantiate(RegressionLineObject, pos[0], Quaternion.identity);
            obj.transform.parent = MainCanvas.transform;
            obj.transform.localPosition = pos[0];
            LineRenderer lineRender = obj.GetComponent<LineRenderer>();
            lineRender.positionCount = pos.Length;
            lineRender.SetPositions(pos);
            lineRender.startWidth = 0.01f;
            lineRender.endWidth = 0.01f;

        }

        // These read the same statistics lists, so they must run after the score coroutines have
        // filled them.
        CreateGazeLine();
        CreateGazeCentroidObject();
    }


    private void CreateGazeCentroidObject()
    {
        Vector3 pos;
        // Half the canvas size; subtracting it moves the pixel origin from the bottom-left corner
        // to the canvas centre used by localPosition.
        Vector2 winSize = GazeTraceCanvas.GetComponent<RectTransform>().sizeDelta / 2;
        float default_size;

        float width = Screen.width;

        // Marker scale follows screen width: a width of 1840 gives 1840 / 920 * 0.8 = 1.6.
        default_size = width / 920f * 0.8f;

        Debug.Log("DefaultSize : " + default_size.ToString());

        // オブジェクトごとに入手
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            // Absolute centroid in pixels, target position plus offset, shifted into
            // canvas-centred coordinates.
            pos = new Vector3((gazeCentroidX[i] + StaticVariableField_For_GazeTest.ObjectPos[i].x - winSize.x),
                              (gazeCentroidY[i] + StaticVariableField_For_GazeTest.ObjectPos[i].y - winSize.y), 0);

            Debug.Log("CentroidPos : " + pos.ToString());
            GameObject centroidObj = Instantiate(GazeCentroidObject, pos, Quaternion.identity);
            GameObject stabilityObj = Instantiate(StabilityObject, pos, Quaternion.identity);

            float f;
            // The ring shrinks as stability rises: stability 1 gives size 0, 0.6 gives 0.6 times
            // default_size, and negative stability grows it past 1.5 times.
            f = ((1.5f - sList[i] * 1.5f)) * default_size;

            stabilityObj.transform.parent = GazeTraceCanvas.transform;
            stabilityObj.transform.localScale = new Vector3(f, f, f);
            stabilityObj.transform.localPosition = pos;

            centroidObj.transform.parent = GazeTraceCanvas.transform;
            centroidObj.transform.localPosition = pos;
            centroidObj.transform.localScale = new Vector3(default_size, default_size, default_size);

            //// 視線方向
            // 正方向のベクトル
            GameObject gazeCentroidDirectionObj = Instantiate(GazeCentroidDirectionObject, StaticVariableField_For_GazeTest.ObjectPos[i], Quaternion.identity);
            // The arrow runs from the target towards where the gaze settled; both ends start as
            // pixel points at depth 44.9 and are converted to world space below.
            Vector3[] pos_arr = new Vector3[2];
            pos_arr[0] = new Vector3(StaticVariableField_For_GazeTest.ObjectPos[i].x, StaticVariableField_For_GazeTest.ObjectPos[i].y, 44.9f);
            pos_arr[1] = new Vector3((gazeCentroidX[i] + StaticVariableField_For_GazeTest.ObjectPos[i].x),
                              (gazeCentroidY[i] + StaticVariableField_For_GazeTest.ObjectPos[i].y), 44.9f);
            Debug.Log("pos[0] : " + pos_arr[0].ToString());
            Debug.Log("pos[1] : " + pos_arr[1].ToString());

            pos_arr[0] = MainCamera.ScreenToWorldPoint(pos_arr[0]);
            pos_arr[1] = MainCamera.ScreenToWorldPoint(pos_arr[1]);
            Debug.Log("Apos[0] : " + pos_arr[0].ToString());
            Debug.Log("Apos[1] : " + pos_arr[1].ToString());
            // 一次関数
            float gradient = (pos_arr[1].y - pos_arr[0].y)  /  (pos_arr[1].x - pos_arr[0].x);
            // Gradient and intercept of the line through both ends; when they share an x value
            // both divide by zero and the extended end is not finite.
            float intercept = (pos_arr[1].x * pos_arr[0].y - pos_arr[0].x * pos_arr[1].y) / (pos_arr[1].x - pos_arr[0].x);
            // The end moves three more offsets along x and takes its y back from the line, so an x
            // offset of 2 ends at 8, four times the original.
            pos_arr[1].x = pos_arr[1].x + (pos_arr[1].x - pos_arr[0].x) * DIRECTIONRATIO;
            pos_arr[1].y = (gradient * pos_arr[1].x) + intercept;
            Debug.Log("倍率をかけたpos[1] : " + pos_arr[1].ToString());

            LineRenderer lineRender = gazeCentroidDirectionObj.GetComponent<LineRenderer>();
            lineRender.positionCount = pos_arr.Length;
            lineRender.SetPositions(pos_arr);



            //////// 
            //// PDF にオレンジの矢印をつける処理
            GameObject obj_forPDF = Instantiate(gazeCentroidDirectionObj
                , new Vector3(gazeCentroidDirectionObj.transform.position.x + pdfforHeatMapCamera.transform.position.x, gazeCentroidDirectionObj.transform.position.y, gazeCentroidDirectionObj.transform.position.z)
                , gazeCentroidDirectionObj.transform.rotation);
            obj_forPDF.layer = 11; // HeatMapCameraレイヤー
            LineRenderer lineRenderer_forPDF = obj_forPDF.GetComponent<LineRenderer>();
            lineRenderer_forPDF.positionCount = pos_arr.Length;
            // The copy keeps the same shape, moved along x by the second camera's x position.
            pos_arr[0].x += pdfforHeatMapCamera.transform.position.x;
            pos_arr[1].x += pdfforHeatMapCamera.transform.position.x;
            lineRenderer_forPDF.SetPositions(pos_arr);

        }

        // The markers stay in the scene while their canvas is hidden.
        GazeTraceCanvas.enabled = false;

    }

    /// <summary>
    /// 視線座標から線を作る
    /// </summary>
    private void CreateGazeLine()
    {
        // The path joins the start point to the last sample of each segment in turn, one
        // LineRenderer per hop, showing where the pointer was each time the target changed.
        Vector3[] pos = new Vector3[2];
        Vector3 worldPos;
        // 始めの視線座標
        float GazePosX1 = startMousePos.x;
        float GazePosY1 = startMousePos.y;
        // 終わりの座標
        float GazePosX2 = allGazeX[0][allGazeX[0].Count - 1];
        // Taking Count - 1 of an empty segment indexes -1 and throws.
        float GazePosY2 = allGazeY[0][allGazeY[0].Count - 1];
        RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(GazePosX1, GazePosY1), MainCamera, out worldPos);
        pos[0] = new Vector3(worldPos.x, worldPos.y, 0);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(GazePosX2, GazePosY2), MainCamera, out worldPos);
        pos[1] = new Vector3(worldPos.x, worldPos.y, 0);
        GameObject obj = Instantiate(EmptyObject, pos[0], Quaternion.identity);
        obj.transform.parent = MainCanvas.transform;
        obj.transform.localPosition = pos[0];
        LineRenderer lineRender = obj.GetComponent<LineRenderer>();
        lineRender.positionCount = pos.Length;
        lineRender.SetPositions(pos);
        lineRender.startWidth = 0.1f;
        lineRender.endWidth = 0.1f;

        // オブジェクト調整
        GameObject StartPosObj = Instantiate(startPosObject, pos[0], Quaternion.identity);
        // Start and goal markers are turned 90 degrees about x; the goal marker is placed on the
        // last hop's end point.
        StartPosObj.transform.eulerAngles = new Vector3(90, 0, 0);

        // 始点から始まる線を作る & その線の終点からほかの線を作る
        for (int i = 1; i < lList.Count; i++)
        {
            /// まっすぐ点を線でつないでいく
            // 始めの視線座標
            GazePosX1 = allGazeX[i - 1][allGazeX[i - 1].Count - 1];
            // Each later hop starts where the previous one ended, for segments 1 to lList.Count -
            // 1.
            GazePosY1 = allGazeY[i - 1][allGazeY[i - 1].Count - 1];
            // 終わりの座標
            GazePosX2 = allGazeX[i][allGazeX[i].Count - 1];
            GazePosY2 = allGazeY[i][allGazeY[i].Count - 1];
            RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(GazePosX1, GazePosY1), MainCamera, out worldPos);
            pos[0] = new Vector3(worldPos.x, worldPos.y, 0);
            RectTransformUtility.ScreenPointToWorldPointInRectangle(MainCanvas, new Vector2(GazePosX2, GazePosY2), MainCamera, out worldPos);
            pos[1] = new Vector3(worldPos.x, worldPos.y, 0);
            obj = Instantiate(EmptyObject, pos[0], Quaternion.identity);
            obj.transform.parent = MainCanvas.transform;
            obj.transform.localPosition = pos[0];
            lineRender = obj.GetComponent<LineRenderer>();
            lineRender.positionCount = pos.Length;
            lineRender.SetPositions(pos);
            lineRender.startWidth = 0.1f;
            lineRender.endWidth = 0.1f;
        }
        // 終点にオブジェクトを設置
        GameObject GoalPosObj = Instantiate(goalPosObject, pos[1], Quaternion.identity);
        GoalPosObj.transform.eulerAngles = new Vector3(90, 0, 0);
    }

    /// <summary>
    /// csvファイルの出力
    /// </summary>
    void Log()
    {
        // Outside Both mode the server post starts as its own coroutine and runs alongside the
        // file write; Both mode writes only the file.
        if (StaticVariableField_For_GazeTest.PlayMode != "Both")
        {
            StartCoroutine("SendToServer");
        }

        // Files go to log/GazeTest under Application.dataPath, creating each folder level when it
        // is missing.
        string path = Application.dataPath + "/log";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
        path += "/GazeTest";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        Encoding utf8 = Encoding.GetEncoding("UTF-8");
        // The name carries the 24-hour time; the writer appends, so runs in the same second would
        // share one file.
        nowDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        StreamWriter writer = new StreamWriter(path + "/GazeTest_" + nowDate + ".csv", true, utf8);

        writer.WriteLine("Weights");
        for (int i = 0; i < weightsName.Length; i++)
        {
            if (i != weightsName.Length - 1)
            {
                writer.Write(weightsName[i]);
                writer.Write(",");
            }
            else
            {
                writer.WriteLine(weightsName[i]);
            }
        }
        // Weights are written with one decimal, the scores below in the default float format.
        writer.Write(StaticVariableField_For_GazeTest.W_Pl.ToString("N1"));
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.W_Ps.ToString("N1"));
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.W_Pa.ToString("N1"));
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.W_Pt.ToString("N1"));
        writer.Write(",");
        writer.WriteLine(StaticVariableField_For_GazeTest.W_Pd.ToString("N1"));

        writer.WriteLine("Skills");
        for (int i = 0; i < skillsName.Length; i++)
        {
            if (i != skillsName.Length - 1)
            {
                writer.Write(skillsName[i]);
                writer.Write(",");
            }
            else
            {
                writer.WriteLine(skillsName[i]);
            }
        }
        writer.Write(StaticVariableField_For_GazeTest.Pl.ToString());
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.Ps.ToString());
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.Pa.ToString());
        writer.Write(",");
        writer.Write(StaticVariableField_For_GazeTest.Pt.ToString());
        writer.Write(",");
        writer.WriteLine(StaticVariableField_For_GazeTest.Pd.ToString());

        writer.WriteLine("Calculation");
        writer.Write("Linearity");
        writer.Write(",");
        writer.Write("Stability");
        writer.Write(",");
        writer.Write("Accuracy");
        writer.Write(",");
        writer.Write("Time");
        writer.Write(",");
        writer.Write("Distance");
        writer.Write(",");
        writer.Write("TotalScore");
        writer.Write(",");
        writer.Write("minDistance[px]");
        writer.Write(",");
        writer.Write("minClearTime");
        writer.Write(",");
        writer.WriteLine("ObjectSize[px]");

        // The weights (25, 25, 25, 10, 15) add up to 100, so TotalScore ranges from 0 to 100 when
        // each score is in [0, 1].
        writer.Write((StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl).ToString("N2"));
        writer.Write(",");
        writer.Write((StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps).ToString("N2"));
        writer.Write(",");
        writer.Write((StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa).ToString("N2"));
        writer.Write(",");
        writer.Write((StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt).ToString("N2"));
        writer.Write(",");
        writer.Write((StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N2"));
        writer.Write(",");
        writer.Write((StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps
            + StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt
            + StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N2"));
        writer.Write(",");
        // Pd * totalDistance gives back minDistance when Pd was not capped, 0.8 * 5500 = 4400; a
        // capped run writes totalDistance instead.
        writer.Write((StaticVariableField_For_GazeTest.Pd * totalDistance).ToString());
        writer.Write(",");
        // Likewise Pt * GameTime gives the reference clear time unless Pt was capped at 1.
        writer.Write((StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.GameTime).ToString());
        writer.Write(",");
        // The radius used by the stability and accuracy scores.
        writer.WriteLine((StaticVariableField_For_GazeTest.ObjectSize / 2).ToString());

        writer.WriteLine("Data");
        writer.Write(",");
        writer.Write("Linearity");
        writer.Write(",");
        writer.Write("Stability");
        writer.Write(",");
        writer.Write("Accuracy");
        writer.Write(",");
        writer.Write("ObjectPosX[px]");
        writer.Write(",");
        writer.Write("ObjectPosY[px]");
        writer.Write(",");
        writer.Write("GazeCentroidX[px]");
        writer.Write(",");
        writer.WriteLine("GazeCentroidY[px]");
        // One row per target with its signed linearity, stability, accuracy, target position and
        // absolute centroid.
        for (int i = 0; i < lList.Count; i++)
        {
            writer.Write("Object_" + (i + 1).ToString());
            writer.Write(",");

            writer.Write(lList[i].ToString());
            writer.Write(",");
            writer.Write(sList[i].ToString());
            writer.Write(",");
            writer.Write(aList[i].ToString());
            writer.Write(",");
            writer.Write(StaticVariableField_For_GazeTest.ObjectPos[i].x.ToString());
            writer.Write(",");
            writer.Write(StaticVariableField_For_GazeTest.ObjectPos[i].y.ToString());
            writer.Write(",");
            writer.Write((StaticVariableField_For_GazeTest.ObjectPos[i].x + gazeCentroidX[i]).ToString());
            writer.Write(",");
            writer.WriteLine((StaticVariableField_For_GazeTest.ObjectPos[i].y + gazeCentroidY[i]).ToString());
        }

        writer.WriteLine("GazePosition");
        writer.Write("ObjectNum");
        writer.Write(",");
        writer.Write("PosX");
        writer.Write(",");
        writer.WriteLine("PosY");
        // O_ rows list a segment's pointer samples and G_ rows that target's own samples, both
        // numbered from 1; objectGazeX needs at least as many entries as allGazeX.
        for (int i = 0; i < allGazeX.Count; i++)
        {
            for (int j = 0; j < allGazeX[i].Count; j++)
            {
                writer.Write("O_" + (i + 1).ToString());
                writer.Write(",");

                writer.Write(allGazeX[i][j].ToString());
                writer.Write(",");

                writer.WriteLine(allGazeY[i][j].ToString());
            }

            for (int j = 0; j < objectGazeX[i].Count; j++)
            {
                writer.Write("G_" + (i + 1).ToString());
                writer.Write(",");

                writer.Write(objectGazeX[i][j].ToString());
                writer.Write(",");
                writer.WriteLine(objectGazeY[i][j].ToString());
            }

        }

        writer.Flush();
        writer.Close();

    }

    /// <summary>
    /// 計算を開始
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcStart()
    {
        // Order matters: the centroid feeds the gaze deviation and accuracy, the gaze deviation
        // feeds stability, the segment statistics feed linearity and the total distance feeds Pd.
        // Yielding each IEnumerator runs it as a nested coroutine and waits for it, one frame each
        // here.
        yield return CalcGazeCentroid();         // 注視重心を求める
        yield return CalcTotalDistance();          // 視線移動距離を計算
        yield return CalcStandardDeviation();    // 標準偏差を求める
        yield return CalcGazeStandardDeviation(); // 凝視標準偏差

        yield return CalcPl();            // 線形性の評価値を計算
        yield return CalcPs();            // 安定性の評価値を計算
        yield return CalcPa();            // 正確性の評価値を計算
        yield return CalcPd();            // 移動距離の評価値を計算
        yield return CalcPt();            // 時間の評価値を計算

        // Drawn before the fade-out, so lines and markers are in place when the screen clears.
        CalcRegressionLine();       // 回帰直線作成の関数

        Log();       // csvファイルを記録する

        StaticVariableField_For_GazeTest.GameEnd = true;

        yield return StartFadeOut();

        paramImage.SetActive(true);
        chartImage.SetActive(true);
        shortCut_txt.SetActive(true);

        BackgroundImageObject.SetActive(true);

        // Moving the fade image last keeps it above the panels just enabled.
        fadeImage_image.transform.SetAsLastSibling();

        BGMObject.GetComponent<BGMController>().BGMChange();

        ModeNameText.text = "- 注視 -";

        // Graphs are built only after the fade-in; the radar chart gets each score times 10 in the
        // order Ps, Pa, Pd, Pt, Pl, so a Pl of 0.8 plots as 8.
        yield return StartFadeIn();

        // レーダーチャートをここで作る
        createGraph.MakeParamGraph(new float[] {StaticVariableField_For_GazeTest.Ps * 10f,
                                                StaticVariableField_For_GazeTest.Pa * 10f,
                                                StaticVariableField_For_GazeTest.Pd * 10f,
                                                StaticVariableField_For_GazeTest.Pt * 10f,
                                                StaticVariableField_For_GazeTest.Pl * 10f});

        // The line graph gets the per-target lists in linearity, stability, accuracy order.
        createGraph.MakeGraphLine(lList, sList, aList);

        CreateObject.GetComponent<CreateTarget>().CreatedResultTargetObject();

        // The PDF receives the same per-target lists as the line graph.
        pdfCreate.GeneratePDF(lList, sList, aList);

        
    }

    /// <summary>
    /// Posts one form to SERVER_URL with the scores, their weighted total, screen size, target
    /// count, a timestamp and the account and computer names, then logs any error.
    /// </summary>
    IEnumerator SendToServer()
    {
        string url = SERVER_URL;
        Dictionary<string, string> dic = new Dictionary<string, string>();

        WWWForm wwwForm = new WWWForm();

        // Month-first timestamp with a 24-hour clock; scores go out with three decimals.
        string date = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
        string version = VERSION;
        string screenWidth = Screen.width.ToString();
        string screenHeight = Screen.height.ToString();
        string UserName = System.Environment.UserName;
        string machineName = System.Environment.MachineName;
        string pl = StaticVariableField_For_GazeTest.Pl.ToString("N3");
        string ps = StaticVariableField_For_GazeTest.Ps.ToString("N3");
        string pa = StaticVariableField_For_GazeTest.Pa.ToString("N3");
        string pt = StaticVariableField_For_GazeTest.Pt.ToString("N3");
        string pd = StaticVariableField_For_GazeTest.Pd.ToString("N3");
        string totalScore = (StaticVariableField_For_GazeTest.Pl * StaticVariableField_For_GazeTest.W_Pl + StaticVariableField_For_GazeTest.Ps * StaticVariableField_For_GazeTest.W_Ps
            + StaticVariableField_For_GazeTest.Pa * StaticVariableField_For_GazeTest.W_Pa + StaticVariableField_For_GazeTest.Pt * StaticVariableField_For_GazeTest.W_Pt
            + StaticVariableField_For_GazeTest.Pd * StaticVariableField_For_GazeTest.W_Pd).ToString("N3");
        string objectNum = StaticVariableField_For_GazeTest.TOTALOBJECTNUM.ToString();

        dic.Add("Date", date);
        dic.Add("Version", version);
        dic.Add("ScreenWidth", screenWidth);
        dic.Add("ScreenHeight", screenHeight);
        dic.Add("UserName", UserName);
        dic.Add("ComputerName", machineName);
        dic.Add("Linearity", pl);
        dic.Add("Stability", ps);
        dic.Add("Accuracy", pa);
        dic.Add("Time", pt);
        dic.Add("Distance", pd);
        dic.Add("TotalScore", totalScore);
        dic.Add("ObjectNum", objectNum);


        foreach (KeyValuePair<string, string> pair in dic)
        {
            wwwForm.AddField(pair.Key, pair.Value);
            Debug.Log("key : " + pair.Key + "value : " + pair.Value);
        }

        UnityWebRequest www = UnityWebRequest.Post(url, wwwForm);
        // Send is awaited as a coroutine; a failed post is only logged and the request is still
        // disposed.
        yield return www.Send();
        if (www.error != null)
        {
            Debug.Log("error : " + www.error);
        }

        Debug.Log("Sended.");
        www.Dispose();

        
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    /// <returns></returns>
    IEnumerator StartFadeOut()
    {

        // Shows the finish text and sound, waits one second, then raises the overlay's alpha with
        // elapsed time so it reaches full cover in about one second, waiting one frame's length
        // between steps.
        float time = 0;
        float alfa = 0;

        finishText_tmtxt.text = "終了！";

        finishSE_aSource.Play();

        yield return new WaitForSeconds(1f);

        while (true)
        {
            fadeImage_image.color = new Color(0, 0, 0, alfa);

            time += Time.deltaTime;
            alfa = time;

            yield return new WaitForSeconds(Time.deltaTime);

            if (time >= 1)
                break;
        }
        
        // FadeEnabled marks the screen as covered; StartFadeIn clears it.
        StaticVariableField_For_GazeTest.FadeEnabled = true;
        finishText_tmtxt.text = string.Empty;

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    /// <returns></returns>
    IEnumerator StartFadeIn()
    {
        // Mirror of the fade-out: alpha falls as 1 minus elapsed time over about one second,
        // followed by a one-second pause.
        float time = 0;
        float alfa = 1;

        while (true)
        {
            fadeImage_image.color = new Color(0, 0, 0, alfa);

            time += Time.deltaTime;
            alfa = 1 - time;

            yield return new WaitForSeconds(Time.deltaTime);

            if (time >= 1)
                break;
        }

        StaticVariableField_For_GazeTest.FadeEnabled = false;

        yield return new WaitForSeconds(1f);
    }


    /// <summary>
    /// Appends the caller's list objects themselves, so calls must follow target order: the i-th
    /// call is paired with ObjectPos[i] and the i-th segment.
    /// </summary>
    public void GetObjectGazeData(List<float> eyeX, List<float> eyeY)
    {
        objectGazeX.Add(eyeX);
        objectGazeY.Add(eyeY);
    }

    /// <summary>
    /// One call per finished following target, with four lists of equal length; Update compares the
    /// count of objectGazeX_list with TOTALOBJECTNUM_FOLLOWING, and rot is kept in arrival order
    /// for numbering the track images.
    /// </summary>
    public void GetData(List<float> posX, List<float> posY, List<float> gazeX, List<float> gazeY, int rot)
    {
        objectPosX_list.Add(posX);
        objectPosY_list.Add(posY);
        objectGazeX_list.Add(gazeX);
        objectGazeY_list.Add(gazeY);
        Debug.Log(rot);
        createRot_arr.Add(rot);
    }


    /// <summary>
    /// Writes a CSV under log/GazeFollowing: weights, mean scores, weighted parts and total with
    /// one decimal, a row per target, then a block per target with every sample rounded to whole
    /// pixels.
    /// </summary>
    void Log_Following()
    {
        string path = Application.dataPath + "/log";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
        path += "/GazeFollowing";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        Encoding utf8 = Encoding.GetEncoding("UTF-8");
        string nowDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        StreamWriter writer = new StreamWriter(path + "/GazeFollowing_" + nowDate + ".csv", true, utf8);


        writer.WriteLine("Weights");

        writer.Write("Linarity");
        writer.Write(",");
        writer.WriteLine("Accuracy");

        writer.Write(StaticVariableField_For_GazeTest.WGF_Pl.ToString("N1"));
        writer.Write(",");
        writer.WriteLine(StaticVariableField_For_GazeTest.WGF_Pa.ToString("N1"));

        writer.WriteLine(string.Empty);

        writer.WriteLine("Skills");

        writer.Write("Linarity");
        writer.Write(",");
        writer.WriteLine("Accuracy");

        writer.Write(pl_GazeFollow_flo.ToString("N1"));
        writer.Write(",");
        writer.WriteLine(pa_GazeFollow_flo.ToString("N1"));

        writer.WriteLine(string.Empty);

        writer.WriteLine("Calclation");
        writer.Write("Linarity");
        writer.Write(",");
        writer.Write("Accuracy");
        writer.Write(",");
        writer.WriteLine("TotalScore");

        writer.Write((pl_GazeFollow_flo * StaticVariableField_For_GazeTest.WGF_Pl).ToString("N1"));
        writer.Write(",");
        writer.Write((pa_GazeFollow_flo * StaticVariableField_For_GazeTest.WGF_Pa).ToString("N1"));
        writer.Write(",");
        // Weighted sum of the two means; scores 0.8 and 0.5 with weights 60 and 40 give 48 + 20 =
        // 68.
        float value = pl_GazeFollow_flo * StaticVariableField_For_GazeTest.WGF_Pl + pa_GazeFollow_flo * StaticVariableField_For_GazeTest.WGF_Pa;
        writer.WriteLine(value.ToString("N1"));

        writer.WriteLine(string.Empty);

        writer.WriteLine("Data");
        writer.Write("ObjectNumber");
        writer.Write(",");
        writer.Write("Linarity");
        writer.Write(",");
        writer.WriteLine("Accuracy");

        for (int i = 0; i < objectGazeX_list.Count; i++)
        {
            writer.Write((i + 1).ToString());
            writer.Write(",");
            writer.Write(lList_GazeFollow[i].ToString("N1"));
            writer.Write(",");
            writer.WriteLine(aList_GazeFollow[i].ToString("N1"));
        }

        writer.WriteLine(string.Empty);

        for (int i = 0; i < objectGazeX_list.Count; i++)
        {
            writer.Write("O_" + (i + 1).ToString());
            writer.Write(",");
            writer.Write("GazePoint_X");
            writer.Write(",");
            writer.Write("GazePoint_Y");
            writer.Write(",");
            writer.Write("ObjectPoint_X");
            writer.Write(",");
            writer.WriteLine("ObjectPoint_Y");

            for (int j = 0; j < objectGazeX_list[i].Count; j++)
            {
                writer.Write(string.Empty);
                writer.Write(",");
                writer.Write(objectGazeX_list[i][j].ToString("N0"));
                writer.Write(",");
                writer.Write(objectGazeY_list[i][j].ToString("N0"));
                writer.Write(",");
                writer.Write(objectPosX_list[i][j].ToString("N0"));
                writer.Write(",");
                writer.WriteLine(objectPosY_list[i][j].ToString("N0"));
            }
            writer.WriteLine(string.Empty);
        }

        writer.Flush();
        writer.Close();
    }

    /// <summary>
    /// 計算開始
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcStart_Following()
    {
        // 計算
        yield return CalcLineariy();
        // Both scores come before the track images, and the CSV below needs both score lists.
        yield return CalcAccuracy();

        //計算終わり

        // 軌跡オブジェクトを生成
        yield return CreateGazeFollowObjectLocus();



        fadeImage_image.transform.SetAsLastSibling();

        // フェードアウトが終わるまで待つ
        yield return StartFadeOut();

        // Results are revealed behind the black overlay, and the CSV is written before the
        // fade-in.
        radarChartCanvas_Following.enabled = true;
        createGraph.MakeGraphLine_GazeFollow(lList_GazeFollow, aList_GazeFollow);

        createTarget.CreatedResultTargetObject_GazeFollowing();


        StaticVariableField_For_GazeTest.GameEnd = true;

        BGMObject.GetComponent<BGMController>().BGMChange();

        mainCanvas.enabled = false;

        Log_Following();

        yield return StartFadeIn();

        assignParamState_GazeFollow.AssignParam(pl_GazeFollow_flo, pa_GazeFollow_flo);
        // Following scores reach the chart unscaled, from 0 to 1, unlike the gaze radar chart's
        // times-10 values.
        createGraph.MakeParamGraph_Following(new float[] { pl_GazeFollow_flo, pa_GazeFollow_flo });

        pdfCreate.GeneratePDF_forFollowing(lList_GazeFollow, aList_GazeFollow);
    }



    /// <summary>
    /// 線 (線形性) 評価値計算
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcLineariy()
    {
        // Same statistics as CalcStandardDeviation, applied to each following target's gaze track
        // and kept in local lists that shadow the fields of the same name, so the gaze-test lists
        // stay untouched.
        float totalGazeX = 0;
        float totalGazeY = 0;
        float subX = 0;
        float subY = 0;

        List<float> aveX = new List<float>();
        List<float> aveY = new List<float>();
        List<float> standardDeviationX = new List<float>();
        List<float> standardDeviationY = new List<float>();
        List<float> afterCovariance = new List<float>();
        List<float> linearity = new List<float>();

        float beforeCovariance = 0;
        float linearity_flo = 0;

        for (int i = 0; i < objectGazeX_list.Count; i++)
        {
            totalGazeX = 0;
            totalGazeY = 0;
            subX = 0;
            subY = 0;
            beforeCovariance = 0;

            for (int j = 0; j < objectGazeX_list[i].Count; j++)
            {
                totalGazeX += objectGazeX_list[i][j];
                totalGazeY += objectGazeY_list[i][j];
            }
            aveX.Add(totalGazeX / objectGazeX_list[i].Count * CORRECTIONVALUE_PL);
            aveY.Add(totalGazeY / objectGazeY_list[i].Count * CORRECTIONVALUE_PL);

            for (int j = 0; j < objectGazeX_list[i].Count; j++)
            {
                subX += Mathf.Pow((objectGazeX_list[i][j] - aveX[i]), 2);
                subY += Mathf.Pow((objectGazeY_list[i][j] - aveY[i]), 2);
                beforeCovariance += (objectGazeX_list[i][j] - aveX[i]) * (objectGazeY_list[i][j] - aveY[i]) * CORRECTIONVALUE_PL;
            }

            // A zero covariance sum falls back to correlation 1, as in the gaze test.
            if(beforeCovariance != 0)
            {
                standardDeviationX.Add(Mathf.Sqrt((1 / (float)objectGazeX_list[i].Count) * subX));
                standardDeviationY.Add(Mathf.Sqrt((1 / (float)objectGazeY_list[i].Count) * subY));
                afterCovariance.Add((1 / (float)objectGazeX_list[i].Count) * beforeCovariance);
            } else
            {
                standardDeviationX.Add(1);
                standardDeviationY.Add(1);
                afterCovariance.Add(standardDeviationX[i] * standardDeviationY[i] * CORRECTIONVALUE_PL);
            }   

        }

        for (int i = 0; i < objectGazeX_list.Count; i++)
        {
            // 線形性
            linearity.Add(afterCovariance[i] / (standardDeviationX[i] * standardDeviationY[i]) * CORRECTIONVALUE_PL);

            Debug.Log("Linearity : " + linearity[i]);

            // Magnitudes are averaged: correlations 0.9 and -0.5 give a score of 0.7.
            linearity_flo += Mathf.Abs(linearity[i]);
        }

        // With no targets this is 0/0, giving NaN.
        pl_GazeFollow_flo = linearity_flo / (float)linearity.Count;

        StaticVariableField_For_GazeTest.GF_Pl = pl_GazeFollow_flo;
        // The field now refers to this method's list.
        lList_GazeFollow = linearity;

        yield return null;
    }

    /// <summary>
    /// 正確性の評価値を求める
    /// </summary>
    /// <returns></returns>
    IEnumerator CalcAccuracy()
    {
        List<float> accuracy = new List<float>();
        List<float> distance = new List<float>();
        List<float> maxDistance = new List<float>();

        float accuracy_flo = 0;
        float d = 0;

        // Sums the gaze-to-target distance over every sample of a track, pairing gaze sample j
        // with target position j.
        for (int i = 0; i < objectPosX_list.Count; i++)
        {
            float totaldistance = 0;
            float defdistance1 = 0;
            for (int j = 0; j < objectPosX_list[i].Count; j++)
            {
                defdistance1 = Mathf.Sqrt(Mathf.Pow(objectGazeX_list[i][j] - objectPosX_list[i][j], 2) + Mathf.Pow(objectGazeY_list[i][j] - objectPosY_list[i][j], 2));
                if (defdistance1 <= 0)
                {
                    defdistance1 = 0;
                }
                totaldistance += defdistance1;
            }
            distance.Add(totaldistance);
            // The limit is MaxDistanceFollowing_flo at every sample, so 1 - sum / max is 1 minus
            // the mean distance over that limit: a mean of 50 against 200 scores 0.75, and
            // anything past the limit is held at 0.
            maxDistance.Add(objectPosX_list[i].Count * StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo);
            Debug.Log("Distance : " + distance[i].ToString());
            Debug.Log("maxDistance : " + maxDistance[i].ToString());
            Debug.Log("maxDistance_flo : " + StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo.ToString());
        }

        for (int i = 0; i < objectGazeX_list.Count; i++)
        {
            // 正確性
            d = 1 - (distance[i] / maxDistance[i]);
            // An empty track gives 0/0; NaN fails this test and is stored as it is.
            if (d <= 0)
            {
                d = 0;
            }
            accuracy.Add(d);
            Debug.Log("Accuracy : " + accuracy[i]);
            accuracy_flo += Mathf.Abs(accuracy[i]);
        }

        pa_GazeFollow_flo = accuracy_flo / (float)accuracy.Count;

        StaticVariableField_For_GazeTest.GF_Pa = pa_GazeFollow_flo;
        aList_GazeFollow = accuracy;

        yield return null;
    }

    IEnumerator CreateGazeFollowObjectLocus()
    {
        // Lays one track image and one number label per following target around a circle.
        float rot_flo = 90;
        float rotX_flo = 0;
        float rotY_flo = 0;
        // Equal slots: 8 targets give 45 degrees each.
        float onePiece = 360f / StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING;

        for (int i = 0; i < objectPosX_list.Count; i++)
        {
            GameObject gazeFollowLocusImage = Instantiate(gazeFollowLocusImage_obj, new Vector3(0, 0, 0), Quaternion.identity);
            gazeFollowLocusImage.transform.parent = numOfGazeFollowLocusImage_parentObj.transform;
            gazeFollowLocusImage.transform.localScale = new Vector3(1, 1, 1);
            gazeFollowLocusImage.transform.localPosition = new Vector3(0, 0, 0);


            GameObject numOfGazeFollowLocusImage = Instantiate(numOfGazeFollowLocusImage_obj, new Vector3(0, 0, 0), Quaternion.identity);
            numOfGazeFollowLocusImage.transform.parent = numOfGazeFollowLocusImage_parentObj.transform;

            // Slot angle truncated to whole degrees, so 7 targets give 0, 51, 102 and so on; a rot
            // from GetData only matches when it equals this truncated value.
            int rot = (int)(onePiece * i);
            Debug.Log("rot : " + rot.ToString());

            // Adding 90° places slot 0 at the top, and the label sits on a circle of radius 85.8.
            rot_flo = 90 + rot;
            rotX_flo = Mathf.Cos(rot_flo * Mathf.Deg2Rad);
            rotY_flo = Mathf.Sin(rot_flo * Mathf.Deg2Rad);

            gazeFollowLocusImage.transform.localEulerAngles = new Vector3(0, 0, rot);
            // For 8 targets, slot 2 has rot 90 and angle 180, so its label sits at (-85.8, 0).
            numOfGazeFollowLocusImage.transform.localPosition = new Vector3(85.8f * rotX_flo, 85.8f * rotY_flo, 0);
            numOfGazeFollowLocusImage.transform.localScale = new Vector3(1, 1, 1);

            // The label shows the 1-based arrival order of the target whose rot matches this slot;
            // with several matches the last wins, and with none the prefab's text stays.
            for (int j = 0; j < createRot_arr.Count; j++)
            {
                Debug.Log("createRot : " + createRot_arr[j].ToString());
                if (rot == createRot_arr[j])
                {
                    numOfGazeFollowLocusImage.GetComponent<TMP_Text>().text = (j + 1).ToString();
                    Debug.Log("j : " + j.ToString());
                }

            }
        }
        yield return null;
    }







    /// <summary>
    /// Same score order as CalcStart, with no regression line and no server post; the drawing
    /// happens later in CalcStart_Both_forFollowing.
    /// </summary>
    IEnumerator CalcStart_Both_forGaze()
    {
        yield return CalcGazeCentroid();         // 注視重心を求める
        yield return CalcTotalDistance();          // 視線移動距離を計算
        yield return CalcStandardDeviation();    // 標準偏差を求める
        yield return CalcGazeStandardDeviation(); // 凝視標準偏差

        yield return CalcPl();            // 線形性の評価値を計算
        yield return CalcPs();            // 安定性の評価値を計算
        yield return CalcPa();            // 正確性の評価値を計算
        yield return CalcPd();            // 移動距離の評価値を計算
        yield return CalcPt();            // 時間の評価値を計算

        Log();       // csvファイルを記録する

        yield return StartFadeOut();

        fadeImage_image.transform.SetAsLastSibling();

        // 視線の終了を表すUI
        cautionCanvas.SetActive(true);

        // Clearing the shared GameStart flag stops Update from sampling or advancing the clock.
        StaticVariableField_For_GazeTest.GameStart = false;

        // パラメーター計算終了の判定
        StaticVariableField_For_GazeTest.GameEnd = true;


        string pl = StaticVariableField_For_GazeTest.Pl.ToString("N3");
        string ps = StaticVariableField_For_GazeTest.Ps.ToString("N3");
        string pa = StaticVariableField_For_GazeTest.Pa.ToString("N3");
        string pt = StaticVariableField_For_GazeTest.Pt.ToString("N3");
        string pd = StaticVariableField_For_GazeTest.Pd.ToString("N3");

        Debug.Log("Pl : " + pl);
        Debug.Log("Ps : " + ps);
        Debug.Log("Pa : " + pa);
        Debug.Log("Pt : " + pt);
        Debug.Log("Pd : " + pd);

        // First pass: keep this round's scores in the _6Panels fields and reset for a 15-target
        // round. Second pass: load WordPadScene.
        if(finish6Panels_bool)
        {
            SceneManager.LoadScene("WordPadScene");
        } else
        {
            StaticVariableField_For_GazeTest.Pl_6Panels = StaticVariableField_For_GazeTest.Pl;
            StaticVariableField_For_GazeTest.Ps_6Panels = StaticVariableField_For_GazeTest.Ps;
            StaticVariableField_For_GazeTest.Pa_6Panels = StaticVariableField_For_GazeTest.Pa;
            StaticVariableField_For_GazeTest.Pt_6Panels = StaticVariableField_For_GazeTest.Pt;
            StaticVariableField_For_GazeTest.Pd_6Panels = StaticVariableField_For_GazeTest.Pd;

            // Calling Start again clears every list, sum and flag, including calculated,
            // pushStartPos, the following-test lists and createRot_arr.
            Start();

            // paneposを空にする
            StaticVariableField_For_GazeTest.PanelPos_str = string.Empty;

            StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 15;

            staticVariableField_For_GazeTest.ResetData();

            createTarget.CreatedStartTargetObject();

            gameStartScript.ResetValue();

            // Find looks the object up by its clone name and returns null when none is active,
            // which would throw here.
            GameObject.Find("GazeMouse(Clone)").GetComponent<Exe_Awake>().CheckGazeRunning();

            yield return StartFadeIn();

            // Set last, after the fade-in, so the next completion takes the scene-change branch.
            finish6Panels_bool = true;
        }



    }


    /// <summary>
    /// Scores the following test, then shows both tests' results; it draws the gaze-test regression
    /// lines, path and markers, so the gaze lists must already hold a finished round.
    /// </summary>
    IEnumerator CalcStart_Both_forFollowing()
    {
       // 計算
        yield return CalcLineariy();
        yield return CalcAccuracy();

        //計算終わり


        // 軌跡オブジェクトを生成
        yield return CreateGazeFollowObjectLocus();


        fadeImage_image.transform.SetAsLastSibling();

        // フェードアウトが終わるまで待つ
        yield return StartFadeOut();


        paramImage.SetActive(true);
        chartImage.SetActive(true);
        shortCut_txt.SetActive(true);

        BackgroundImageObject.SetActive(true);

        // Reads lList, allGazeX and gazeCentroidX from the gaze test; empty gaze lists make the
        // path drawing throw.
        CalcRegressionLine();

        assignParamState_GazeFollow.AssignParam(pl_GazeFollow_flo, pa_GazeFollow_flo);



        createGraph.MakeGraphLine_GazeFollow(lList_GazeFollow, aList_GazeFollow);

        createTarget.CreatedResultTargetObject_GazeFollowing();

        StaticVariableField_For_GazeTest.GameEnd = true;

        StaticVariableField_For_GazeTest.GameEnd_Both = true;

        BGMObject.GetComponent<BGMController>().BGMChange();

        ModeNameText.text = "- 注視 -";

        Log_Following();

        throughTestCanvas.enabled = true;

        yield return StartFadeIn();


        // レーダーチャートをここで作る
        createGraph.MakeParamGraph(new float[] {StaticVariableField_For_GazeTest.Ps * 10f,
                                                StaticVariableField_For_GazeTest.Pa * 10f,
                                                StaticVariableField_For_GazeTest.Pd * 10f,
                                                StaticVariableField_For_GazeTest.Pt * 10f,
                                                StaticVariableField_For_GazeTest.Pl * 10f});

        createGraph.MakeGraphLine(lList, sList, aList);


        createGraph.MakeParamGraph_Following(new float[] { pl_GazeFollow_flo, pa_GazeFollow_flo });


        CreateObject.GetComponent<CreateTarget>().CreatedResultTargetObject();
    }


}
