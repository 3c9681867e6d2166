/*
 * Keeps a score ranking in a comma-separated file named RankingData.inf in a log folder under
 * Application.dataPath. Start reads the file's rows into three parallel lists of name, score and
 * time, skipping the header. Output then places one new result in those lists and rewrites the
 * whole file from them. The lists stay aligned by index, and the session time is taken once in
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class OutputResult : MonoBehaviour
{
    StreamWriter sw;    // StreamWriter型、ファイルの生成や書き込みをするのに使う
    string path;        // パス
    Encoding utf8Enc;   // UTF-8用の Encoding クラス

    /// <summary>
    /// Parallel lists: index i in all three describes the same row, so every insert or add touches
    /// all three at the same position.
    /// </summary>
    List<string> playerName;
    List<string> playerPlayTime;
    List<float> playerScore;

    bool onceRead;
    /// <summary>
    /// Captured once in Start, so every result saved during one run carries the same time stamp.
    /// </summary>
    string playTime;

    // Start is called before the first frame update
    void Start()
    {
        // StreamWriter does not create folders, so this log folder must already exist before
        // Output runs.
        path = Application.dataPath + "/log/";
        playTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm"); //現在日時

        // utf8用のエンコーディングクラスを作成
        utf8Enc = Encoding.GetEncoding("UTF-8");

        playerName = new List<string>();
        playerPlayTime = new List<string>();
        playerScore = new List<float>();

        onceRead = false;

        //ランキング読み込み
        if (File.Exists(path + "RankingData.inf"))
        {
            StreamReader sr = new StreamReader(path + "RankingData.inf", utf8Enc);
            while (sr.Peek() >= 0)          // 一行ずつデータから文字列を取り出し、リストに格納する
            {
                // The split treats every comma as a separator with no quoting, so a name that
                // contains a comma shifts the score into a different field.
                string[] st = sr.ReadLine().Split(',');

                // The first line is the header and is skipped; every later line with its three
                // fields is loaded into the lists.
                if (!onceRead) onceRead = true;
                else if (st.Length > 2)
                {
                    playerName.Add(st[0]);
                    // The score is read in the invariant culture that Output writes it in.
                    playerScore.Add(float.Parse(st[1], System.Globalization.CultureInfo.InvariantCulture));
                    playerPlayTime.Add(st[2]);
                }
            }

            sr.Close();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Replaces an empty or null name with "No Name", then opens the file with append set to false.
    /// Every call therefore rewrites the header and all rows instead of adding to the end.
    /// </summary>
    public void Output(string playername, float playerscore)
    {
        //名前がなかったら.
        if (playername == "" || playername == null) playername = "No Name";

        // On first creation only the header and this single row are written, and the row goes
        // into the lists for the next call.
        if (!File.Exists(path + "RankingData.inf"))
        {
            sw = new StreamWriter(path + "RankingData.inf", false, utf8Enc);

            //列名をカンマ区切りで書き込み
            sw.Write("PlayerName");
            sw.Write(",");
            sw.Write("Score");
            sw.Write(",");
            sw.WriteLine("PlayTime");

            //1行をカンマ区切りで書き込み
            sw.Write(playername);
            sw.Write(",");
            sw.Write(playerscore.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.Write(",");
            sw.WriteLine(playTime);
            playerName.Add(playername);
            playerScore.Add(playerscore);
            playerPlayTime.Add(playTime);
        }
       else
        {
            bool recordFlag = false;
            sw = new StreamWriter(path + "RankingData.inf", false, utf8Enc);
            //列名をカンマ区切りで書き込み
            sw.Write("PlayerName");
            sw.Write(",");
            sw.Write("Score");
            sw.Write(",");
            sw.WriteLine("PlayTime");

            // Places the new result before the first stored score that is lower, so equal scores
            // keep their older entries first. For stored scores 90, 70 and 50, a new 70 passes
            // indexes 0 and 1 and is inserted at index 2, giving 90, 70, 70, 50.
            for (int Cnt = 0; Cnt < playerScore.Count; Cnt++)
            {
                if (playerScore[Cnt] < playerscore)
                {
                    playerName.Insert(Cnt, playername);
                    playerScore.Insert(Cnt, playerscore);
                    playerPlayTime.Insert(Cnt, playTime);
                    break;
                }
                else
                {
                    if (playerScore[Cnt] >= playerscore)
                    {
                        // The new result is only appended when the loop reaches the last stored
                        // entry without finding a lower score. For 90, 70 and 50, a new 40 reaches
                        // index 2, where 50 >= 40, and goes to the end.
                        if (Cnt < playerScore.Count - 1)
                        {
                            if (playerScore[Cnt] < playerscore)
                            {
                                playerName.Insert(Cnt, playername);
                                playerScore.Insert(Cnt, playerscore);
                                playerPlayTime.Insert(Cnt, playTime);
                                recordFlag = true;
                            }
                        }
                        else
                        {
                            playerName.Add(playername);
                            playerScore.Add(playerscore);
                            playerPlayTime.Add(playTime);
                            recordFlag = true;
                        }
                    }
                }

                if (recordFlag) break;
            }

            // Writes every row in list order after the header, so the file mirrors the lists
            // including the newly placed result.
            for (int Cnt = 0; Cnt < playerScore.Count; Cnt++)
            {
                //1行をカンマ区切りで書き込み
                sw.Write(playerName[Cnt]);
                sw.Write(",");
                sw.Write(playerScore[Cnt].ToString(System.Globalization.CultureInfo.InvariantCulture));
                sw.Write(",");
                sw.WriteLine(playerPlayTime[Cnt]);
            }
        }

        // Closing releases the file handle. The field is reassigned on each call, so each writer
        // must be closed here before the next Output opens the file again.
        sw.Flush();
        sw.Close();
    }
}
