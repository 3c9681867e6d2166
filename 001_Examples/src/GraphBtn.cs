/*
 * Steps through three graph lines kept in StaticVariableField_For_GazeTest and rebuilds their
 * points for a chosen metric. GraphLineCount is the shared index, 0 to 2, of the line on view. The
 * left and right handlers hide that line and its dot objects, move the index by one and show the
 * new line with its dots. They also set the title from graphTitle and play the select sound. The
 * metric handlers rewrite the positions of all three lines and their dots, with one stored
 * position list per line. Start assumes the index begins at 0, so it greys out the left button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphBtn : MonoBehaviour {

    /// <summary>
    /// Every handler plays this sound when it changes something. The left and right handlers skip
    /// it when the index is already at its limit.
    /// </summary>
    [SerializeField] private AudioSource selectSEObject;

    /// <summary>
    /// Index 0 is the left button and index 1 the right button. btnImage and button are paired by
    /// this index.
    /// </summary>
    [SerializeField] private Image[] btnImage;
    [SerializeField] private Button[] button;

    [SerializeField] private Text graphTitle_txt;

    //ラインの表示用
    [SerializeField] private Image lineImage;

    /// <summary>
    /// GraphLineCount indexes these titles, so the array needs an entry for each of 0, 1 and 2.
    /// </summary>
    private string[] graphTitle;

    private Color offColor;
    private Color onColor;

    void Start()
    {
        offColor = new Color(0.5f, 0.5f, 0.5f);
        onColor = new Color(1f, 1f, 1f);

        // Turning off the Button component stops it from reacting to clicks, and the grey colour
        // shows that state.
        button[0].enabled = false;

        btnImage[0].color = offColor;

        graphTitle = new string[3] { "Linearity", "Stability", "Accuraty"};

    }

    void Update(){
    }

    //左ボタンクリック
    public void ClickedLeftBtn()
    {
        // This guard keeps the index from going below 0. At index 0 the body is skipped and no
        // sound plays.
        if (StaticVariableField_For_GazeTest.GraphLineCount > 0)
        {
            // The current line and its dots are hidden before the decrement, so only one line
            // shows at a time. DotObjectList[n] holds the dots of line n.
            StaticVariableField_For_GazeTest.LineRendererList[StaticVariableField_For_GazeTest.GraphLineCount].enabled = false;
            for (int i = 0; i < StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount].Count; i++)
            {
                StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount][i].SetActive(false);
            }

            StaticVariableField_For_GazeTest.GraphLineCount--;
            StaticVariableField_For_GazeTest.LineRendererList[StaticVariableField_For_GazeTest.GraphLineCount].enabled = true;

            // For example, a left click from index 2 ends at 1 and shows "Stability".
            graphTitle_txt.text = graphTitle[StaticVariableField_For_GazeTest.GraphLineCount];

            for (int i = 0; i < StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount].Count; i++)
            {
                StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount][i].SetActive(true);
            }

            selectSEObject.Play();

        }

        // Reaching 1 from 2 turns the right button back on, and reaching 0 turns the left one off.
        // The left button needs no re-enabling here, because it had to be usable for this click.
        if (StaticVariableField_For_GazeTest.GraphLineCount == 1)
        {
            button[1].enabled = true;
            btnImage[1].color = onColor;
        }else if (StaticVariableField_For_GazeTest.GraphLineCount == 0)
        {
            button[0].enabled = false;
            btnImage[0].color = offColor;
        }

    }

    //右ボタンクリック
    public void ClickedRightBtn()
    {
        // This guard keeps the index at 2 or less, the last entry in graphTitle.
        if (StaticVariableField_For_GazeTest.GraphLineCount < 2)
        {
            StaticVariableField_For_GazeTest.LineRendererList[StaticVariableField_For_GazeTest.GraphLineCount].enabled = false;
            for (int i = 0; i < StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount].Count; i++)
            {
                StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount][i].SetActive(false);
            }

            StaticVariableField_For_GazeTest.GraphLineCount++;
            StaticVariableField_For_GazeTest.LineRendererList[StaticVariableField_For_GazeTest.GraphLineCount].enabled = true;

            graphTitle_txt.text = graphTitle[StaticVariableField_For_GazeTest.GraphLineCount];

            for (int i = 0; i < StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount].Count; i++)
            {
                StaticVariableField_For_GazeTest.DotObjectList[StaticVariableField_For_GazeTest.GraphLineCount][i].SetActive(true);
            }

            selectSEObject.Play();

        }

        // Mirrors the left handler. Reaching 2 turns the right button off, and reaching 1 from 0
        // turns the left button back on.
        if (StaticVariableField_For_GazeTest.GraphLineCount == 2)
        {
            button[1].enabled = false;
            btnImage[1].color = offColor;
        }else if (StaticVariableField_For_GazeTest.GraphLineCount == 1)
        {
            button[0].enabled = true;
            btnImage[0].color = onColor;
        }

    }
    public void ClickedLinearityBtn()
    {

        // Dot j is moved to entry j, so each dot list must be no longer than its position list.
        // Indices above 2 match no case and are left as they are.
        for (int i = 0; i < StaticVariableField_For_GazeTest.LineRendererList.Count; i++)
        {
            switch (i)
            {
                case 0:
                    // Only the first positionCount entries of the array are used by the renderer.
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotR_FrontPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotR_FrontPosList[j];
                    }
                    break;
                case 1:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotBPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotBPosList[j];
                    }
                    break;
                case 2:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotYPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotYPosList[j];
                    }
                    break;
            }
        }
        
        selectSEObject.Play();

    }
    public void ClickedStabilityBtn()
    {

        for (int i = 0; i < StaticVariableField_For_GazeTest.LineRendererList.Count; i++)
        {
            switch (i)
            {
                case 0:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotRPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotRPosList[j];
                    }
                    break;
                case 1:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotB_FrontPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotB_FrontPosList[j];
                    }
                    break;
                case 2:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotYPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotYPosList[j];
                    }
                    break;
            }
        }

        selectSEObject.Play();

    }

    public void ClickedAccuratyBtn()
    {

        for (int i = 0; i < StaticVariableField_For_GazeTest.LineRendererList.Count; i++)
        {
            switch (i)
            {
                case 0:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotRPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotRPosList[j];
                    }
                    break;
                case 1:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotBPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotBPosList[j];
                    }
                    break;
                case 2:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotY_FrontPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotY_FrontPosList[j];
                    }
                    break;
            }
        }

        selectSEObject.Play();

    }

    public void ClickedLinearityBtn_GazeFollow()
    {

        for (int i = 0; i < StaticVariableField_For_GazeTest.LineRendererList.Count; i++)
        {
            switch (i)
            {
                case 0:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotR_FrontPosList_GazeFollow.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotR_FrontPosList_GazeFollow[j];
                    }
                    break;
                case 1:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotYPosList_GazeFollow.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotYPosList_GazeFollow[j];
                    }
                    break;
                case 2:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotBPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotBPosList[j];
                    }
                    break;
            }
        }

        selectSEObject.Play();

    }

    public void ClickedAccuracyBtn_GazeFollow()
    {

        for (int i = 0; i < StaticVariableField_For_GazeTest.LineRendererList.Count; i++)
        {
            switch (i)
            {
                case 0:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotRPosList_GazeFollow.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotRPosList_GazeFollow[j];
                    }
                    break;
                case 1:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotY_FrontPosList_GazeFollow.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotY_FrontPosList_GazeFollow[j];
                    }
                    break;
                case 2:
                    StaticVariableField_For_GazeTest.LineRendererList[i].SetPositions(StaticVariableField_For_GazeTest.DotBPosList.ToArray());
                    for (int j = 0; j < StaticVariableField_For_GazeTest.DotObjectList[i].Count; j++)
                    {
                        StaticVariableField_For_GazeTest.DotObjectList[i][j].GetComponent<Transform>().position = StaticVariableField_For_GazeTest.DotBPosList[j];
                    }
                    break;
            }
        }

        selectSEObject.Play();

    }


    //ラインの表示・非表示を切り替える処理
    public void ClickedLineToggle()
    {
        // Only shows or hides the image. The line renderers and dots are left unchanged.
        if (lineImage.enabled == false)
        {
            lineImage.enabled = true;
        }
        else
        {
            lineImage.enabled = false;
        }
        selectSEObject.Play();
    }
}
