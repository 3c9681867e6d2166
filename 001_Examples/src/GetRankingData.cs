/*
 * Reads names and scores from log/RankingData.inf under the data folder, skipping its first line,
 * and passes the count and lists to LoadRanking.Load and CreateScoreGraph.CreateGraph on the same
 * object. If the file is missing, both still receive empty lists and a count of 0.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GetRankingData : MonoBehaviour
{
    private List<string> playerNameList;
    private List<string> playerScoreList;

    private const int MAX = 5;
    private int loadCount;

    private string filePath;

    private bool onceRead;

    LoadRanking loadRanking;
    CreateScoreGraph createScoreGraph;

    private System.Text.Encoding utf8Enc;
    // Start is called before the first frame update
    void Start()
    {
        playerNameList = new List<string>();
        playerScoreList = new List<string>();
        loadCount = 0;

        filePath = Application.dataPath + "/log/";

        onceRead = false;

        // Both components must be on this GameObject; CreateScoreGraph's Awake has already run, so
        // its lists exist before CreateGraph is called.
        loadRanking = GetComponent<LoadRanking>();
        createScoreGraph = GetComponent<CreateScoreGraph>();
        utf8Enc = System.Text.Encoding.GetEncoding("UTF-8");


        if (System.IO.File.Exists(filePath + "RankingData.inf"))
        {
            StreamReader sr = new StreamReader(filePath + "RankingData.inf", utf8Enc);

            while (sr.Peek() >= 0)
            {
                // A line with no comma, such as a blank one, is passed over.
                string[] _loadData = sr.ReadLine().Split(',');

                // The first line is read and ignored, whatever it holds.
                if (!onceRead)
                {
                    onceRead = true;
                }
                else if (_loadData.Length > 1)
                {
                    playerNameList.Add(_loadData[0]);
                    // Scores are kept as strings; CreateGraph parses them and throws on any that
                    // are not numbers.
                    playerScoreList.Add(_loadData[1]);
                    loadCount++;
                }
            }
            sr.Close();
        }
        else
        {

        }
        loadRanking.Load(loadCount, playerNameList, playerScoreList);
        createScoreGraph.CreateGraph(playerScoreList);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
