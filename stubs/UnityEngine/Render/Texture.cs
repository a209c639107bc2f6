// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture: pixels kept on the CPU as a
// Color[] (row 0 is the bottom row, as in Unity); no GPU here.
using System;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 }

    public enum RenderTextureFormat { ARGB32 }

    public class Texture : Object
    {
        internal int w, h;
        internal Color[] pixels;

        public int width { get { return w; } }
        public int height { get { return h; } }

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
        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture2D: width and height must not be negative");
            w = width; h = height;
            pixels = new Color[width * height]; // starts transparent
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color[] GetPixels() { return (Color[])Pixels().Clone(); }

        /// <summary>Replaces all pixels; the array holds width*height colours, row by row from the bottom.</summary>
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < w * h)
                throw new ArgumentException("Texture2D.SetPixels: array size must be at least width*height");
            Array.Copy(colors, Pixels(), w * h);
        }

        /// <summary>Uploads to the GPU in Unity; pixels here are already the ones that get drawn.</summary>
        public void Apply() { }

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
                Debug.LogError("ReadPixels: the rectangle goes outside the render texture");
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
        RenderTexture(int width, int height) { w = width; h = height; }

        /// <summary>The current render target: what Graphics draws into and ReadPixels reads.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>A new blank texture of that size (depth and format do not matter on the CPU).</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height);
        }

        /// <summary>Hands back a texture from GetTemporary: its pixels are freed (made again, blank, when next used).</summary>
        public static void ReleaseTemporary(RenderTexture temp) { temp.pixels = null; }

        internal static void ResetState() { active = null; }
    }
}
