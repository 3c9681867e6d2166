// Replacement for the TextureScale engine asset (not served by any registry): resizes a texture in
// place by bilinear sampling.
using UnityEngine;

public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int width = tex.width, height = tex.height;
        Color[] result = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1) : 0;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1) : 0;
        for (int y = 0; y < newHeight; y++)
        {
            float sy = y * ratioY;
            int y0 = (int)sy, y1 = Mathf.Clamp(y0 + 1, 0, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float sx = x * ratioX;
                int x0 = (int)sx, x1 = Mathf.Clamp(x0 + 1, 0, width - 1);
                Color top = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], sx - x0);
                Color bottom = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], sx - x0);
                result[y * newWidth + x] = Color.Lerp(top, bottom, sy - y0);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }
}
