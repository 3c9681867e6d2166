/*
 * Plays a short four-target gaze run through the shared game driver and checks the three outputs
 * it leaves: the gaze sample CSV, the heat map and line PNGs, and the result PDF. The PDF is
 * inspected through the pdftotext and pdfimages command-line tools.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

public class ReportTests
{
    static string Poppler(string tool, string arguments)
    {
        var p = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        // Reading all of standard output before WaitForExit keeps the child from blocking on a
        // full pipe while the test waits for it to exit.
        var text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }

    [Fact]
    public void GazeRunLogsTheSamplesDrawsTheHeatMapAndWritesThePdf()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 4;
        StaticVariableField_For_GazeTest.PanelPos_str = "4Left";
        GazeTestTests.PlayGazeTest();

        var csv = File.ReadAllLines(Game.Files("GazeData_*.csv").Single());
        var samples = csv.Skip(1).Select(l => l.Split(',').Select(float.Parse).ToArray()).ToArray();
        // The header is width, height, sample count and a final 30. A leading byte order mark is
        // trimmed before comparing.
        Assert.Equal("1280,720," + samples.Length + ",30", csv[0].TrimStart('\uFEFF'));
        Assert.Equal(0.02f, samples[0][0], 3);
        // Column 0 must rise strictly from each sample to the next.
        Assert.True(samples.Zip(samples.Skip(1), (a, b) => b[0] > a[0]).All(x => x));

        // Moved under log/GazeData with the mode in their names.
        using (var heat = new Bitmap(Game.Files("*_Gaze_Heatmap.png").Single()))
        using (var line = new Bitmap(Game.Files("*_Gaze_Line.png").Single()))
        {
            Assert.Equal(new Size(1280, 720), heat.Size);
            // The (x, y) pair seen most often among the samples should sit under the hottest part
            // of the heat map.
            var dense = samples.GroupBy(s => (s[1], s[2])).OrderByDescending(g => g.Count()).First().Key;
            // Sample y counts upward while bitmap rows count down from the top, so row 719 - y of
            // the 720-row image matches it.
            var hot = heat.GetPixel((int)dense.Item1, 719 - (int)dense.Item2);
            Assert.True(hot.A > 150 && hot.R > 200, hot.ToString());
            Assert.Equal(0, heat.GetPixel(5, 5).A);
            var a = samples[samples.Length / 2];
            // A point from mid-run must lie on a fully opaque part of the line image, while the
            // corner at (5, 5) stays fully transparent.
            Assert.Equal(255, line.GetPixel((int)a[1], 719 - (int)a[2]).A);
            Assert.Equal(0, line.GetPixel(5, 5).A);
        }
        Assert.Equal(new[] { 1280, 720 }, new[] { GazeView.ReadPng(Game.Files("*_Gaze_Line.png")[0]).width, GazeView.ReadPng(Game.Files("*_Gaze_Line.png")[0]).height });

        var pdf = Game.Files("Result-*.pdf").Single();
        var text = Poppler("pdftotext", "-layout \"" + pdf + "\" -");
        Assert.Contains("注視", text);
        Assert.Contains("No Name", text);
        Assert.Contains("Score : " + StaticVariableField_For_GazeTest.TotalScore.ToString("N2"), text);
        Assert.Contains("Object4", text);
        Assert.Contains("All", text);
        // Page 2: the two captures, scaled to 585x329.
        var images = Poppler("pdfimages", "-list \"" + pdf + "\"").Split('\n').Select(l => l.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            .Where(f => f.Length > 4 && f[2] == "image").ToArray();
        Assert.Equal(2, images.Length);
        Assert.All(images, f => Assert.Equal(new[] { "2", "585", "329" }, new[] { f[0], f[3], f[4] }));
    }
}
