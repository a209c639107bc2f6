// Stand-in for UnityEngine's Graphics and GL: CPU drawing into the active RenderTexture
// (nearest-pixel sampling, standard alpha blending); there is no screen here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        // The pixel matrix as (left, right, bottom, top); null until LoadPixelMatrix is called.
        internal static float[] matrix;
        static readonly Stack<float[]> stack = new Stack<float[]>();

        public static void PushMatrix() { stack.Push(matrix); }

        public static void PopMatrix()
        {
            if (stack.Count == 0) { Debug.LogError("GL.PopMatrix: nothing was pushed"); return; }
            matrix = stack.Pop();
        }

        /// <summary>Maps x left..right and y bottom..top onto the render target.</summary>
        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            matrix = new[] { left, right, bottom, top };
        }

        internal static void ResetState() { matrix = null; stack.Clear(); }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest (scaled to fit) and makes dest the active render texture.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
            if (dest == null || source == null) return;
            Color[] to = dest.Pixels();
            int dw = dest.width, dh = dest.height;
            if (source.width == dw && source.height == dh) { Array.Copy(source.Pixels(), to, dw * dh); return; }
            for (int j = 0; j < dh; j++)
            {
                int sy = (int)((j + 0.5f) * source.height / dh);
                for (int i = 0; i < dw; i++)
                {
                    int sx = (int)((i + 0.5f) * source.width / dw);
                    to[j * dw + i] = source.Sample(sx, sy);
                }
            }
        }

        /// <summary>
        /// Draws texture over screenRect in GL's pixel-matrix coordinates, alpha-blended into the
        /// active render texture. The texture's top row lies at screenRect.y, so with a y-down
        /// matrix such as LoadPixelMatrix(0, w, h, 0) it comes out upright.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            RenderTexture target = RenderTexture.active;
            if (target == null || texture == null || screenRect.width == 0 || screenRect.height == 0) return;
            int tw = target.width, th = target.height;
            // Without a loaded matrix, pixels of the target with y down (GUI style).
            float[] m = GL.matrix ?? new float[] { 0, tw, th, 0 };
            float left = m[0], right = m[1], bottom = m[2], top = m[3];
            Color[] to = target.Pixels();
            for (int j = 0; j < th; j++)
            {
                float py = bottom + (j + 0.5f) / th * (top - bottom);
                float v = (py - screenRect.y) / screenRect.height; // 0 at screenRect.y
                if (v < 0f || v >= 1f) continue;
                int ty = texture.height - 1 - (int)(v * texture.height);
                for (int i = 0; i < tw; i++)
                {
                    float px = left + (i + 0.5f) / tw * (right - left);
                    float u = (px - screenRect.x) / screenRect.width;
                    if (u < 0f || u >= 1f) continue;
                    Color src = texture.Sample((int)(u * texture.width), ty);
                    Color dst = to[j * tw + i];
                    // Blend SrcAlpha OneMinusSrcAlpha on all four channels.
                    to[j * tw + i] = src * src.a + dst * (1f - src.a);
                }
            }
        }
    }
}
