/*
 * Collects per-trial lists of target positions and gaze points, and once five trials have arrived
 * writes them to a CSV file and logs two scores per trial. One score is linearity, the correlation
 * between gaze x and gaze y; the other is accuracy, taken from the summed gaze-to-target distance.
 * GetData appends to four parallel lists of lists that share one index per trial. Update watches
 * the gaze list and starts the calculation coroutine and the file log exactly once, and the
 * coroutine runs the linearity pass before the accuracy pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;
using System.Linq;


public class CalcTest : MonoBehaviour
{
    /// <summary>
    /// Outer index is the trial, inner index the sample; the four lists stay aligned because
    /// GetData adds to all of them together, and the loops below expect each trial's four inner
    /// lists to have the same length.
    /// </summary>
    private List<List<float>> objectPosX_list;
    private List<List<float>> objectPosY_list;
    private List<List<float>> objectGazeX_list;
    private List<List<float>> objectGazeY_list;

    /// <summary>
    /// Latches after the first run so Update never starts the calculation or writes the file a
    /// second time.
    /// </summary>
    private bool calc_bool;

    //-----		初期化		-----
    // Start is called before the first frame update
    void Start()
    {
        objectPosX_list = new List<List<float>>();
        objectPosY_list = new List<List<float>>();
        objectGazeX_list = new List<List<float>>();
        objectGazeY_list = new List<List<float>>();

        calc_bool = false;
    }


    //-----		更新		-----
    // Update is called once per frame
    void Update()
    {
        // The check is for equality, so the run fires on a frame when the count is exactly five;
        // if the count moves past five between frames it does not fire.
        if(!calc_bool && (objectGazeX_list.Count == 5))
        {
            StartCoroutine("CalcStart");
            Log();
            calc_bool = true;
        }
    }


    //-----		データ取得		-----
    public void GetData(List<float> posX, List<float> posY, List<float> gazeX, List<float> gazeY)
    {
        objectPosX_list.Add(posX);
        objectPosY_list.Add(posY);
        objectGazeX_list.Add(gazeX);
        objectGazeY_list.Add(gazeY);
    }


    //-----		データログ取得		-----
    private void Log()
    {
        Encoding enc = Encoding.GetEncoding("UTF-8");
        string now = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");

        // The timestamp in the name, on a 24-hour clock, gives a new file per run.
        StreamWriter sw = new StreamWriter(Application.dataPath +"/TestData_" + now + ".csv", true, enc);

        // Each trial becomes one block of rows "gazeX,gazeY,posX,posY", one row per sample,
        // followed by two blank lines.
        for (int i = 0; i < objectGazeX_list.Count;i++)
        {
            for (int j = 0; j < objectGazeX_list[i].Count; j++)
            {
                sw.Write(objectGazeX_list[i][j]);
                sw.Write(",");
                sw.Write(objectGazeY_list[i][j]);
                sw.Write(",");
                sw.Write(objectPosX_list[i][j]);
                sw.Write(",");
                sw.WriteLine(objectPosY_list[i][j]);
            }
            sw.WriteLine(string.Empty);
            sw.WriteLine(string.Empty);
        }
        sw.Close();
    }


    //-----		データ計算		-----
    private IEnumerator CalcStart()
    {
        // Linearity is computed and logged in full before accuracy starts; each pass ends with a
        // one-frame yield.
        yield return CalcLineariy();
        yield return CalcAccuracy();
    }

    //-----		線型性計算		-----
    private IEnumerator CalcLineariy()
    {
        // These running sums are reset at the top of each trial in the loop below.
        float totalGazeX = 0, totalGazeY = 0;
        float subX = 0, subY = 0;

        List<float> aveX = new List<float>();
        List<float> aveY = new List<float>();
        List<float> standardDeviationX = new List<float>();
        List<float> standardDeviationY = new List<float>();
        List<float> afterCovariance = new List<float>();

        // 線型性
        List<float> linearity = new List<float>();


        float beforeCovariance = 0;


        // Per trial this is the population correlation of gaze x against gaze y: covariance over
        // the product of the standard deviations, all with 1/n. Example: gaze points (0,0), (1,1),
        // (2,2) give averages 1 and 1, squared-deviation sums 2 and 2 and a covariance sum of 2,
        // so both deviations are sqrt(2/3), the covariance is 2/3 and linearity is 1.
        for (int k = 0; k < objectGazeX_list.Count; k++)
        {
            totalGazeX = 0;
            totalGazeY = 0;
            subX = 0;
            subY = 0;
            beforeCovariance = 0;


            // ① 平均値計算
            for (int l = 0; l < objectGazeX_list[k].Count; l++)
            {
                totalGazeX += objectGazeX_list[k][l];
                totalGazeY += objectGazeY_list[k][l];
            }

            // A trial with no samples divides 0 by 0 here, which gives NaN in float arithmetic.
            aveX.Add((totalGazeX / objectGazeX_list[k].Count) * 1.0f);
            aveY.Add((totalGazeY / objectGazeY_list[k].Count) * 1.0f);


            // aveX[k] and aveY[k] are the averages just appended for this trial, since exactly one
            // entry per trial is added above.
            for (int l = 0; l < objectGazeX_list[k].Count; l++)
            {
                // ② 偏差平方を計算
                subX += Mathf.Pow((objectGazeX_list[k][l] - aveX[k]), 2);
                subY += Mathf.Pow((objectGazeY_list[k][l] - aveY[k]), 2);

                // 共分散
                beforeCovariance += (objectGazeX_list[k][l] - aveX[k]) * (objectGazeY_list[k][l] - aveY[k]) * 1.0f;
            }


            // 共分散が0でない場合
            if (beforeCovariance != 0)
            {
                // ③ 標準偏差計算
                standardDeviationX.Add(Mathf.Sqrt((1 / (float)objectGazeX_list[k].Count) * subX));
                standardDeviationY.Add(Mathf.Sqrt((1 / (float)objectGazeY_list[k].Count) * subY));

                // ④ 共分散計算
                afterCovariance.Add((1 / (float)objectGazeX_list[k].Count) * beforeCovariance);
            }
            // 共分散が0の場合
            else
            {
                // With a covariance sum of exactly zero both deviations are taken as 1 and the
                // covariance as their product, so this trial's linearity is reported as exactly 1.
                standardDeviationX.Add(1);
                standardDeviationY.Add(1);

                afterCovariance.Add((standardDeviationX[k] * standardDeviationY[k]) * 1.0f);
            }
        }

        // Each helper list holds one entry per trial in order, so k picks the same trial in all of
        // them.
        for (int k = 0; k < objectGazeX_list.Count; k++)
        {
            // 線型性
            linearity.Add((afterCovariance[k] / (standardDeviationX[k] * standardDeviationY[k])) * 1.0f);
            Debug.Log("Linearity : " + linearity[k]);
        }

        yield return null;
    }


    //-----		精度計算		-----
    private IEnumerator CalcAccuracy()
    {
        List<float> accuracy = new List<float>();
        List<float> distance = new List<float>();
        List<float> maxDistance = new List<float>();

        // Accuracy per trial is 1 minus the summed distance divided by the sample count times
        // MaxDistanceFollowing_flo. Example: 4 samples with a maximum of 50 give 200, and a summed
        // distance of 50 gives 0.75; a sum above the maximum makes it negative, and an empty trial
        // gives 0/0.
        for(int i = 0; i < objectPosX_list.Count; i++)
        {
            float totalDistance = 0;
            float calcDistance = 0;

            // オブジェクトとの距離
            for (int j = 0; j < objectPosX_list[i].Count; j++)
            {
                // オブジェクトとの距離を計算
                calcDistance = Mathf.Sqrt(Mathf.Pow(objectGazeX_list[i][j] - objectPosX_list[i][j], 2) + Mathf.Pow(objectGazeY_list[i][j] - objectPosY_list[i][j], 2));

                // 追従した時の個々の距離 ≒ 0
                if(calcDistance <= 0)
                {
                    calcDistance = 0;
                }

                totalDistance += calcDistance;
            }

            distance.Add(totalDistance);
            // The static maximum is read at calculation time, so it uses whatever value the field
            // holds then.
            maxDistance.Add(objectPosX_list[i].Count * StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo);

            Debug.Log("Distance : " + distance[i].ToString());
            Debug.Log("maxDistance : " + maxDistance[i].ToString());
            Debug.Log("maxDistance_flo : " + StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo.ToString());
        }

        for(int i = 0; i < objectGazeX_list.Count; i++)
        {
            // 精度
            accuracy.Add(1.0f - (distance[i] / maxDistance[i]));
            Debug.Log("Accuracy : " + accuracy[i]);
        }

        yield return null;
    }
}
