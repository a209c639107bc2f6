// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture: pixels kept on the CPU as a
// Color[] (row 0 is the bottom row, as in Unity); no GPU here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14, RGBAFloat = 20 }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7, ARGBFloat = 11 }

    public class Texture : Object
    {
        internal int w, h;
        internal Color[] pixels;

        public virtual int width { get { return w; } set { throw new NotSupportedException("Can't set the width of this texture"); } }
        public virtual int height { get { return h; } set { throw new NotSupportedException("Can't set the height of this texture"); } }

        /// <summary>The pixel buffer, made (transparent) when missing.</summary>
        internal Color[] Pixels()
        {
            if (pixels == null) pixels = new Color[w * h];
            return pixels;
        }

        /// <summary>Nearest pixel, coordinates clamped to the edges.</summary>
        internal Color Sample(int px, int py)
        {
            if (w <= 0 || h <= 0) return Color.clear;
            px = Mathf.Clamp(px, 0, w - 1);
            py = Mathf.Clamp(py, 0, h - 1);
            return Pixels()[py * w + px];
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D: width and height must not be negative");
            w = width; h = height; format = textureFormat;
            pixels = new Color[width * height]; // starts transparent
        }

        public Color GetPixel(int x, int y) { return Sample(x, y); }

        /// <summary>Out-of-range pixels are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            Pixels()[y * w + x] = color;
        }

        public Color[] GetPixels() { return (Color[])Pixels().Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(Pixels(), (y + j) * w + x, result, j * blockWidth, blockWidth);
            return result;
        }

        /// <summary>Replaces all pixels; the array holds width*height colours, row by row from the bottom.</summary>
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < w * h)
                throw new ArgumentException("Texture2D.SetPixels: array size must be at least width*height");
            Array.Copy(colors, Pixels(), w * h);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Texture2D.SetPixels: array size must be at least blockWidth*blockHeight");
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, Pixels(), (y + j) * w + x, blockWidth);
        }

        void CheckBlock(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException("Texture2D: block (" + x + ", " + y + ", " + bw + ", " + bh + ") is out of bounds of " + w + "x" + h);
        }

        /// <summary>Uploads to the GPU in Unity; pixels here are already the ones that get drawn.</summary>
        public void Apply() { Apply(true, false); }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        /// <summary>Copies a block of RenderTexture.active (bottom-left origin) into this texture at destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture src = RenderTexture.active;
            if (src == null)
            {
                Debug.LogError("ReadPixels: no active render texture to read from");
                return;
            }
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            if (sx < 0 || sy < 0 || sx + sw > src.width || sy + sh > src.height)
                Debug.LogError("Trying to read pixel out of bounds");
            Color[] from = src.Pixels(), to = Pixels();
            for (int j = 0; j < sh; j++)
            {
                int ry = sy + j, dy = destY + j;
                if (ry < 0 || ry >= src.height || dy < 0 || dy >= h) continue;
                int i0 = Math.Max(0, Math.Max(-sx, -destX)), i1 = Math.Min(sw, Math.Min(src.width - sx, w - destX));
                if (i1 > i0) Array.Copy(from, ry * src.width + sx + i0, to, dy * w + destX + i0, i1 - i0);
            }
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> freeTemporaries = new List<RenderTexture>();

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            w = width; h = height; this.depth = depth; this.format = format;
        }

        public override int width { get { return w; } set { Release(); w = value; } }
        public override int height { get { return h; } set { Release(); h = value; } }

        /// <summary>The current render target: what Graphics draws into and ReadPixels reads.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>Reuses a released temporary of the same size and format, else makes one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            for (int i = 0; i < freeTemporaries.Count; i++)
            {
                RenderTexture rt = freeTemporaries[i];
                if (rt.w == width && rt.h == height && rt.depth == depthBuffer && rt.format == format)
                {
                    freeTemporaries.RemoveAt(i);
                    return rt;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !freeTemporaries.Contains(temp)) freeTemporaries.Add(temp);
        }

        public bool IsCreated() { return pixels != null; }
        public bool Create() { Pixels(); return true; }

        /// <summary>Frees the pixels; the texture is made again (blank) when next used.</summary>
        public void Release() { pixels = null; }

        internal static void ResetState() { freeTemporaries.Clear(); active = null; }
    }
}
