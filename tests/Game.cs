using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh engine with the player's scenes, in a run folder of its own: the data path, the save
/// folder, and the two names the code uses (see examples/Player/start.sh).
/// </summary>
public static class Game
{
    public static string Folder;

    public static void Start(string scene, string playMode = "Gaze", string gaze = "640 360\n")
    {
        Engine.Reset();
        UnityEngine.Debug.Lines.Clear();
        lock (UnityEngine.Networking.UnityWebRequest.Sent) UnityEngine.Networking.UnityWebRequest.Sent.Clear();
        Folder = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        Directory.SetCurrentDirectory(Folder);
        Application.dataPath = Folder;
        var helper = HelperTests.HelperDir;
        Link(Path.Combine(helper, "MinimalGazeDataStream.exe"), ".\\gazemouse\\MinimalGazeDataStream.exe");
        Link(helper, "gazemouse");
        Link("/usr/share/fonts/truetype/wqy/wqy-zenhei.ttc", "c:\\windows\\fonts\\msgothic.ttc");
        File.WriteAllText("gaze.txt", gaze);
        Environment.SetEnvironmentVariable("MONO_PATH", helper);
        Environment.SetEnvironmentVariable("EYEX_GAZE_FILE", Path.Combine(Folder, "gaze.txt"));
        Environment.SetEnvironmentVariable("SAVEGAME_PATH", Path.Combine(Folder, "SaveGame"));
        StaticVariableField_For_GazeTest.PlayMode = playMode;
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 15;
        StaticVariableField_For_GazeTest.PanelPos_str = "";
        StaticVariableField_For_GazeTest.PanelTextureName = "Default";
        StaticVariableField_For_GazeTest.DestroyAnimationFlag = false;
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 3;
        StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = 5;
        StaticVariableField_For_GazeTest.PlayerName = "";
        StaticVariableField_For_GazeTest.PlayerAge = "";
        StaticVariableField_For_GazeTest.NotDetectingEyes_int = 0;
        StaticVariableField_For_GazeTest.Cheating_bool = false;
        Player.Program.Register();
        Engine.LoadScene(scene);
    }

    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int symlink(string target, string name);

    static void Link(string target, string name) { symlink(target, name); }

    /// <summary>Input commands, as in the player's input file.</summary>
    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Player.Program.Run(line);
    }

    /// <summary>Input commands through the player's paced loop: frames in real time, as the helper runs.</summary>
    public static void Paced(params string[] lines)
    {
        Player.Program.Paced = true;
        try { Run(lines); }
        finally { Player.Program.Paced = false; }
    }

    public static void Wait(float seconds) { Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

    /// <summary>Frames until the condition holds, at most the given seconds of game time.</summary>
    public static bool Until(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; t < seconds; t += Player.Program.STEP)
        {
            if (condition()) return true;
            Engine.Step(Player.Program.STEP);
        }
        return condition();
    }

    public static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    public static string[] Files(string pattern) => Directory.GetFiles(Folder, pattern, SearchOption.AllDirectories);
}
