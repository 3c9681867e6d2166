/*
 * Starts the helper executable as a child process fed with a temporary gaze file, then talks to it
 * over standard input and output and checks where it moves the system cursor. Helper owns the
 * process and queues its trimmed output lines. WaitFor consumes that queue, so each test waits for
 * lines in the order the helper prints them. Tests end by sending "exit" or closing input and
 * require the process to end within 10 s; Dispose kills it otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class HelperTests
{
    // The built helper, beside its native stand-ins: tests/bin/<Config>/net48 -> 002_.../bin/<Config>/net48
    public static string HelperDir
    {
        get
        {
            // BaseDirectory ends in a separator, which is trimmed so that Parent is the
            // configuration folder rather than net48 itself.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // Four levels up from net48 reaches the folder holding both projects. The helper build
            // is taken from the same configuration as the tests.
            return Path.GetFullPath(Path.Combine(bin.FullName, "../../../../002_MinimalGazeDataStream/bin", bin.Parent.Name, "net48"));
        }
    }

    class Helper : IDisposable
    {
        public readonly Process Process;
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

        // With a dpi the helper gets a display of its own at that DPI.
        public Helper(string gaze, string arguments, int dpi = 0)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, gaze);
            var exe = Path.Combine(HelperDir, "MinimalGazeDataStream.exe");
            // Without a dpi the helper runs under mono directly. With one, xvfb-run -a picks a
            // free display number and starts that server at the requested DPI.
            var info = dpi == 0 ? new ProcessStartInfo("mono", exe + " " + arguments)
                                : new ProcessStartInfo("xvfb-run", "-a -s \"-dpi " + dpi + "\" mono " + exe + " " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            // The gaze file path reaches the helper only through this environment variable.
            info.EnvironmentVariables["EYEX_GAZE_FILE"] = file;
            Process = new Process { StartInfo = info };
            // Null Data marks the end of the stream and is skipped. Other lines are trimmed, so
            // comparisons ignore surrounding whitespace.
            Process.OutputDataReceived += (s, e) => { if (e.Data != null) Lines.Add(e.Data.Trim()); };
            Process.Start();
            Process.BeginOutputReadLine();
        }

        public void WaitFor(string line)
        {
            // Lines that do not match are taken and dropped. The 20 s timeout applies per line, so
            // a helper that keeps printing other lines never times out here.
            while (Lines.TryTake(out var got, 20000))
                if (got == line) return;
            throw new TimeoutException("no line " + line);
        }

        public void Send(string line) { Process.StandardInput.WriteLine(line); }

        public void Dispose()
        {
            if (!Process.HasExited) Process.Kill();
        }
    }

    static void Settle(Helper helper)
    {
        // Waiting for twenty "10" lines lets the helper run many cycles after start, so the cursor
        // checked next is past its first moves.
        for (int i = 0; i < 20; i++) helper.WaitFor("10");
    }

    [Fact]
    public void MovesTheCursorToTheAverageOfTheLastNGazePoints()
    {
        using (var helper = new Helper("100 200\n301 400\n500 611\n", "3"))
        {
            helper.WaitFor("StartUp");
            Settle(helper);
            // With N = 3 the expected point is the mean of the three samples, truncated: (100 +
            // 301 + 500) / 3 = 300.33 gives 300, and (200 + 400 + 611) / 3 = 403.67 gives 403.
            Assert.Equal(new Point(300, 403), Cursor.Position);
            // The end of its input ends the helper.
            helper.Process.StandardInput.Close();
            Assert.True(helper.Process.WaitForExit(10000));
        }
    }

    [Fact]
    public void MouseOffStopsTheCursorAndMouseOnResumesIt()
    {
        using (var helper = new Helper("50 60\n", "1"))
        {
            helper.Send("mouse_off");
            // Each switch is confirmed by its own reply line, "1" after mouse_off and "0" after
            // mouse_on, before the cursor is moved or checked.
            helper.WaitFor("1");
            Cursor.Position = new Point(5, 5);
            Settle(helper);
            Assert.Equal(new Point(5, 5), Cursor.Position);
            helper.Send("mouse_on");
            helper.WaitFor("0");
            Settle(helper);
            Assert.Equal(new Point(50, 60), Cursor.Position);
            helper.Send("exit");
            Assert.True(helper.Process.WaitForExit(10000));
        }
    }

    [Fact]
    public void StartUpPrintsTheWelcomeAndTheDisplayDpi()
    {
        // Short-lived processes end around it while the start-up report lists them.
        var churn = Process.Start("sh", "-c \"while :; do sleep 0.01; done\"");
        try
        {
            for (int i = 0; i < 3; i++)
                using (var helper = new Helper("1 1\n", "", 144))
                {
                    helper.WaitFor("Welcome to EyeMoT.");
                    // Take blocks with no timeout and must return the very next line, so the DPI
                    // report has to follow the welcome line directly.
                    Assert.Equal("Dpi_x = 144", helper.Lines.Take());
                    helper.WaitFor("30");
                    helper.WaitFor("StartUp");
                    helper.WaitFor("10");
                    helper.Send("exit");
                    Assert.True(helper.Process.WaitForExit(10000));
                }
        }
        finally { churn.Kill(); }
    }
}
