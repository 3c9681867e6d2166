using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result graphs: the radar chart of the indicators, and one line graph per indicator with a dot
/// per target. Each graph keeps two position lists, the same points behind (PosList) and in front
/// (FrontPosList); GraphBtn swaps them so that the selected graph is drawn on top. Of the gaze
/// graphs only graph 0 is shown at first, as GraphBtn starts at GraphLineCount 0; the two following
/// graphs are shown together. Linearity is plotted by its size, as the score counts it.
/// </summary>
public class CreateGraph : MonoBehaviour
{
    [SerializeField] LineRenderer radarChartLine;               // レーダーチャート(注視)
    [SerializeField] LineRenderer radarChartLine_Following;     // レーダーチャート(追視)
    [SerializeField] float radarRadius = 2.0f;

    [SerializeField] GameObject graphLineObject;    // LineRenderer付きの線
    [SerializeField] GameObject dotObject;          // 凝視ポイント
    [SerializeField] Transform graphParent;
    [SerializeField] Vector3 graphOrigin = new Vector3(-4.0f, -2.0f, 0f);
    [SerializeField] float graphWidth = 8.0f;
    [SerializeField] float graphHeight = 4.0f;

    private const float BACK_Z = 0.1f;      // 奥
    private const float FRONT_Z = -0.1f;    // 手前

    // レーダーチャート Ps, Pa, Pd, Pt, Pl (0～10)
    public void MakeParamGraph(float[] param)
    {
        DrawRadarChart(radarChartLine, param, 10f);
        StaticVariableField_For_GazeTest.CreatedParam = true;
    }

    // レーダーチャート 線形性, 正確性 (0～1)
    public void MakeParamGraph_Following(float[] param)
    {
        DrawRadarChart(radarChartLine_Following, param, 1f);
        StaticVariableField_For_GazeTest.CreatedParam_Following = true;
    }

    // 0 線形性, 1 安定性, 2 正確性
    public void MakeGraphLine(List<float> lList, List<float> sList, List<float> aList)
    {
        MakeLine(0, lList.ConvertAll(Mathf.Abs), StaticVariableField_For_GazeTest.DotRPosList, StaticVariableField_For_GazeTest.DotR_FrontPosList);
        MakeLine(1, sList, StaticVariableField_For_GazeTest.DotBPosList, StaticVariableField_For_GazeTest.DotB_FrontPosList);
        MakeLine(2, aList, StaticVariableField_For_GazeTest.DotYPosList, StaticVariableField_For_GazeTest.DotY_FrontPosList);
    }

    // 0 線形性, 1 正確性
    public void MakeGraphLine_GazeFollow(List<float> lList, List<float> aList)
    {
        MakeLine(0, lList.ConvertAll(Mathf.Abs), StaticVariableField_For_GazeTest.DotRPosList_GazeFollow, StaticVariableField_For_GazeTest.DotR_FrontPosList_GazeFollow, true);
        MakeLine(1, aList, StaticVariableField_For_GazeTest.DotYPosList_GazeFollow, StaticVariableField_For_GazeTest.DotY_FrontPosList_GazeFollow, true);
    }

    // The axes start at the top and go clockwise; the last point closes the polygon.
    private void DrawRadarChart(LineRenderer line, float[] param, float maxValue)
    {
        Vector3 center = line.transform.position;
        line.positionCount = param.Length + 1;
        for (int i = 0; i <= param.Length; i++)
        {
            float rad = (90f - 360f / param.Length * i) * Mathf.PI / 180f;
            float r = param[i % param.Length] / maxValue * radarRadius;
            line.SetPosition(i, center + new Vector3(r * Mathf.Cos(rad), r * Mathf.Sin(rad), 0));
        }
    }

    private void MakeLine(int index, List<float> values, List<Vector3> posList, List<Vector3> frontPosList, bool allShown = false)
    {
        float step = values.Count > 1 ? graphWidth / (values.Count - 1) : 0;
        for (int i = 0; i < values.Count; i++)
        {
            Vector3 pos = graphOrigin + new Vector3(step * i, values[i] * graphHeight, 0);
            posList.Add(new Vector3(pos.x, pos.y, pos.z + BACK_Z));
            frontPosList.Add(new Vector3(pos.x, pos.y, pos.z + FRONT_Z));
        }
        // 最初はグラフ0を手前に表示する
        List<Vector3> shown = index == 0 ? frontPosList : posList;

        LineRenderer line = Instantiate(graphLineObject, graphParent).GetComponent<LineRenderer>();
        line.positionCount = values.Count;
        line.SetPositions(shown.ToArray());
        line.enabled = allShown || index == 0;
        StaticVariableField_For_GazeTest.LineRendererList.Add(line);

        for (int i = 0; i < values.Count; i++)
        {
            GameObject dot = Instantiate(dotObject, graphParent);
            dot.transform.position = shown[i];
            dot.SetActive(allShown || index == 0);
            StaticVariableField_For_GazeTest.DotObjectList[index].Add(dot);
        }
    }
}
