using System.Collections.Generic;
using UnityEngine;
using System.Text;
using TMPro;

public class LoadRanking : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI playerName_txt;
    [SerializeField]
    TextMeshProUGUI score_txt;
    const int MAX = 5;
    int loadCount;
    string filePath;
    bool onceRead;
    System.Text.Encoding utf8Enc;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Appends to both text fields without clearing them, so each call adds another five rows.
    /// Always writes MAX rows: the first l entries from the lists, then placeholders. If l exceeds
    /// either list's count, indexing throws; entries beyond MAX are ignored. float.Parse reads the
    /// invariant culture that OutputResult writes and throws on text that is not a number.
    /// </summary>
    public void Load(int l, List<string> playerNameList, List<string> playerScoreList)
    {
        if (l != 0)
        {
            for (int i = 0; i < MAX; i++)
            {
                if (l > i)
                {
                    if (i <= 2)
                    {
                        playerName_txt.text += (i + 1).ToString() + ". " + playerNameList[i];
                        // "N2" rounds to two decimals with group separators, e.g. 1234.567 shows
                        // as 1,234.57.
                        score_txt.text += "    Score : " + float.Parse(playerScoreList[i], System.Globalization.CultureInfo.InvariantCulture).ToString("N2");
                    }
                    else
                    {
                        playerName_txt.text += (i + 1).ToString() + ". " + playerNameList[i];
                        score_txt.text += "   Score : " + float.Parse(playerScoreList[i], System.Globalization.CultureInfo.InvariantCulture).ToString("N2");
                    }

                    // Each row adds the same line breaks to both fields, keeping name and score on
                    // matching lines.
                    playerName_txt.text += "\n" + "\n";
                    score_txt.text += "\n" + "\n";

                    int s = (int)float.Parse(playerScoreList[i], System.Globalization.CultureInfo.InvariantCulture);
                    Debug.Log(s);
                }
                else
                {
                    if (i <= 2)
                    {
                        playerName_txt.text += (i + 1).ToString() + ". " + "---------------";
                        score_txt.text += "    Score : " + "XX.XX";
                    }
                    else
                    {
                        playerName_txt.text += (i + 1).ToString() + ". " + "---------------";
                        score_txt.text += "    Score: " + "XX.XX";
                    }

                    playerName_txt.text += "\n" + "\n";
                    score_txt.text += "\n" + "\n";
                }
                
            }
        }
        else
        {
            // Here l is 0, so all five rows are placeholders.
            for (int i = l; i < MAX; i++)
            {
                if (i <= 2)
                {
                    playerName_txt.text += (i + 1).ToString() + ". " + "---------------";
                    score_txt.text += "    Score : " + "XX.XX";
                    
                }
                else
                {
                    playerName_txt.text += (i + 1).ToString() + ". " + "---------------";
                    score_txt.text += "    Score: " + "XX.XX";
                }

                playerName_txt.text += "\n" + "\n";
                score_txt.text += "\n" + "\n";

            }

        }
    }
}
