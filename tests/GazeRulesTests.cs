/*
 * Checks the gaze test's scoring rules and its result screens in GazeTestScene. The scoring facts
 * plant samples in the Calculation component's private fields. They then run its private coroutine
 * methods by name, synchronously and in a fixed order, so each step reads what the earlier ones
 * stored. The screen facts build graphs and radar charts directly, then drive the arrow keys,
 * shortcut keys and buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GazeRulesTests
{
    /// <summary>
    /// Loads the scene and lets 0.05 s of game time pass before returning the ScriptObject's
    /// Calculation.
    /// </summary>
    static Calculation StartScene()
    {
        Game.Start("GazeTestScene");
        Game.Wait(0.05f);
        return Game.Find<Calculation>("ScriptObject");
    }

    static void Set(object o, string field, object value) { Engine.SetField(o, field, value); }

    static T Get<T>(object o, string field)
        => (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// Each name is looked up as a private instance method, and its enumerator is drained with
    /// MoveNext, so the routine runs to its end within this call with no frames between yields. A
    /// name that is not found gives null, and Invoke on it throws.
    /// </summary>
    static void Run(Calculation calc, params string[] steps)
    {
        foreach (var step in steps)
        {
            var routine = (IEnumerator)typeof(Calculation).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calc, null);
            while (routine.MoveNext()) { }
        }
    }

    static List<List<float>> Lists(params float[][] values) => values.Select(v => v.ToList()).ToList();

    [Fact]
    public void LinearityStabilityAndAccuracyFollowTheirRules()
    {
        var calc = StartScene();
        StaticVariableField_For_GazeTest.ObjectSize = 100;
        StaticVariableField_For_GazeTest.ObjectPos = new List<Vector3> { new Vector3(100, 100), new Vector3(300, 100), new Vector3(500, 100) };
        Set(calc, "objectCount", 3);
        // A flat path has no covariance: it counts as fully linear. A diagonal one is linear too,
        // and a falling one counts by its absolute value.
        Set(calc, "allGazeX", Lists(new float[] { 0, 50, 100 }, new float[] { 100, 200, 300 }, new float[] { 300, 400, 500, 450 }));
        Set(calc, "allGazeY", Lists(new float[] { 100, 100, 100 }, new float[] { 0, 100, 200 }, new float[] { 200, 100, 0, 80 }));
        // On the centre and steady; 20 px off with a 10 px spread; 80 px off, outside the radius.
        Set(calc, "objectGazeX", Lists(new float[] { 100, 100 }, new float[] { 310, 330 }, new float[] { 580, 580 }));
        Set(calc, "objectGazeY", Lists(new float[] { 100, 100 }, new float[] { 100, 100 }, new float[] { 100, 100 }));
        Run(calc, "CalcGazeCentroid", "CalcStandardDeviation", "CalcGazeStandardDeviation", "CalcPl", "CalcPs", "CalcPa");

        // For linearity, the first path is flat and the second lies on y = x − 100, so both give
        // 1. The third falls as x rises, which gives a value below −0.9. Pl is the mean of their
        // absolute values.
        var l = Get<List<float>>(calc, "lList");
        Assert.Equal(1f, l[0]);
        Assert.Equal(1f, l[1], 4);
        Assert.True(l[2] < -0.9f);
        Assert.True(StaticVariableField_For_GazeTest.Pl <= 1f);
        Assert.Equal((1 + 1 + System.Math.Abs(l[2])) / 3, StaticVariableField_For_GazeTest.Pl, 4);
        // For stability, the second target's samples 310 and 330 spread 10 px about 320 and give
        // 0.8. The other two targets have no spread and give 1.
        Assert.Equal(new[] { 1f, 0.8f, 1f }, Get<List<float>>(calc, "sList").ToArray());
        // For accuracy, the second centroid lies 20 px from its target at 300 and gives 0.6. The
        // third lies 80 px off, outside the radius, and gives 0.01.
        Assert.Equal(new[] { 1f, 0.6f, 0.01f }, Get<List<float>>(calc, "aList").ToArray());
        // Ps and Pa are the plain means: (1 + 0.8 + 1)/3 and (1 + 0.6 + 0.01)/3.
        Assert.Equal(2.8f / 3, StaticVariableField_For_GazeTest.Ps, 4);
        Assert.Equal(1.61f / 3, StaticVariableField_For_GazeTest.Pa, 4);
    }

    [Fact]
    public void DistanceAndTimeCompareWithTheShortestRunAndAreCappedAt1()
    {
        var calc = StartScene();
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 2;
        StaticVariableField_For_GazeTest.ObjectDistance = 100;
        StaticVariableField_For_GazeTest.ObjectPos = new List<Vector3> { new Vector3(30, 40), new Vector3(130, 40) };
        Set(calc, "startMousePos", Vector3.zero);
        Set(calc, "allGazeX", Lists(new float[] { 0, 0, 100 }, new float[] { 100, 200 }));
        Set(calc, "allGazeY", Lists(new float[] { 0, 100, 100 }, new float[] { 100, 100 }));
        StaticVariableField_For_GazeTest.GameTime = 4.8f;
        Run(calc, "CalcTotalDistance", "CalcPd", "CalcPt");
        // The path runs from the start (0,0) to (0,100) to (100,100), which is 200, then on to
        // (200,100), which is 100 more, 300 in all. The shortest run is the start to the first
        // target (30,40), which is 50, plus ObjectDistance 100, giving 150. So Pd = 150/300 = 0.5.
        Assert.Equal(150f / 300f, StaticVariableField_For_GazeTest.Pd, 4);
        // Pt compares 1.2 s per target, 2.4 s for two targets, with the 4.8 s taken, giving 0.5.
        Assert.Equal(2.4f / 4.8f, StaticVariableField_For_GazeTest.Pt, 4);

        // Faster than 1.2 s a target and shorter than the shortest path: both are capped.
        calc = StartScene();
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 2;
        StaticVariableField_For_GazeTest.ObjectDistance = 100;
        StaticVariableField_For_GazeTest.ObjectPos = new List<Vector3> { new Vector3(30, 40), new Vector3(130, 40) };
        Set(calc, "allGazeX", Lists(new float[] { 0, 10 }, new float[] { 10, 20 }));
        Set(calc, "allGazeY", Lists(new float[] { 0, 0 }, new float[] { 0, 0 }));
        StaticVariableField_For_GazeTest.GameTime = 1f;
        Run(calc, "CalcTotalDistance", "CalcPd", "CalcPt");
        // The path here is only 20 px against the shortest 150, and 1 s is under 2.4 s. Both
        // ratios would exceed 1, and both are held at 1.
        Assert.Equal((1f, 1f), (StaticVariableField_For_GazeTest.Pd, StaticVariableField_For_GazeTest.Pt));
    }

    [Fact]
    public void GraphButtonsStepThroughTheThreeGraphsAndShortcutsThroughTheResults()
    {
        StartScene();
        var graph = Game.Find<CreateGraph>("ScriptObject");
        graph.MakeGraphLine(new List<float> { 0.5f, -1 }, new List<float> { 0.2f, 0.4f }, new List<float> { 0.9f, 0.8f });
        var lines = StaticVariableField_For_GazeTest.LineRendererList;
        var dots = StaticVariableField_For_GazeTest.DotObjectList;
        // Only the linearity line shows at first. Dot lists are indexed by graph first, then by
        // target.
        Assert.Equal(new[] { true, false, false }, lines.Select(r => r.enabled));
        Assert.Equal(StaticVariableField_For_GazeTest.DotR_FrontPosList[1], dots[0][1].transform.position);
        Assert.False(dots[1][0].activeSelf);
        // Linearity -1 is as straight as 1: drawn at the graph's top.
        Assert.Equal(2f, dots[0][1].transform.position.y, 3);

        StaticVariableField_For_GazeTest.CreatedParam = true;
        // With CreatedParam set, two right arrows step from the main canvas past ParamCanvas to
        // GazeCanvas.
        Game.Run("key RightArrow", "key RightArrow");
        Assert.True(Game.Find<Canvas>("GazeCanvas").enabled);
        Assert.False(Game.Find<Canvas>("ParamCanvas").enabled);
        Assert.Equal("Linearity", Game.Find<Text>("GazeCanvas/GraphTitle").text);
        // RightBtn moves GraphLineCount from 0 to 1, which shows the stability line and its dots
        // in place of the linearity ones.
        Game.Run("click GazeCanvas/RightBtn");
        Assert.Equal(1, StaticVariableField_For_GazeTest.GraphLineCount);
        Assert.Equal(new[] { false, true, false }, lines.Select(r => r.enabled));
        Assert.True(dots[1][1].activeSelf && !dots[0][1].activeSelf);
        Assert.True(Game.Find<Button>("GazeCanvas/LeftBtn").enabled);
        Game.Run("click GazeCanvas/StabilityBtn");
        // After StabilityBtn, the stability line starts at its front position, while the linearity
        // line keeps its back position.
        Assert.Equal(StaticVariableField_For_GazeTest.DotB_FrontPosList[0], lines[1].GetPosition(0));
        Assert.Equal(StaticVariableField_For_GazeTest.DotRPosList[0], lines[0].GetPosition(0));
        // The presses end at the last graph, index 2, where RightBtn is disabled.
        Game.Run("click GazeCanvas/RightBtn", "click GazeCanvas/RightBtn");
        Assert.Equal(2, StaticVariableField_For_GazeTest.GraphLineCount);
        Assert.False(Game.Find<Button>("GazeCanvas/RightBtn").enabled);
        Assert.Equal("Accuraty", Game.Find<Text>("GazeCanvas/GraphTitle").text);

        Game.Run("key LeftArrow");
        Assert.True(Game.Find<Canvas>("ParamCanvas").enabled);
        Assert.False(Game.Find<Canvas>("GazeCanvas").enabled);
        Game.Run("key LeftArrow");
        Assert.True(Game.Find<Canvas>("Canvas").enabled);
        // R reloads the gaze scene and H returns to the title.
        Game.Run("key R", "wait 0.05");
        Assert.Equal("GazeTestScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Game.Run("key H", "wait 0.05");
        Assert.Equal("TitleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RadarChartsDrawTheirIndicatorsClockwiseFromTheTopAndMenuButtonsAct()
    {
        StartScene();
        var graph = Game.Find<CreateGraph>("ScriptObject");
        // Five indicators whose full value is 10. The chart is a closed loop of six points, with
        // the first point repeated at the end.
        graph.MakeParamGraph(new[] { 10f, 5, 0, 10, 5 });
        var radar = Game.Find<LineRenderer>("ParamCanvas/RadarChart");
        var centre = radar.transform.position;
        Assert.Equal(6, radar.positionCount);
        // The first indicator, 10, is drawn straight up at 2 units, and the third, 0, falls on the
        // centre. The second lies right of the centre, so the points run clockwise from the top.
        Assert.Equal(centre + new Vector3(0, 2), radar.GetPosition(0));
        Assert.Equal(radar.GetPosition(0), radar.GetPosition(5));
        Assert.Equal(centre, radar.GetPosition(2));
        Assert.True(radar.GetPosition(1).x > centre.x);
        Assert.True(StaticVariableField_For_GazeTest.CreatedParam);
        graph.MakeParamGraph_Following(new[] { 0.5f, 1f });
        var following = Game.Find<LineRenderer>("RadarChartCanvas_Following/RadarChart_Following");
        // The following chart's first value, 0.5, sits 1 unit above its centre.
        Assert.Equal(following.transform.position + new Vector3(0, 1), following.GetPosition(0));
        Assert.True(StaticVariableField_For_GazeTest.CreatedParam_Following);

        Game.Run("click Canvas/RestartBtn", "wait 0.05");
        Assert.Equal("GazeTestScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Game.Run("click Canvas/BackBtn", "wait 0.05");
        Assert.Equal("TitleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Engine.LoadScene("GazeTestScene");
        // ForceQuitBtn asks the engine to quit, which is recorded as QuitRequested.
        Game.Run("click Canvas/ForceQuitBtn");
        Assert.True(Engine.QuitRequested);
    }
}
