// Stand-in for the eye-tracker SDK (EyeXFramework / Tobii.EyeX.Framework), which is a device
// and is not served by any registry. It replays gaze points ("x y" per line) from the file named
// by the environment setting EYEX_GAZE_FILE, one point per device tick (60 Hz) on a thread of its
// own, starting again at the top of the file so that the stream goes on while the eyes are seen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tobii.EyeX.Framework
{
    public enum GazePointDataMode { LightlyFiltered }
}

namespace EyeXFramework
{
    public class GazePointEventArgs : EventArgs
    {
        public GazePointEventArgs(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public class EyeXHost : IDisposable
    {
        GazePointDataStream stream;

        public GazePointDataStream CreateGazePointDataStream(Tobii.EyeX.Framework.GazePointDataMode mode)
        {
            return stream = new GazePointDataStream();
        }

        public void Start()
        {
            stream?.Start(Environment.GetEnvironmentVariable("EYEX_GAZE_FILE"));
        }

        public void Dispose() { stream?.Dispose(); }
    }

    public class GazePointDataStream : IDisposable
    {
        const int TickMilliseconds = 16;
        volatile bool running;
        Thread thread;

        public event EventHandler<GazePointEventArgs> Next;

        internal void Start(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            var points = File.ReadAllLines(path)
                .Select(l => l.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length >= 2)
                .Select(p => new GazePointEventArgs(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture)))
                .ToArray();
            if (points.Length == 0) return;
            running = true;
            thread = new Thread(() =>
            {
                for (int i = 0; running; i = (i + 1) % points.Length)
                {
                    Next?.Invoke(this, points[i]);
                    Thread.Sleep(TickMilliseconds);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
        }
    }
}
