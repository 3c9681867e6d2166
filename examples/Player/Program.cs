// The engine's part: registers the three scenes, loads build scene 0 and runs the frame loop at a
// fixed step, each frame taking at least that step of real time. The pointer and keys come from an
// input file that stands in for the mouse and keyboard, one command a line:
//   move X Y          put the pointer at screen pixel (X, Y), origin bottom left
//   click [PATH]      click at the pointer, or first move it to the object GameObject.Find(PATH)
//   key NAME          press a key (KeyCode name) in the next frame
//   type TEXT         type into the field that has the focus
//   wait SECONDS      run frames for that long
// The program ends on Application.Quit or at the end of the file, where the scene is torn down as
// the engine does on quit, and prints the engine log.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public const float STEP = 0.02f;

        /// <summary>Frames keep real time, as the engine's loop does (set by Main; tests may run unpaced).</summary>
        public static bool Paced;
        static readonly Stopwatch frameClock = Stopwatch.StartNew();

        public static void Register()
        {
            Engine.RegisterScene("TitleScene", Scenes.Title);
            Engine.RegisterScene("GazeTestScene", Scenes.GazeTest);
            Engine.RegisterScene("WordPadScene", Scenes.WordPad);
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Player.exe INPUTFILE");
                return 2;
            }
            Paced = true;
            Register();
            Engine.LoadScene("TitleScene");
            foreach (var line in File.ReadAllLines(args[0]))
            {
                Run(line);
                if (Engine.QuitRequested) break;
            }
            Engine.TearDown();
            return 0;
        }

        /// <summary>Runs one input command.</summary>
        public static void Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "move":
                    var xy = rest.Split(' ');
                    Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0);
                    Frame();
                    break;
                case "click":
                    if (rest.Length > 0) Input.mousePosition = GameObject.Find(rest).transform.position;
                    Input.PressMouseButton(0);
                    Frame();
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    Frame();
                    break;
                case "type":
                    UnityEngine.UI.InputField.Type(rest);
                    Frame();
                    break;
                case "wait":
                    for (float t = 0; t < Number(rest) && !Engine.QuitRequested; t += STEP) Frame();
                    break;
            }
        }

        /// <summary>One frame; paced, it lasts at least STEP of real time.</summary>
        static void Frame()
        {
            Engine.Step(STEP);
            var rest = STEP * 1000 - frameClock.Elapsed.TotalMilliseconds;
            if (Paced && rest > 0) Thread.Sleep(TimeSpan.FromMilliseconds(rest));
            frameClock.Restart();
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }
}
