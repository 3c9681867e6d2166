/*
 * Builds a bar chart of how many players reached each integer score from 40 to 100. CreateGraph
 * parses the score strings and counts each of the 61 score values. It tracks the five largest
 * counts to choose bar colours, picks a y-axis step so the tallest bar fits, and writes the axis
 * labels into numOfPeopleText. Then it spawns one scaled, coloured bar per score. Awake must run
 * first because it creates the lists, colour table and start position; the lists and label text
 * are appended to, never cleared, so a second call adds to the first call's data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreateScoreGraph : MonoBehaviour
{
    [SerializeField] GameObject parent_scoreBarImageObject;
    [SerializeField] GameObject scoreBarImageObject;
    [SerializeField] TextMeshProUGUI numOfPeopleText;
    /// <summary>
    /// Both bounds are inclusive, giving 61 buckets; scores outside this range are not counted at
    /// all.
    /// </summary>
    private const int MINVALUE = 40;
    private const int MAXVALUE = 100;
    /// <summary>
    /// The six possible axis maxima; the smallest one not below the largest count is chosen.
    /// </summary>
    private const int VALUE_1 = 10, VALUE_2 = 20, VALUE_3 = 30, VALUE_4 = 50, VALUE_5 = 100, VALUE_6 = 200; // オーバーフロー防止のための表示人数の段階
    private const float ONE_SCALE = 4.5f; // 人数が1の時のグラフ棒の伸ばし幅(y方向)

    /******** 得点別の人数分布 ********/
    List<int> distributionList;
    // 人数分布のうち上位 5種類
    int[] orderDistribution;
    // 人数上位の色
    Color[] orderColor;
    // 最高の人数
    int maxDistribution; 


    // スコアの色
    private Color FIRST_COLOR = new Color(1.0f, 0, 0);
    private Color SECOND_COLOR = new Color(1, 0.2f, 0.2f);
    private Color THIRD_COLOR = new Color(1, 0.4f, 0.4f);
    private Color FOURTH_COLOR = new Color(1, 0.6f, 0.6f);
    private Color FIFTH_COLOR = new Color(1, 0.8f, 0.8f);


    private float createYPos;
    private float createXPos;
    /// <summary>
    /// Divisor for bar height, set with the axis step to step / 10, so a count equal to the axis
    /// maximum always gets height 45; it stays 1 for the step of 10 and when the largest count
    /// exceeds 200.
    /// </summary>
    private float scaleRatio;   // (自動)数値参照係数


    void Awake()
    {
        distributionList = new List<int>();
        orderDistribution = new int[5];
        // These defaults remain for any rank whose count is 0, since the colour switch below sets
        // nothing in that case.
        orderColor = new Color[] { FIRST_COLOR, SECOND_COLOR, THIRD_COLOR, FOURTH_COLOR, FIFTH_COLOR };
        // Local position of the first bar; each later bar moves 14.83 to the right, so the 61st
        // lands at about 444.8.
        createXPos = -445.0f;
        createYPos = -225.2f;
        scaleRatio = 1.0f;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void CreateGraph(List<string> playerScoreList)
    {
        List<int> getScore = new List<int>();
        // Invariant culture makes "87.5" parse the same under any locale; the cast truncates
        // toward zero, so 87.9 counts as 87, and a non-numeric string makes float.Parse throw.
        for (int i = 0; i < playerScoreList.Count; i++) { getScore.Add((int)float.Parse(playerScoreList[i], System.Globalization.CultureInfo.InvariantCulture)); }

        int j;
        // Entry i - 40 of distributionList holds the count for score i.
        for (int i = MINVALUE; i <= MAXVALUE; i++)
        {
            j = getScore.Count(x => x == i);
            distributionList.Add(j);
            // Inserts into a descending top five of counts, not scores; a count enters only if
            // strictly greater than the slot it takes, and equal counts can fill several slots.
            // Example: counts 2, 5, 1 give [2,0,0,0,0], then [5,2,0,0,0], then [5,2,1,0,0].
            if (orderDistribution[0] < j)
            {
                orderDistribution[4] = orderDistribution[3];
                orderDistribution[3] = orderDistribution[2];
                orderDistribution[2] = orderDistribution[1];
                orderDistribution[1] = orderDistribution[0];
                orderDistribution[0] = j;
            }
            else if (orderDistribution[1] < j)
            {
                orderDistribution[4] = orderDistribution[3];
                orderDistribution[3] = orderDistribution[2];
                orderDistribution[2] = orderDistribution[1];
                orderDistribution[1] = j;
            }
            else if (orderDistribution[2] < j)
            {
                orderDistribution[4] = orderDistribution[3];
                orderDistribution[3] = orderDistribution[2];
                orderDistribution[2] = j;
            }
            else if (orderDistribution[3] < j)
            {
                orderDistribution[4] = orderDistribution[3];
                orderDistribution[3] = j;
            }
            else if (orderDistribution[4] < j)
            {
                orderDistribution[4] = j;
            }
        }


        // Rank i with count c of at least 1 gets colour number max(i, 5 - c), counting FIRST_COLOR
        // as 0. Example: rank 1 with count 2 gives max(1, 3) = 3, FOURTH_COLOR; rank 0 with count
        // 7 gives FIRST_COLOR.
        for (int i = 0; i < orderDistribution.Length; i++)
        {
            switch (i)
            {
                case 0:
                    if (orderDistribution[i] >= 5)
                    {
                        orderColor[i] = FIRST_COLOR;
                    }
                    else
                    {
                        switch (orderDistribution[i])
                        {
                            case 4:
                                orderColor[i] = SECOND_COLOR;
                                break;
                            case 3:
                                orderColor[i] = THIRD_COLOR;
                                break;
                            case 2:
                                orderColor[i] = FOURTH_COLOR;
                                break;
                            case 1:
                                orderColor[i] = FIFTH_COLOR;
                                break;
                        }
                    }
                    break;
                case 1:
                    if (orderDistribution[i] >= 4)
                    {
                        orderColor[i] = SECOND_COLOR;
                    }
                    else
                    {
                        switch (orderDistribution[i])
                        {
                            case 3:
                                orderColor[i] = THIRD_COLOR;
                                break;
                            case 2:
                                orderColor[i] = FOURTH_COLOR;
                                break;
                            case 1:
                                orderColor[i] = FIFTH_COLOR;
                                break;
                        }
                    }
                    break;
                case 2:
                    if (orderDistribution[i] >= 3)
                    {
                        orderColor[i] = THIRD_COLOR;
                    }
                    else
                    {
                        switch (orderDistribution[i])
                        {
                            case 2:
                                orderColor[i] = FOURTH_COLOR;
                                break;
                            case 1:
                                orderColor[i] = FIFTH_COLOR;
                                break;
                        }
                    }
                    break;
                case 3:
                    if (orderDistribution[i] >= 2)
                    {
                        orderColor[i] = FOURTH_COLOR;
                    }
                    else
                    {
                        switch (orderDistribution[i])
                        {
                            case 1:
                                orderColor[i] = FIFTH_COLOR;
                                break;
                        }
                    }
                    break;
                case 4:
                    if (orderDistribution[i] >= 1)
                    {
                        orderColor[i] = FIFTH_COLOR;
                    }
                    break;
            }
        }

        // distributionList has 61 entries by now, so Max works even for an empty score list; all
        // zeros give 0 and the step of 10.
        maxDistribution = distributionList.Max();

        // Each branch writes 11 labels, one per line, from the step down to 0 in tenths. Example:
        // a largest count of 37 picks 50, writes 50, 45, ... 0 and sets scaleRatio to 5.
        if (maxDistribution <= VALUE_1)
        {
            // Integer arithmetic; every step is a multiple of 10, so the tenths come out exact.
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_1 - i * VALUE_1 / VALUE_1).ToString() + "\n"; }
        }
        else if (maxDistribution <= VALUE_2)
        {
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_2 - i * VALUE_2 / VALUE_1).ToString() + "\n"; }
            scaleRatio = 2.0f;
        }
        else if (maxDistribution <= VALUE_3)
        {
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_3 - i * VALUE_3 / VALUE_1).ToString() + "\n"; }
            scaleRatio = 3.0f;
        }
        else if (maxDistribution <= VALUE_4)
        {
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_4 - i * VALUE_4 / VALUE_1).ToString() + "\n"; }
            scaleRatio = 5.0f;
        }
        else if (maxDistribution <= VALUE_5)
        {
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_5 - i * VALUE_5 / VALUE_1).ToString() + "\n"; }
            scaleRatio = 10.0f;
        }
        else if (maxDistribution <= VALUE_6)
        {
            for (int i = 0; i <= VALUE_1; i++) { numOfPeopleText.text += (VALUE_6 - i * VALUE_6 / VALUE_1).ToString() + "\n"; }
            scaleRatio = 20.0f;
        }


        for (int i = 0; i < distributionList.Count; i++)
        {
            GameObject bar = Instantiate(scoreBarImageObject, Vector3.zero, Quaternion.identity);
            // Parented before scale and position are set, so both values are relative to the graph
            // container.
            bar.transform.parent = parent_scoreBarImageObject.transform;
            // Example: a count of 12 with scaleRatio 2 gives a y scale of 12 * 4.5 / 2 = 27.
            bar.transform.localScale = new Vector3(1, distributionList[i] * ONE_SCALE / scaleRatio, 1);
            bar.transform.localPosition = new Vector3(createXPos, createYPos, 0);
            createXPos += 14.83f;

            // All five ranks are checked and the last one with an equal count wins; a bar whose
            // count matches no rank keeps the prefab's colour.
            for (j = 0; j < orderDistribution.Length; j++)
            {
                if (orderDistribution[j] == distributionList[i])
                {
                    bar.GetComponent<Image>().color = orderColor[j];
                }
            }
        }

    }
}
