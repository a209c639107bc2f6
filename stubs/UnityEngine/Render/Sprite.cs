// Stand-in for UnityEngine's Sprite: a sprite over a Texture2D (nothing is drawn here).
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        Sprite() { }

        // rect, pivot and pixelsPerUnit only matter for drawing, which is not done here.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite { name = texture.name ?? "", texture = texture };
        }
    }
}
