// Engine stand-in (not the engine): textures with real PNG coding (System.Drawing), and plain
// renderers, colliders, sound, animators and particles. Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    /// <summary>Pixels are stored bottom row first, as the engine does.</summary>
    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mipChain arguments are ignored in this stub, unlike Unity, which uses
        /// them to set the pixel format and whether mipmaps are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { Resize(width, height); }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public Color GetPixel(int x, int y)
            => pixels[Math.Max(0, Math.Min(y, height - 1)) * width + Math.Max(0, Math.Min(x, width - 1))];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Empty here, unlike Unity, where Apply uploads changed pixels to the GPU; this stub reads
        /// and encodes its pixel array directly, so changes show without it.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies from RenderTexture.active.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt.pixels[Math.Min(rt.height - 1, (int)source.y + y) * rt.width + Math.Min(rt.width - 1, (int)source.x + x)]);
        }

        public byte[] EncodeToPNG()
        {
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var c = pixels[(height - 1 - y) * width + x];
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(Byte(c.a), Byte(c.r), Byte(c.g), Byte(c.b)));
                    }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        internal bool Decode(byte[] data)
        {
            try
            {
                using (var bitmap = new Bitmap(new MemoryStream(data)))
                {
                    Resize(bitmap.Width, bitmap.Height);
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            var c = bitmap.GetPixel(x, y);
                            pixels[(height - 1 - y) * width + x] = new Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
                        }
                }
                return true;
            }
            catch (ArgumentException) { return false; }
        }

        static int Byte(float v) => (int)Math.Round(Mathf.Clamp01(v) * 255);
    }

    public static class ImageConversion
    {
        /// <summary>Decodes a PNG or JPEG and resizes the texture to the image.</summary>
        public static bool LoadImage(Texture2D texture, byte[] data) => texture.Decode(data);
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public int antiAliasing = 1;
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth argument is ignored in this stub, unlike Unity, which uses it to set the depth
        /// buffer's bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot arguments are ignored here, unlike Unity, which cuts the sprite from
        /// that region of the texture and places it around the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, name = texture?.name };
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth = 1, endWidth = 1;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < Math.Min(positions.Length, points.Length); i++) points[i] = positions[i];
        }
    }

    /// <summary>The pointer's OnMouseOver/OnMouseExit test it as a circle of half the object's scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>No sound device: isPlaying lasts for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] double playUntil = -1;

        public bool isPlaying => Engine.clock < playUntil;

        public void Play() { playUntil = Engine.clock + (clip?.length ?? 0); }
        public void Stop() { playUntil = -1; }
        public void PlayOneShot(AudioClip clip) { playUntil = Math.Max(playUntil, Engine.clock + (clip?.length ?? 0)); }
        /// <summary>
        /// The volume argument is dropped in this stub, unlike Unity, which scales the shot's
        /// loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volume) { PlayOneShot(clip); }
    }

    /// <summary>
    /// Keeps the parameters. Clip events are engine assets: the host may attach to a bool or
    /// trigger the messages that the clip would send to the GameObject when it is set.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> values;
        Dictionary<string, string[]> clipEvents = new Dictionary<string, string[]>();

        Dictionary<string, object> parameters => values ?? (values = new Dictionary<string, object>());

        public void AddClipEvents(string parameter, params string[] messages) { clipEvents[parameter] = messages; }

        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Fire(name); }
        public void SetTrigger(string name) { parameters[name] = true; Fire(name); }

        void Fire(string name)
        {
            if (!clipEvents.TryGetValue(name, out var messages)) return;
            var go = gameObject;
            Engine.endOfFrame.Add(() =>
            {
                foreach (var m in messages) if (go) go.SendMessage(m);
            });
        }
    }

    /// <summary>Plays from its creation (or Play) for its duration, or until Stop.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        [NonSerialized] double stopAt = double.NaN;

        public bool isPlaying
        {
            get
            {
                if (double.IsNaN(stopAt)) Play();
                return Engine.clock < stopAt;
            }
        }

        public void Play() { stopAt = Engine.clock + duration; }
        public void Stop() { stopAt = -1; }
    }
}
