// Engine stand-in (not the engine): time, input fed by the host, screen and application
// settings, the log, the camera projection and scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>Returns what the host feeds for the current frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(string name)
            => Enum.TryParse(name, true, out KeyCode key) ? keysDown.Contains(key) : false;
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        /// <summary>"Horizontal" and "Vertical" follow the arrow keys of the frame: -1, 0 or 1.</summary>
        public static float GetAxis(string axis)
            => axis == "Horizontal" ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow)
             : axis == "Vertical" ? Axis(KeyCode.DownArrow, KeyCode.UpArrow) : 0;

        static float Axis(KeyCode negative, KeyCode positive)
            => (keysDown.Contains(positive) ? 1 : 0) - (keysDown.Contains(negative) ? 1 : 0);

        // The host's side: what happens in the next frame.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void PressMouseButton(int button) { buttonsDown.Add(button); }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); }
        internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }
    }

    /// <summary>Settings: UNITY_SCREEN_WIDTH and UNITY_SCREEN_HEIGHT (default 1280x720).</summary>
    public static class Screen
    {
        public static int width = Setting("UNITY_SCREEN_WIDTH", 1280);
        public static int height = Setting("UNITY_SCREEN_HEIGHT", 720);

        static int Setting(string name, int fallback)
            => int.TryParse(Environment.GetEnvironmentVariable(name), out var v) ? v : fallback;
    }

    /// <summary>dataPath is the setting UNITY_DATA_PATH (default: the working folder).</summary>
    public static class Application
    {
        public static string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH")
            ?? System.IO.Directory.GetCurrentDirectory();

        public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
    }

    /// <summary>Writes to the console and keeps the lines for the host.</summary>
    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        static void Write(string line)
        {
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write(message?.ToString()); }
        public static void LogException(Exception e) { Write(e.ToString()); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>
    /// A perspective camera looking down +z. No renderer: Render fills targetTexture with a plain
    /// image of the clear colour.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public RenderTexture targetTexture;

        public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();

        internal float PixelsPerUnit(float depth)
            => Screen.height / 2f / (depth * (float)Math.Tan(fieldOfView * Math.PI / 360));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            float k = PixelsPerUnit(d.z);
            return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float k = PixelsPerUnit(s.z);
            return transform.position + new Vector3((s.x - Screen.width / 2f) / k, (s.y - Screen.height / 2f) / k, s.z);
        }

        public void Render()
        {
            if (targetTexture == null) return;
            var pixels = targetTexture.pixels;
            for (int i = 0; i < pixels.Length; i++) pixels[i] = backgroundColor;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The point on the rectangle's plane under the screen point, as the camera sees it.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            return true;
        }
    }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static Scene GetActiveScene() => Engine.activeScene;

        /// <summary>A handler's exception is logged and the loop goes on.</summary>
        internal static void RaiseLoaded(Scene scene)
        {
            try { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
