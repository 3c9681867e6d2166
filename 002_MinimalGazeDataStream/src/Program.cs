/*
 * Reads gaze points from the EyeX engine, keeps the latest N of them in a ring buffer and moves
 * the mouse cursor to their average, while a console loop switches that behavior on and off. Main
 * reads the screen DPI, lists processes that have a window title, then starts the host and a
 * lightly filtered gaze stream. The stream's Next handler shares the counter, arrays, averages and
 * mouse flag with the loop through a closure. "mouse_on" and "mouse_off" flip the flag; "exit"
 * disposes the stream and host.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;


namespace MinimalGazeDataStream
{
    class Program
    {
        //DPI取得関数
        [DllImport("user32.dll")]
        static extern Boolean SetProcessDPIAware();

        [DllImport("user32.dll")]
        static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        /// <summary>
        /// GetDeviceCaps indexes for logical pixels per inch, horizontal and vertical.
        /// </summary>
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;

        /// <summary>
        /// Calls SetProcessDPIAware before querying so that GetDeviceCaps reports the screen's
        /// actual DPI; the screen DC is released before returning.
        /// </summary>
        static int GetDpi_x()
        {
            SetProcessDPIAware();

            IntPtr hdc = GetWindowDC(IntPtr.Zero);
            int dpi_x = GetDeviceCaps(hdc, LOGPIXELSX);
            int dpi_y = GetDeviceCaps(hdc, LOGPIXELSY);

            ReleaseDC(IntPtr.Zero, hdc);

            return dpi_x;
        }

        /// <summary>
        /// Use the EyeXFramework C# wrapper to connect automatically to the EyeX Engine and enable eye tracking programmatically.
        /// </summary>
        public static void Main(string[] args)
        {

            // Sample count: both the ring-buffer length and the divisor of the average.
            double total = 30;
            int dpi_x = GetDpi_x();

            Console.WriteLine("Welcome to EyeMoT.");
            Console.WriteLine("Dpi_x = " + dpi_x);
            Console.WriteLine("Listening for gaze data, input 'exit' command to exit...");
            if (args.Length == 0)
            {
                total = 30;
                Console.WriteLine("30");
            }
            else
            {
                // Throws on non-numeric input; a fractional value is truncated, for the array size
                // and the average alike.
                total = (int)double.Parse(args[0]);
            }
            double[] origin_x = new double[(int)total];
            double[] origin_y = new double[(int)total];
            double sum_x = 0;
            double sum_y = 0;
            double ave_x = 0;
            double ave_y = 0;
            // Counts samples received; it picks the buffer slot and decides when averaging and
            // cursor moves start.
            int cnt = 0;
            int i = 0;
            // Written by the console loop and read by the gaze handler on each sample.
            bool mouse_enable = true;

            Console.WriteLine("StartUp");
            // Prints name and title for every process whose main window title is not empty.
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
            {
                try
                {
                    if( p.MainWindowTitle.Length != 0)
                    {
                        Console.WriteLine("プロセス名:" + p.ProcessName);
                        Console.WriteLine("タイトル名:"+ p.MainWindowTitle);
                
                    }
                }
                // A process that ends while it is read is passed over.
                catch (InvalidOperationException)
                {
                }
            
            }
            using (var host = new EyeXFramework.EyeXHost())
            {

                using (var lightlySmoothedStream = host.CreateGazePointDataStream(Tobii.EyeX.Framework.GazePointDataMode.LightlyFiltered))
                {
                    host.Start();
                    
                    lightlySmoothedStream.Next += (s, e) =>
                    {
                        sum_x = 0;
                        sum_y = 0;
                        // The modulo overwrites the oldest slot: with total 30, the 31st sample
                        // (cnt 30) lands in slot 0.
                        origin_x[cnt % (int)total] = e.X;
                        origin_y[cnt % (int)total] = e.Y;
                        // The average is taken once cnt reaches total-1, when the buffer is full.
                        if (cnt >= (total-1) )
                        {
                            for (i = 0; i < total; i++)
                            {
                                sum_x += origin_x[i];
                                sum_y += origin_y[i];
                            }
                            ave_x = sum_x / total;
                            ave_y = sum_y / total;

                        }
                        // Resetting keeps cnt well within int range. After the reset the cursor
                        // stays put until cnt climbs back to total, and buffer slots restart at 0.
                        if(cnt == 100000000)
                        {
                            cnt = 0;
                        }
                        // With total 30 the first average comes at cnt 29, but the cursor first
                        // moves at cnt 30. The cast truncates the average to whole pixels.
                        if(cnt >= total)
                        {
                            if (mouse_enable == true)
                            {
                                Cursor.Position = new Point((int)ave_x, (int)ave_y );
                            }
                        }
                        cnt++;
                        // One status line per gaze sample.
                        Console.WriteLine("10");

                    };

                    // Blocks on each console line; any other input is ignored.
                    while (true)
                    {
                        string str = Console.ReadLine();
                        if(str == "mouse_on")
                        {
                            mouse_enable = true;
                            Console.WriteLine("0");
                        }else if(str == "mouse_off")
                        {
                            mouse_enable = false;
                            Console.WriteLine("1");
                        }
                        // The end of the input (null) ends the helper as exit does.
                        else if (str == "exit" || str == null)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
