/*
 * Drives the word pad scene, where kana panels are picked by pointing at them. It covers the whole
 * round from countdown to results and log, and a single kana key's dwell-to-type timing with its
 * vibration output. Panels are found by the kana they carry, and Click and Dwell both finish by
 * parking the pointer at (5, 5) so the next hover starts fresh. Private state of Manager and
 * BGMController is read by reflection through Field, while Manager's static lists are read
 * directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class WordPadTests
{
    /// <summary>
    /// Reads a non-public instance field by name. A missing field makes GetField return null, and
    /// the call then throws.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    /// <summary>
    /// Only direct children of Canvas are searched, and the first panel with a matching thisWord
    /// wins.
    /// </summary>
    static Transform Panel(string kana) => GameObject.Find("Canvas").transform.Cast<Transform>()
        .First(t => t.GetComponent<WordPanelController>() != null && t.GetComponent<WordPanelController>().thisWord == kana);

    static void Click(string kana)
    {
        // Moves the pointer onto the panel and presses the button, so the pick does not wait on
        // dwell time.
        Input.mousePosition = Panel(kana).position;
        Input.PressMouseButton(0);
        Game.Wait(0.1f);
        Game.Run("move 5 5", "wait 0.1");
    }

    static void Dwell(string kana, float seconds)
    {
        Input.mousePosition = Panel(kana).position;
        Game.Wait(seconds);
        Game.Run("move 5 5", "wait 0.1");
    }

    [Fact]
    public void WordPadDealsTargetsTimesRightPicksAndWritesItsLog()
    {
        Game.Start("TitleScene");
        StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = 1;
        StaticVariableField_For_GazeTest.Agree_bool = true;
        Game.Run("click Canvas/WordInputBtn", "wait 0.1");
        // The countdown and the picks run in real time, as the helper does, so the clicks find the eyes seen.
        Game.Paced("key X", "wait 6");
        Assert.True(Manager.EndCountDown);
        Assert.Equal(46, GameObject.Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "WordPanel(Clone)"));
        var manager = Game.Find<Manager>("ScriptObject");
        var answer = Field<List<string>>(manager, "answer");
        Assert.Equal(10, answer.Count);
        Assert.Equal(string.Concat(answer), Game.Find<TMP_Text>("Canvas/AnswerText").text);
        Player.Program.Paced = true;
        // Every word but the sixth gets a wrong click first. The fourth also gets a 0.8 s dwell on
        // its answer before that, and the third is picked by a 1.4 s dwell instead of a click.
        // That makes 9 wrong and 10 right picks, the 19 rows checked below.
        for (int i = 0; i < 10; i++)
        {
            // Any kana other than the answer works as a wrong pick; "あ" is used unless it is the
            // answer.
            var wrong = answer[i] == "あ" ? "い" : "あ";
            if (i == 3) Dwell(answer[i], 0.8f);
            if (i != 5) Click(wrong);
            if (i == 2) Dwell(answer[i], 1.4f);
            else Click(answer[i]);
        }
        Player.Program.Paced = false;
        Assert.False(StaticVariableField_For_GazeTest.Cheating_bool);
        var times = Field<List<float>>(manager, "answer_time");
        var rows = File.ReadAllLines(Game.Files("WordTest_*.csv").Single());
        Assert.Equal("Answer,Correct,Time[s]", rows[0].TrimStart('\uFEFF'));
        Assert.Equal(("あ" == answer[0] ? "い" : "あ") + "," + answer[0] + "," + times[0] + ",", rows[1]);
        // A right pick after a wrong one leaves only its kana and empty fields on its own row.
        Assert.Equal(answer[0] + ",,,", rows[2]);
        // The sixth word had no wrong click, so its right pick lands alone on row 11, after five
        // pairs of rows.
        Assert.Equal(answer[5] + "," + answer[5] + "," + times[5], rows[11]);
        // The file holds the header, the 19 pick rows and two more lines. The last of those gives
        // the rate 10 / 19 * 100 = 52.632%.
        Assert.Equal(19, rows.Length - 3);
        Assert.Equal("正答率," + (10 / 19f * 100).ToString("N3") + "%", rows.Last());

        // Results: the round's words and per-pick times, and the clear time.
        Assert.True(Game.Find<Canvas>("ResultCanvas").enabled);
        // The word canvas must be gone; a destroyed or missing object tests false here.
        Assert.False(GameObject.Find("Canvas"));
        var box = GameObject.Find("ResultCanvas/InputWordsAndTimesBackground(Clone)").transform;
        var texts = box.Cast<Transform>().Select(t => t.GetComponent<TMP_Text>().text).ToArray();
        // The box's children alternate word and time, so even positions hold the ten words in
        // answer order.
        Assert.Equal(answer, texts.Where((t, k) => k % 2 == 0).Take(10));
        // The shown per-pick time is the difference of consecutive answer_time entries, e.g.
        // texts[3] is times[1] - times[0].
        Assert.Equal((times[1] - times[0]).ToString("N2"), texts[3]);
        Assert.StartsWith("クリア時間 : ", Game.Find<TMP_Text>("ResultCanvas/ClearTimeText").text);
        // The music fades over to the results track.
        Game.Wait(1.5f);
        var bgm = GameObject.Find("BGMObject");
        // After the 1.5 s fade the audio source must be playing the private resultBGM clip.
        Assert.Same(Field<AudioClip>(bgm.GetComponent<BGMController>(), "resultBGM"), bgm.GetComponent<AudioSource>().clip);
        Game.Run("key R", "wait 0.1");
        // R reloads the scene, which gives a new Manager instance.
        Assert.NotSame(manager, Game.Find<Manager>("ScriptObject"));
        Game.Run("key T", "wait 0.1");
        Assert.Equal("TitleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void KanaKeyAddsItsKanaAfterOneSecondRepeatsAndKeepsTheTimeUntilLeft()
    {
        Game.Start("WordPadScene");
        Manager.Vibe = true;
        // The vibration device: a pseudo-terminal named by the setting, whose other end socat keeps in a file.
        var device = Path.Combine(Game.Folder, "vibration-device");
        var received = Path.Combine(Game.Folder, "received");
        // socat creates the pseudo-terminal at device and copies whatever is written to it into
        // received. Both paths must exist before the key is made.
        var socat = System.Diagnostics.Process.Start("socat", "-u pty,raw,echo=0,link=" + device + " create:" + received);
        Assert.True(SpinWait.SpinUntil(() => File.Exists(device) && File.Exists(received), 5000));
        // SERIAL_PORT points the vibration output at that device.
        Environment("SERIAL_PORT", device);
        var key = new GameObject("KA", typeof(RectTransform), typeof(AudioSource), typeof(KA));
        ((RectTransform)key.transform).sizeDelta = new Vector2(80, 80);
        key.transform.position = new Vector3(100, 100, 0);
        key.GetComponent<KA>().slider = new GameObject("Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        Game.Wait(0.1f);
        Manager.Input_list.Clear();
        Game.Run("move 100 100", "wait 0.9");
        // Nothing is typed after 0.9 s of hovering. At 1.1 s one "か" has been added, and two more
        // seconds add a second one.
        Assert.Empty(Manager.Input_list);
        Game.Wait(0.2f);
        Assert.Equal(new[] { "か" }, Manager.Input_list);
        Game.Wait(2f);
        Assert.Equal(new[] { "か", "か" }, Manager.Input_list);
        Game.Run("move 5 5");
        // Out_Time gets one entry when the pointer leaves: between 2.1 and 2.3 s after a 3.1 s
        // hover.
        Assert.InRange(Manager.Out_Time.Single(), 2.1f, 2.3f);
        // Each pick sent "9" to the vibration device.
        Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(received) == "99", 5000), File.ReadAllText(received));
        // A later hover records its own time alone.
        Game.Run("move 100 100", "wait 1.2", "move 5 5");
        // A 1.2 s hover, long enough for one pick, records about 0.2 s as its own value rather
        // than one added to the first.
        Assert.InRange(Manager.Out_Time[1], 0.1f, 0.3f);
        Manager.Vibe = false;
        socat.Kill();
    }

    /// <summary>
    /// Sets the variable for the whole test process, so it stays set for later tests in the same
    /// run.
    /// </summary>
    static void Environment(string name, string value) { System.Environment.SetEnvironmentVariable(name, value); }
}
