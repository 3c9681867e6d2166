/*
 * Exercises the gaze-following test and its results. Chase makes the pointer trail each moving
 * target by a fixed offset until the results exist. The facts then read the scores, the CSV, the
 * PDF report, the radar chart's graphs and the result screens. The last fact feeds CalcTest
 * directly, without the scene's targets, and checks what it writes and logs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class FollowingTests
{
    static readonly Vector3 centre = new Vector3(640, 360, 0);

    /// <summary>The pointer follows each target, some pixels behind it and aside.</summary>
    static void Chase(float behind, float aside)
    {
        Game.Run("click Canvas/GazeFollowingTestBtn", "wait 0.1", "key X");
        // The pointer is re-aimed every frame for up to 90 s of game time, until both flags are
        // true.
        Assert.True(Game.Until(() =>
        {
            var target = GameObject.Find("GazeFollowObject(Clone)");
            if (target != null)
            {
                // The z rotation gives the heading (−sin θ, cos θ), the up axis turned by θ: z = 0
                // gives (0, 1) and z = 90 gives (−1, 0). The pointer sits behind units back along
                // that heading and aside units along (dir.y, −dir.x), the heading turned a quarter
                // clockwise. At z = 0 with 26 and 30, that is an offset of (30, −26).
                var angle = target.transform.localEulerAngles.z * Mathf.PI / 180;
                var direction = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0);
                Input.mousePosition = target.transform.position - direction * behind + new Vector3(direction.y, -direction.x, 0) * aside;
            }
            return StaticVariableField_For_GazeTest.CreatedParam_Following && StaticVariableField_For_GazeTest.CreatedPDFCanvas;
        }, 90));
        Game.Wait(3);
    }

    [Fact]
    public void FollowingTestScoresAPointerThatChasesEachTarget()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.CreatedParam_Following = true;   // as an earlier following run leaves it
        Chase(0, 0);
        var calc = Game.Find<Calculation>("ScriptObject");
        var angles = (List<int>)typeof(Calculation).GetField("createRot_arr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(calc);
        Assert.Equal(new[] { 0, 120, 240 }, angles.OrderBy(a => a));
        Assert.Equal(1f, StaticVariableField_For_GazeTest.GF_Pl, 3);
        Assert.InRange(StaticVariableField_For_GazeTest.GF_Pa, 0.8f, 1f);
        // The total is half linearity and half accuracy on a 0–100 scale: GF_Pl 1 with GF_Pa 0.9
        // gives 95.
        float score = StaticVariableField_For_GazeTest.GF_Pl * 50 + StaticVariableField_For_GazeTest.GF_Pa * 50;
        Assert.Equal(score, StaticVariableField_For_GazeTest.TotalScore_Following, 3);
        Assert.Equal("スコア : " + score.ToString("N2"), Game.Find<TMP_Text>("ParamCanvas_Following/ScoreText").text);
        Assert.Equal("スコア : " + score.ToString("N2"), Game.Find<TMP_Text>("ParamCanvas_Following/ScoreText_3").text);
        Assert.Equal((StaticVariableField_For_GazeTest.GF_Pa * 100).ToString("N1") + "%", Game.Find<TMP_Text>("ParamCanvas_Following/ParamText1").text);
        var csv = File.ReadAllLines(Game.Files("GazeFollowing_*.csv").Single());
        // The second line below the Data marker must begin with 1, then ±1.0, then a value
        // starting with 0.9.
        Assert.Matches("^1,-?1.0,0.9", csv[System.Array.IndexOf(csv, "Data") + 2]);
        // There is one O_ line per target, and Game.Start sets three following targets.
        Assert.Equal(3, csv.Count(l => l.StartsWith("O_")));
        Assert.Contains("追視", ReportText());
        // The locus labels give the order in which each angle came.
        var labels = GameObject.Find("RadarChartCanvas_Following").transform.Cast<Transform>()
            .Where(t => t.name == "NumOfGazeFollowLocus(Clone)").Select(t => t.GetComponent<TMP_Text>().text);
        Assert.Equal(new[] { "1", "2", "3" }, labels.OrderBy(s => s));

        // Both graphs stand together, every dot within the graph's area, whichever is in front.
        Assert.Equal(2, StaticVariableField_For_GazeTest.LineRendererList.Count);
        foreach (var button in new[] { "LinearityBtn_GazeFollow", "AccuracyBtn_GazeFollow" })
        {
            Game.Run("click RadarChartCanvas_Following/" + button);
            Assert.All(StaticVariableField_For_GazeTest.LineRendererList, line => Assert.True(line.enabled));
            Assert.All(StaticVariableField_For_GazeTest.DotObjectList.Take(2).SelectMany(d => d),
                dot => Assert.True(dot.activeSelf && dot.transform.position.y >= -2 && dot.transform.position.y <= 2));
        }

        // The arrow keys step through the following results, to the following heat map and its trace.
        Game.Run("key RightArrow");
        Assert.True(Game.Find<Canvas>("ParamCanvas_Following").enabled);
        Game.Run("key RightArrow");
        Assert.True(Game.Find<Canvas>("HeatMapCanvas_Following").enabled && Game.Find<Canvas>("ResultStageCanvas_Following").enabled);
        Assert.NotNull(Game.Find<Image>("HeatMapCanvas_Following/LineCanvas_Following").sprite);
        Game.Run("key LeftArrow");
        Assert.True(Game.Find<Canvas>("ParamCanvas_Following").enabled);
    }

    /// <summary>
    /// Runs pdftotext on the single Result PDF in the run folder. The trailing - sends the text to
    /// standard output, which is read whole.
    /// </summary>
    static string ReportText()
    {
        var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext",
            "\"" + Game.Files("Result-*.pdf").Single() + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        return p.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void AccuracyFallsToItsFloorWhenThePointerLagsFarBehind()
    {
        Game.Start("TitleScene");
        // The pointer keeps √(26² + 30²) ≈ 39.7 px from each target's centre.
        Chase(26, 30);
        Assert.Equal(0f, StaticVariableField_For_GazeTest.GF_Pa);
    }

    [Fact]
    public void CalcTestWritesFiveSetsOnceAndComputesLinearityAndAccuracy()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo = 10;
        var collector = new GameObject("CalcTest", typeof(CalcTest)).GetComponent<CalcTest>();
        Game.Wait(0.02f);
        // Six sets are fed, and the i-th set's third list ends in 10 + i. The wait after the fifth
        // set comes before the sixth, which the row count expects not to be written.
        for (int i = 0; i < 6; i++)
        {
            collector.GetData(new List<float> { 0, 10 }, new List<float> { 0, 10 }, new List<float> { 0, 10 + i }, new List<float> { 0, 10 });
            if (i == 4) Game.Wait(0.1f);
        }
        Game.Wait(0.1f);
        var rows = File.ReadAllLines(Game.Files("TestData_*.csv").Single());
        Assert.Equal(5 * 4, rows.Length);
        // Each set gives four rows, so row 17 lies in the fifth set (rows 16–19), whose offset
        // value is 14.
        Assert.Equal("14,10,10,10", rows[17]);
        var accuracy = UnityEngine.Debug.Lines.Where(l => l.StartsWith("Accuracy : ")).ToArray();
        // The expected accuracy falls by 0.05 per step of i, from 1 at i = 0 to 0.8 at i = 4,
        // while linearity stays 1 for all five sets.
        Assert.Equal(new[] { "1", "0.95", "0.9", "0.85", "0.8" }, accuracy.Select(l => l.Substring(11)));
        Assert.Equal(5, UnityEngine.Debug.Lines.Count(l => l == "Linearity : 1"));
    }
}
