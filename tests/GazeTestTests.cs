/*
 * Drives a whole gaze test through the game by moving the pointer onto each target in turn. It
 * then checks the written CSV, the results screen, the ranking file and the upload against figures
 * the test works out itself. PlayGazeTest is shared with the report tests: it starts the run from
 * the title, uses NextTarget to find the current target on screen and Rest to hold the pointer
 * there with small random jitter. It returns only after both PDF canvases exist. The main test
 * then parses the CSV's "Skills", "Calculation", "Object_" and per-target "G_" and "O_" rows, and
 * rebuilds each skill score from the raw samples.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class GazeTestTests
{
    /// <summary>
    /// The seed is fixed, so the jitter, and with it the logged samples, is the same on every run.
    /// </summary>
    static readonly System.Random jitter = new System.Random(7);

    /// <summary>The next target to look at (they go in the order they were made), as a screen point.</summary>
    static Vector3 NextTarget()
    {
        // Find returns the first match, so this relies on the current target, or its big variant,
        // being the one present. If neither exists, target is null and the next line throws.
        var target = GameObject.Find("Target(Clone)") ?? GameObject.Find("BigTarget(Clone)");
        return Camera.main.WorldToScreenPoint(target.transform.position);
    }

    static void Rest(Vector3 p, float seconds)
    {
        // Steps of 0.1 give about seconds times 10 moves, e.g. 16 for a 1.6 s dwell, each followed
        // by an 0.08 s wait.
        for (float t = 0; t < seconds; t += 0.1f)
        {
            // Next(-5, 6) yields -5 to 5, so every point lands within 5 px of the target on each
            // axis. InvariantCulture keeps the command text free of culture-specific formatting.
            Game.Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", (int)p.x + jitter.Next(-5, 6), (int)p.y + jitter.Next(-5, 6)));
            Game.Wait(0.08f);
        }
    }

    /// <summary>
    /// leaveEarly is the index of the target whose dwell is interrupted. The default -1 matches no
    /// index, so every target gets one uninterrupted 1.6 s dwell.
    /// </summary>
    internal static void PlayGazeTest(int leaveEarly = -1)
    {
        Game.Run("click Canvas/GazeTestBtn", "wait 0.1", "key X");
        // Fails the test if the game has not flagged its start within the 10 allowed by Until.
        Assert.True(Game.Until(() => StaticVariableField_For_GazeTest.GameStart, 10));
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            var p = NextTarget();
            if (i == leaveEarly)
            {
                // For the early-left target the pointer dwells 0.8 s, moves to the corner at (5,
                // 5) for 0.3 s, then comes back for the full 1.6 s dwell below.
                Rest(p, 0.8f);
                Game.Run("move 5 5", "wait 0.3");
            }
            Rest(p, 1.6f);
        }
        // Both PDF canvases must be flagged before the results are read. The fixed 5 s wait after
        // that lets later steps run before callers inspect any files.
        Assert.True(Game.Until(() => StaticVariableField_For_GazeTest.CreatedPDFCanvas && StaticVariableField_For_GazeTest.CreatedPDF_HeatMapCanvas, 20));
        Game.Wait(5);
    }

    /// <summary>
    /// Invariant parsing matches the CSV's '.' decimal separator whatever the test machine's
    /// culture.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    [Fact]
    public void GazeTestRunsFromTheTitleToItsResults()
    {
        Game.Start("TitleScene");
        Game.Run("click Canvas/NameInputField", "type Hanako");
        PlayGazeTest(leaveEarly: 0);

        Assert.Equal("GazeTestScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(15, StaticVariableField_For_GazeTest.ObjectCount);
        var csv = File.ReadAllLines(Game.Files("GazeTest_*.csv").Single());
        // Values sit two lines below each section heading. The five Skills values are compared at
        // the end, in this order.
        var skills = csv[Array.IndexOf(csv, "Skills") + 2].Split(',').Select(F).ToArray();
        var calc = csv[Array.IndexOf(csv, "Calculation") + 2].Split(',').Select(F).ToArray();
        // calc[8] is the radius that every per-target stability and accuracy term below is divided
        // by.
        float radius = calc[8];
        // Each Object_ row loses its label column, and its columns 3 and 4 are read below as the
        // target's x and y.
        var data = csv.Where(l => l.StartsWith("Object_")).Select(l => l.Split(',').Skip(1).Select(F).ToArray()).ToArray();
        // Rows are numbered from 1 in the file, so index i maps to "G_(i+1),". The trailing comma
        // stops G_1 from also matching G_10 to G_15.
        Func<string, int, float[][]> samples = (kind, i) => csv.Where(l => l.StartsWith(kind + "_" + (i + 1) + ","))
            .Select(l => l.Split(',').Skip(1).Select(F).ToArray()).ToArray();

        // The target left early keeps only the second dwell: 1.0 s of samples after the first 0.2 s.
        Assert.InRange(samples("G", 0).Length, 40, 52);

        // Our own figures from the same samples.
        float ps = 0, pa = 0, pl = 0, path = 0;
        for (int i = 0; i < 15; i++)
        {
            var g = samples("G", i);
            // Stability: sd is the root mean squared distance of the G samples from their
            // centroid. With radius 100 and sd 20 the term is (100 - 20) / 100 = 0.8.
            float cx = g.Average(s => s[0]), cy = g.Average(s => s[1]);
            float sd = (float)Math.Sqrt(g.Average(s => (s[0] - cx) * (s[0] - cx) + (s[1] - cy) * (s[1] - cy)));
            ps += Math.Min(1, (radius - sd) / radius);
            // Accuracy: the centroid-to-target distance is scaled against the radius. A centroid
            // 130 off with radius 100 gives -0.3, which the next line lifts to 0.01 rather than 0.
            float a = (radius - (float)Math.Sqrt((cx - data[i][3]) * (cx - data[i][3]) + (cy - data[i][4]) * (cy - data[i][4]))) / radius;
            pa += Math.Min(1, a < 0 ? 0.01f : a);
            var o = samples("O", i);
            float ox = o.Average(s => s[0]), oy = o.Average(s => s[1]);
            float cov = o.Average(s => (s[0] - ox) * (s[1] - oy));
            // r is the Pearson correlation of the O samples' x and y. Zero covariance, such as all
            // points on one horizontal line, counts as 1.
            float r = cov == 0 ? 1 : cov / (float)Math.Sqrt(o.Average(s => (s[0] - ox) * (s[0] - ox)) * o.Average(s => (s[1] - oy) * (s[1] - oy)));
            pl += Math.Min(1, Math.Abs(r));
            // The path only sums steps inside each target's O samples, so jumps between targets
            // are not counted.
            for (int j = 1; j < o.Length; j++) path += (float)Math.Sqrt(Math.Pow(o[j][0] - o[j - 1][0], 2) + Math.Pow(o[j][1] - o[j - 1][1], 2));
        }
        Assert.Equal(Math.Min(1, pl / 15), skills[0], 3);
        Assert.Equal(Math.Min(1, ps / 15), skills[1], 3);
        Assert.Equal(Math.Min(1, pa / 15), skills[2], 3);
        // Speed is compared with 1.2 s per target, e.g. a GameTime of 24 gives 1.2 * 15 / 24 =
        // 0.75.
        Assert.Equal(Math.Min(1, 1.2f * 15 / StaticVariableField_For_GazeTest.GameTime), skills[3], 3);
        var start = samples("O", 0)[0];
        // The shortest route is the straight line from the first O sample to the first target plus
        // 14 gaps of ObjectDistance between the 15 targets. Its ratio to the walked path is
        // checked only to two places.
        float min = 14 * StaticVariableField_For_GazeTest.ObjectDistance
            + (float)Math.Sqrt(Math.Pow(data[0][3] - start[0], 2) + Math.Pow(data[0][4] - start[1], 2));
        Assert.Equal(Math.Min(1, min / path), skills[4], 2);

        // The results screen, the total score, the ranking entry and the post.
        float total = skills[0] * 25 + skills[1] * 25 + skills[2] * 25 + skills[3] * 10 + skills[4] * 15;
        // The weights 25, 25, 25, 10 and 15 add to 100, so a run with every skill at 1 scores 100.
        Assert.Equal(total, StaticVariableField_For_GazeTest.TotalScore, 2);
        Assert.Equal("スコア : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2"), Game.Find<TMP_Text>("ParamCanvas/ScoreText_1").text);
        Assert.Equal(skills[1], Game.Find<Slider>("ParamCanvas/ParamSlider1").value, 3);
        // ParamText1 shows skill 1 as a percentage with one decimal, e.g. 0.8 becomes "80.0%".
        Assert.Equal((skills[1] * 100f).ToString("N1") + "%", Game.Find<TMP_Text>("ParamCanvas/ParamText1").text);
        Assert.StartsWith("タイム : ", Game.Find<TMP_Text>("ParamCanvas/TimeText").text);
        // Only direct children of ParamCanvas are taken, in sibling order, so the tiles must read
        // 1 to 15 in the order they sit in the hierarchy.
        var tiles = GameObject.Find("ParamCanvas").transform.Cast<Transform>().Where(t => t.name == "OrderOfGazeTile(Clone)");
        Assert.Equal(Enumerable.Range(1, 15).Select(n => n.ToString()), tiles.Select(t => t.GetComponentInChildren<Text>().text));
        // Row 0 is taken as the header, so the first ranking entry must carry the typed name.
        Assert.StartsWith("Hanako,", File.ReadAllLines(Path.Combine(Game.Folder, "log/RankingData.inf"))[1]);
        var post = UnityEngine.Networking.UnityWebRequest.Sent.Single();
        Assert.Equal("https://www.results.example/gaze/GazeTestGame/", post.url);
        Assert.Equal(total.ToString("N3"), post.fields["TotalScore"]);
        // The upload must be attempted exactly once, with the score formatted to three places, and
        // must end with its error set.
        Assert.NotNull(post.error);
        Assert.Equal(3, StaticVariableField_For_GazeTest.LineRendererList.Count);
        Assert.True(StaticVariableField_For_GazeTest.CreatedParam);
    }
}
