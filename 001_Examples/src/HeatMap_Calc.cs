using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace HeatMap_Calc
{
    /// <summary>
    /// Builds the screen-sized gaze images from the samples on GazeView's worker thread, without
    /// engine calls: the heat map (<playDate>_Heatmap.png) and the gaze trace (<playDate>_Line.png)
    /// under dataPath/log. Sample coordinates have their origin at the bottom left, as the pointer.
    /// </summary>
    public class Calc_Class
    {
        /// <param name="pos">pos[i,0] and pos[i,1]: sample i in pixels</param>
        /// <param name="resolution">screen width and height</param>
        /// <param name="datacount">number of samples</param>
        /// <param name="radius">spread of one sample on the heat map in pixels (the 30 of the CSV header)</param>
        /// <param name="heatmap">write the heat map</param>
        /// <param name="line">write the trace</param>
        /// <param name="unused">no caller sets it; nothing is written for it</param>
        /// <param name="playDate">file name prefix</param>
        public void Calc(int[,] pos, int[] resolution, int datacount, int radius, bool heatmap, bool line, bool unused, string playDate)
        {
            string path = UnityEngine.Application.dataPath + "/log/" + playDate;
            if (heatmap)
            {
                using (Bitmap bitmap = HeatMap(pos, resolution[0], resolution[1], datacount, radius))
                    bitmap.Save(path + "_Heatmap.png", ImageFormat.Png);
            }
            if (line)
            {
                using (Bitmap bitmap = Trace(pos, resolution[0], resolution[1], datacount))
                    bitmap.Save(path + "_Line.png", ImageFormat.Png);
            }
        }

        // 各サンプルにガウス分布を加算し、最大値で正規化して 青→緑→黄→赤 で塗る
        private static Bitmap HeatMap(int[,] pos, int width, int height, int datacount, int radius)
        {
            float[,] heat = new float[height, width];
            float sigma = radius / 2f;
            float max = 0;
            for (int i = 0; i < datacount; i++)
            {
                int cx = pos[i, 0];
                int cy = height - 1 - pos[i, 1];
                for (int y = Math.Max(0, cy - radius); y <= Math.Min(height - 1, cy + radius); y++)
                {
                    for (int x = Math.Max(0, cx - radius); x <= Math.Min(width - 1, cx + radius); x++)
                    {
                        float d2 = (x - cx) * (x - cx) + (y - cy) * (y - cy);
                        if (d2 > radius * radius) continue;
                        heat[y, x] += (float)Math.Exp(-d2 / (2 * sigma * sigma));
                        max = Math.Max(max, heat[y, x]);
                    }
                }
            }

            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    row[x] = max > 0 ? HeatColor(heat[y, x] / max).ToArgb() : 0;
                }
                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private static Color HeatColor(float v)
        {
            if (v <= 0) return Color.FromArgb(0, 0, 0, 0);
            int alpha = (int)(Math.Min(1f, v * 2f) * 200);
            if (v < 0.33f) return Color.FromArgb(alpha, 0, (int)(v / 0.33f * 255), 255 - (int)(v / 0.33f * 255));
            if (v < 0.66f) return Color.FromArgb(alpha, (int)((v - 0.33f) / 0.33f * 255), 255, 0);
            return Color.FromArgb(alpha, 255, 255 - (int)(Math.Min(1f, (v - 0.66f) / 0.34f) * 255), 0);
        }

        // 視線の軌跡を線でつなぐ
        private static Bitmap Trace(int[,] pos, int width, int height, int datacount)
        {
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.FromArgb(255, 255, 64, 0), 3))
            {
                graphics.Clear(Color.FromArgb(0, 0, 0, 0));
                for (int i = 1; i < datacount; i++)
                {
                    graphics.DrawLine(pen, pos[i - 1, 0], height - 1 - pos[i - 1, 1], pos[i, 0], height - 1 - pos[i, 1]);
                }
            }
            return bitmap;
        }
    }
}
