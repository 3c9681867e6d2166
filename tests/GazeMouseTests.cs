using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Cursor = System.Windows.Forms.Cursor;
using Point = System.Drawing.Point;

public class GazeMouseTests
{
    /// <summary>Frames in real time, as the helper runs in real time, until the condition holds.</summary>
    static bool RealTime(Func<bool> condition, float seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (condition()) return true;
            Thread.Sleep(20);
            Engine.Step(Player.Program.STEP);
        }
        return condition();
    }

    static int Count(string line) { lock (UnityEngine.Debug.Lines) return UnityEngine.Debug.Lines.Count(l => l == line); }

    [Fact]
    public void XTurnsTheGazeMouseOnAndOffAndReturnClosesTheHelper()
    {
        Game.Start("GazeTestScene", "Gaze", "300 200\n");
        Game.Wait(0.05f);
        var gazeMouse = GameObject.Find("GazeMouse(Clone)").GetComponent<Exe_Awake>();
        // The helper's StartUp is answered with mouse_off, so the pointer stays where it is.
        Assert.True(RealTime(() => Count("No!") == 1));
        Cursor.Position = new Point(5, 5);
        RealTime(() => false, 0.5f);
        Assert.Equal(new Point(5, 5), Cursor.Position);

        Game.Run("key X");
        Assert.Null(GameObject.Find("CautionCanvas"));
        Assert.True(RealTime(() => Cursor.Position == new Point(300, 200)));
        Assert.True(RealTime(() => Exe_Awake.DetectingEyes_bool));

        Game.Run("key X");
        Assert.True(RealTime(() => Count("No!") == 2));
        Cursor.Position = new Point(5, 5);
        RealTime(() => false, 0.5f);
        Assert.Equal(new Point(5, 5), Cursor.Position);

        // A scene load turns it off as well.
        Game.Run("key X");
        Assert.True(RealTime(() => Cursor.Position == new Point(300, 200)));
        Engine.LoadScene("TitleScene");
        Assert.True(RealTime(() => Count("No!") == 3));

        // No "10" lines are noted while it is off: each second without them is logged.
        Game.Wait(2.5f);
        Assert.Contains("false", UnityEngine.Debug.Lines);
        Game.Run("key Return");
        Assert.Null(typeof(Exe_Awake).GetField("cmdprocess", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gazeMouse));

        // Process raises the exit handler when it sees the closed helper's end late; the game carries on.
        typeof(Exe_Awake).GetMethod("cmdprocess_Exited", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(gazeMouse, new object[] { null, EventArgs.Empty });
        var logged = Count("false");
        Game.Wait(1.5f);
        Assert.True(Count("false") > logged);

        // X and a scene load pass over the closed helper.
        Engine.LoadScene("GazeTestScene");
        Game.Wait(0.1f);
        Game.Run("key X");
        Engine.LoadScene("TitleScene");
        Game.Wait(0.1f);
        lock (UnityEngine.Debug.Lines) Assert.DoesNotContain(UnityEngine.Debug.Lines, l => l.Contains("NullReferenceException"));
    }

    [Fact]
    public void ANewPlayerMustAgreeBeforeXWorksAndDisagreeingGoesBackToTheTitle()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.PlayerName = "Someone-" + Guid.NewGuid();
        StaticVariableField_For_GazeTest.PlayMode = "Both";
        Engine.LoadScene("GazeTestScene");
        Game.Wait(0.1f);
        Assert.True(Game.Find<Canvas>("ConsentFormCanvas").enabled);
        Game.Run("key X", "wait 0.1");
        Assert.NotNull(GameObject.Find("CautionCanvas"));
        var helper = ((Process)typeof(Exe_Awake).GetField("cmdprocess", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(GameObject.Find("GazeMouse(Clone)").GetComponent<Exe_Awake>())).Id;
        Game.Run("click ConsentFormCanvas/NonAgreeBtn", "wait 0.05");
        Assert.Equal("TitleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(StaticVariableField_For_GazeTest.Agree_bool);

        // The game's end tears the scene down, and the kept gaze mouse closes its helper.
        Engine.TearDown();
        Assert.True(SpinWait.SpinUntil(() => !System.IO.Directory.Exists("/proc/" + helper), 5000));
    }
}
