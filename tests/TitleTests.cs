/*
 * Exercises the title scene: the name and age fields that unlock the combined test, the values
 * restored on return, and the buttons that set the play mode and load the gaze scene. It also
 * covers the option canvas, the word-loop slider and field, and the ranking and score graph built
 * from the ranking file. The play settings are shared static fields that the title, the gaze scene
 * and these tests all read and write, so each test sets what it needs after Game.Start. The
 * combined mode overrides those settings for its run, and the title puts the player's own choices
 * back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// The highlight and dimmed colours compared against button images and labels.
    /// </summary>
    static readonly Color on = new Color(1, 1, 1), off = new Color(0.5f, 0.5f, 0.5f);
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    [Fact]
    public void TitleKeepsNameAgeAndToggleAndItsButtonsStartTheTests()
    {
        Game.Start("TitleScene");
        Game.Run("wait 0.1", "click Canvas/NameInputField", "type Taro", "wait 0.1");
        var experiment = Game.Find<Button>("Canvas/BothGazeAndFollowingTestBtn");
        // With only a name entered, the combined test button stays disabled and dimmed; typing an
        // age enables it.
        Assert.False(experiment.enabled);
        Assert.Equal(off, experiment.GetComponent<Image>().color);
        Game.Run("click Canvas/AgeInputField", "type 20", "wait 0.1");
        Assert.True(experiment.enabled);
        Assert.Equal(on, experiment.GetComponentInChildren<TMP_Text>().color);
        Game.Run("click Canvas/DisabilitiesToggle", "wait 0.1");
        Assert.True(StaticVariableField_For_GazeTest.DisabilitiesEnabled);

        // Everything comes back on the next load.
        StaticVariableField_For_GazeTest.PlayerName = StaticVariableField_For_GazeTest.PlayerAge = "";
        // The name and age statics were just blanked, so the values seen after returning must be
        // restored from somewhere other than these two fields.
        Game.Run("click Canvas/WordInputBtn", "wait 0.1");
        Assert.Equal("WordPadScene", Scene);
        Engine.LoadScene("TitleScene");
        Game.Wait(0.1f);
        Assert.Equal("Taro", Game.Find<TMP_InputField>("Canvas/NameInputField").text);
        Assert.Equal("20", StaticVariableField_For_GazeTest.PlayerAge);
        Assert.True(Game.Find<Toggle>("Canvas/DisabilitiesToggle").isOn);
        Assert.True(Game.Find<Button>("Canvas/BothGazeAndFollowingTestBtn").enabled);
        // A click selects the restored name, so a new one replaces it.
        Game.Run("click Canvas/NameInputField", "type Jiro");
        Assert.Equal("Jiro", StaticVariableField_For_GazeTest.PlayerName);

        Game.Run("click Canvas/GazeFollowingTestBtn", "wait 0.1");
        // Each start button sets PlayMode and loads the gaze scene.
        Assert.Equal(("Following", "GazeTestScene"), (StaticVariableField_For_GazeTest.PlayMode, Scene));
        Engine.LoadScene("TitleScene");
        Game.Run("click Canvas/BothGazeAndFollowingTestBtn", "wait 0.1");
        Assert.Equal(("Both", "GazeTestScene"), (StaticVariableField_For_GazeTest.PlayMode, Scene));

        // T brings the title canvas back from any view; Esc quits.
        StaticVariableField_For_GazeTest.PlayMode = "Gaze";
        Engine.LoadScene("TitleScene");
        Game.Run("click Canvas/RankingBtn");
        // Opening the ranking hides the main canvas. T must both show it again and hide the
        // ranking canvas.
        Assert.False(Game.Find<Canvas>("Canvas").enabled);
        Game.Run("key T");
        Assert.True(Game.Find<Canvas>("Canvas").enabled);
        Assert.False(Game.Find<Canvas>("RankingCanvas").enabled);
        Game.Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BothRunForcesItsSettingsAndTheTitleRestoresThem()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 9;
        StaticVariableField_For_GazeTest.PanelPos_str = "Right";
        StaticVariableField_For_GazeTest.PanelTextureName = "Shiba";
        StaticVariableField_For_GazeTest.DestroyAnimationFlag = true;
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 10;
        StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = 7;
        StaticVariableField_For_GazeTest.PlayMode = "Both";
        Engine.LoadScene("GazeTestScene");
        // Loading the gaze scene in Both mode replaces all six settings with fixed values for the
        // combined run.
        Assert.Equal((6, "6", "Default", false, 5, 1), (StaticVariableField_For_GazeTest.TOTALOBJECTNUM, StaticVariableField_For_GazeTest.PanelPos_str,
            StaticVariableField_For_GazeTest.PanelTextureName, StaticVariableField_For_GazeTest.DestroyAnimationFlag,
            StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING, StaticVariableField_For_GazeTest.WORD_LOOPCOUNT));
        Engine.LoadScene("TitleScene");
        // Returning to the title brings back each value set before the run, including the follower
        // count and the loop count.
        Assert.Equal((9, "Right", "Shiba", true, 10, 7), (StaticVariableField_For_GazeTest.TOTALOBJECTNUM, StaticVariableField_For_GazeTest.PanelPos_str,
            StaticVariableField_For_GazeTest.PanelTextureName, StaticVariableField_For_GazeTest.DestroyAnimationFlag,
            StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING, StaticVariableField_For_GazeTest.WORD_LOOPCOUNT));
    }

    static Color OptionColor(string button) => Game.Find<Image>("OptionCanvas/" + button).color;

    [Fact]
    public void OptionsSetTheirValueAndHighlightOneButtonPerGroup()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 7;
        Game.Start("TitleScene");
        // The value is set again after Game.Start and the title is reloaded, so the option canvas
        // is built while the value is 7.
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 7;
        Engine.LoadScene("TitleScene");
        Game.Run("click Canvas/OptionBtn");
        Assert.True(Game.Find<Canvas>("OptionCanvas").enabled);
        // On opening, the buttons matching the current settings are highlighted: 7 followers and
        // the 15-target layout.
        Assert.Equal(new Color(1, 1, 1), OptionColor("FollowTarget7Btn"));
        Assert.Equal(new Color(1, 1, 1), OptionColor("15Btn"));

        // 9LBtn sets nine targets on the left. Each other click sets one setting.
        Game.Run("click OptionCanvas/9LBtn", "click OptionCanvas/FlowerTargetBtn", "click OptionCanvas/AnimationONBtn", "click OptionCanvas/FollowTarget10Btn");
        Assert.Equal((9, "Left", "Flower", true, 10), (StaticVariableField_For_GazeTest.TOTALOBJECTNUM, StaticVariableField_For_GazeTest.PanelPos_str,
            StaticVariableField_For_GazeTest.PanelTextureName, StaticVariableField_For_GazeTest.DestroyAnimationFlag,
            StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING));
        var groups = new[]
        {
            new[] { "15Btn", "9LBtn", "9CBtn", "9RBtn", "6Btn", "4LBtn", "4CBtn", "4RBtn" },
            new[] { "DefaultTargetBtn", "NarutoTargetBtn", "FlowerTargetBtn", "ShibaTargetBtn" },
            new[] { "AnimationONBtn", "AnimationOFFBtn" },
            new[] { "FollowTarget3Btn", "FollowTarget5Btn", "FollowTarget7Btn", "FollowTarget10Btn" },
        };
        var chosen = new[] { "9LBtn", "FlowerTargetBtn", "AnimationONBtn", "FollowTarget10Btn" };
        // In each group only the clicked button may show the highlight colour.
        for (int g = 0; g < groups.Length; g++)
            Assert.Equal(new[] { chosen[g] }, groups[g].Where(b => OptionColor(b) == new Color(1, 1, 1)));
        Game.Run("click OptionCanvas/OptionBackBtn");
        Assert.True(Game.Find<Canvas>("Canvas").enabled);
    }

    [Fact]
    public void WordLoopCountFollowsTheSliderAndTheClampedTextField()
    {
        Game.Start("TitleScene");
        Game.Wait(0.1f);
        var slider = Game.Find<Slider>("OptionCanvas/WordLoopSlider");
        var field = Game.Find<TMP_InputField>("OptionCanvas/WordLoopInputField");
        // Both controls start at a loop count of 5.
        Assert.Equal(("5", 5f), (field.text, slider.value));
        // Setting the slider from code updates both the loop count and the field text.
        slider.value = 3;
        Assert.Equal((3, "3"), (StaticVariableField_For_GazeTest.WORD_LOOPCOUNT, field.text));
        Game.Run("click Canvas/OptionBtn", "click OptionCanvas/WordLoopInputField", "type 12");
        // Typed values are clamped to 1 to 10: 12 becomes 10, and after clearing, 0 becomes 1,
        // with the slider following each time.
        Assert.Equal((10, "10", 10f), (StaticVariableField_For_GazeTest.WORD_LOOPCOUNT, field.text, slider.value));
        field.text = "";
        Game.Run("type 0");
        Assert.Equal((1, "1", 1f), (StaticVariableField_For_GazeTest.WORD_LOOPCOUNT, field.text, slider.value));
        // A non-numeric entry leaves the count at 1 and logs "Errrorrr".
        Game.Run("type x");
        Assert.Equal(1, StaticVariableField_For_GazeTest.WORD_LOOPCOUNT);
        Assert.Contains("Errrorrr", UnityEngine.Debug.Lines);
    }

    static void Output(string name, float score)
    {
        var go = new GameObject("Result", typeof(OutputResult));
        // A fresh OutputResult is stepped one 0.02 s frame so its startup runs before Output
        // writes a score.
        Engine.Step(0.02f);
        go.GetComponent<OutputResult>().Output(name, score);
    }

    [Fact]
    public void RankingIsKeptSortedAndShownAsTop5AndAScoreGraph()
    {
        Game.Start("TitleScene");
        // The log folder must exist before any score is written to it.
        Directory.CreateDirectory(Path.Combine(Game.Folder, "log"));
        // A second score in the same scene keeps the first.
        var first = new GameObject("Result", typeof(OutputResult));
        Engine.Step(0.02f);
        first.GetComponent<OutputResult>().Output("A", 80);
        // The blank name is stored as "No Name", as the sorted rows below show.
        first.GetComponent<OutputResult>().Output("", 90);
        // A culture with a decimal comma writes and reads the same columns.
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // Under de-DE the decimal separator is a comma, which would collide with the file's comma
        // separator if the score were written in that culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Output("C", 70.5f);
            Output("B", 80);
        }
        finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        var path = Path.Combine(Game.Folder, "log/RankingData.inf");
        var rows = File.ReadAllLines(path);
        Assert.Equal("PlayerName,Score,PlayTime", rows[0].TrimStart('\uFEFF'));
        // Rows are sorted by score, highest first. The tie at 80 keeps A, written first, ahead of
        // B, and 70.5 is written with a point.
        Assert.Equal(new[] { "No Name,90", "A,80", "B,80", "C,70.5" }, rows.Skip(1).Select(r => string.Join(",", r.Split(',').Take(2))));
        // A line with no comma, such as a blank one, is passed over.
        File.AppendAllText(path, "\n");

        Engine.LoadScene("TitleScene");
        Game.Wait(0.1f);
        var names = Game.Find<TMP_Text>("RankingCanvas/PlayerNameText").text;
        // Only four players exist, so the fifth of the top five shows a dash placeholder.
        Assert.Equal(new[] { "1. No Name", "2. A", "3. B", "4. C", "5. ---------------" }, names.Split('\n').Where(l => l != ""));
        Assert.Contains("Score : 90.00", Game.Find<TMP_Text>("RankingCanvas/ScoreText").text);
        Game.Run("click Canvas/ScoreGraphBtn");
        Assert.True(Game.Find<Canvas>("ScoreGraphCanvas").enabled);
        var bars = GameObject.Find("ScoreGraphCanvas/ScoreBars").transform.Cast<Transform>().ToList();
        // Bar k stands for score 40 + k, as bars[80 - 40] shows, so 61 bars cover scores 40 to
        // 100, each 14.83 units apart.
        Assert.Equal(61, bars.Count);
        Assert.Equal(14.83f * 60, bars[60].localPosition.x - bars[0].localPosition.x, 2);
        // Two entries scored 80, and the height scale is 4.5 per entry, giving 9.
        Assert.Equal(2 * 4.5f, bars[80 - 40].localScale.y, 3);
        // The bar for 80 is tinted (1, 0.6, 0.6).
        Assert.Equal(new Color(1, 0.6f, 0.6f), bars[80 - 40].GetComponent<Image>().color);
        Assert.Equal("10", Game.Find<TMP_Text>("ScoreGraphCanvas/NumOfPeopleText").text.Split('\n')[0]);
        Game.Run("click ScoreGraphCanvas/ScoreGraphBackBtn");
        Assert.True(Game.Find<Canvas>("Canvas").enabled);
    }
}
