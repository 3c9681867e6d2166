/*
 * Plays one whole aptitude run through the player's input commands: name and age entry, the
 * consent form, a round of 6 targets and then a round of 15, and the word pad. It then checks the
 * single form posted at the end. Run drives the run and Round plays each gaze round. The two facts
 * differ only in whether the gaze file holds a point. The first also reads the saved results table
 * back, while the second checks that no table is written.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class BothTests
{
    /// <summary>
    /// Presses X and waits up to 10 s of game time for the round to start. For each of the given
    /// number of targets, it puts the pointer on the target's screen position and holds it for 1.1
    /// s of game time plus 0.3 s of paced real time.
    /// </summary>
    static void Round(int targets)
    {
        Game.Run("key X");
        Assert.True(Game.Until(() => StaticVariableField_For_GazeTest.GameStart, 10));
        Assert.Equal(targets, StaticVariableField_For_GazeTest.TOTALOBJECTNUM);
        for (int i = 0; i < targets; i++)
        {
            // Either prefab may be present, so the lookup tries Target first and BigTarget second.
            var target = GameObject.Find("Target(Clone)") ?? GameObject.Find("BigTarget(Clone)");
            Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
            Game.Wait(1.1f);
            Game.Paced("wait 0.3");
            Game.Run("move 5 5");
        }
    }

    /// <summary>
    /// With eyes, the gaze file gets one point at 640 360; without, it is empty. The 9 targets and
    /// the Right panel set here act as the user's own settings, which the first fact expects to
    /// find again back on the title.
    /// </summary>
    static UnityWebRequest Run(string name, bool eyes)
    {
        Game.Start("TitleScene", "Gaze", eyes ? "640 360\n" : "");
        Game.Run("click Canvas/NameInputField", "type " + name, "click Canvas/AgeInputField", "type 30");
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 9;
        StaticVariableField_For_GazeTest.PanelPos_str = "Right";
        Game.Run("click Canvas/BothGazeAndFollowingTestBtn", "wait 0.1");

        // A new name is asked for consent first; X does nothing until then.
        Assert.True(Game.Find<Canvas>("ConsentFormCanvas").enabled);
        Game.Run("key X", "wait 0.1");
        Assert.NotNull(GameObject.Find("CautionCanvas"));
        Game.Run("click ConsentFormCanvas/AgreeBtn");
        Assert.True(StaticVariableField_For_GazeTest.Agree_bool);
        // Real time before X, as a player takes, so the helper streams by the first target.
        if (eyes) Game.Paced("wait 2");

        Round(6);
        // After the 6-target round, this waits up to 20 s for the count to become 15 and the
        // caution canvas to reappear, before the second round is played.
        Assert.True(Game.Until(() => StaticVariableField_For_GazeTest.TOTALOBJECTNUM == 15 && GameObject.Find("CautionCanvas") != null, 20));
        Game.Wait(3);
        Assert.NotEqual(0f, StaticVariableField_For_GazeTest.Pt_6Panels);
        Round(15);
        Assert.True(Game.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WordPadScene", 20));

        Game.Run("wait 0.2", "key X", "wait 6");
        Assert.True(Manager.EndCountDown);
        // Without eyes nothing is clicked, and the run is left to pass 181 s of game time, beyond
        // the 180 s that the second fact reads as WordPad_InputTime.
        if (eyes)
        {
            var manager = Game.Find<Manager>("ScriptObject");
            // answer is a private instance field read by reflection; ToList makes the loop run
            // over a snapshot of it.
            var answer = (System.Collections.Generic.List<string>)typeof(Manager).GetField("answer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(manager);
            foreach (var kana in answer.ToList())
            {
                // Points at the child of Canvas whose word panel holds this kana, then presses the
                // mouse in paced real time.
                Input.mousePosition = GameObject.Find("Canvas").transform.Cast<Transform>().First(t => t.GetComponent<WordPanelController>()?.thisWord == kana).position;
                Game.Paced("wait 0.04");
                Input.PressMouseButton(0);
                Game.Paced("wait 0.06");
            }
        }
        else Game.Wait(181);
        Assert.True(Game.Until(() => UnityWebRequest.Sent.Count > 0, 5));
        Game.Wait(0.5f);
        // Single fails unless exactly one request was recorded.
        return UnityWebRequest.Sent.Single();
    }

    [Fact]
    public void AptitudeRunGoesThroughBothGazeRoundsAndTheWordPadThenPosts()
    {
        var post = Run("Ken", eyes: true);
        Assert.Equal("https://www.gaze-research.example/gazetest/PreExperimentData/", post.url);
        Assert.Equal(("Ken", "30", "False", "6", "15", "100.000"), (post.fields["Name"], post.fields["Age"], post.fields["Cheating"],
            post.fields["ObjectNum_6Panels"], post.fields["ObjectNum"], post.fields["WordPad_CorrectAnswerRate"]));
        // Distance_6Panels must equal Pd_6Panels formatted with three decimals (N3) in the current
        // culture.
        Assert.Equal(StaticVariableField_For_GazeTest.Pd_6Panels.ToString("N3"), post.fields["Distance_6Panels"]);
        Assert.True(int.Parse(post.fields["WordPad_TotalDistance"]) > 0);
        Assert.Single(Game.Files("WordTest_*.csv"));

        // Each row has any byte order mark stripped before it is split on commas. The table must
        // hold exactly a header row and one data row of the same width.
        var rows = File.ReadAllLines(Path.Combine(Game.Folder, "実験データ.csv")).Select(r => r.TrimStart('\uFEFF').Split(',')).ToArray();
        Assert.Equal(2, rows.Length);
        Assert.Equal(rows[0].Length, rows[1].Length);
        Func<string, string> cell = column => rows[1][Array.IndexOf(rows[0], column)];
        Assert.Equal(("", "Ken", "30", "6", "15"), (rows[0][0], cell("Name"), cell("Age"), cell("ObjectNum_6Panels"), cell("ObjectNum")));
        Assert.Equal(post.fields["TotalScore"], cell("TotalScore"));
        Assert.Equal(post.fields["WordPad_TotalDistance"], cell("WordPad_TotalDistance"));
        Assert.Equal("IndividualsWithDisabilities", rows[0].Last());

        // Back on the title, the user's settings return.
        Game.Run("key T", "wait 0.1");
        Assert.Equal((9, "Right"), (StaticVariableField_For_GazeTest.TOTALOBJECTNUM, StaticVariableField_For_GazeTest.PanelPos_str));
    }

    [Fact]
    public void WithoutEyesTheRunEndsAtTheTimeLimitMarkedAsCheatingAndWritesNoRow()
    {
        var post = Run("Mika", eyes: false);
        // A run with an empty gaze file is expected to count at least three missed-eye detections
        // and to be posted as cheating.
        Assert.True(StaticVariableField_For_GazeTest.NotDetectingEyes_int >= 3);
        Assert.Equal("True", post.fields["Cheating"]);
        Assert.Equal("180", post.fields["WordPad_InputTime"].Substring(0, 3));
        Assert.False(File.Exists(Path.Combine(Game.Folder, "実験データ.csv")));
    }
}
