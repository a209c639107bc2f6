// Stand-in for UnityEngine's Renderer, SpriteRenderer and MeshRenderer: the state scripts set
// (visibility, draw order, material, sprite, tint); nothing is drawn here.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool isOn = true;
        [SerializeField] int order;
        [SerializeField] Material mat;
        // True once 'material' has given this renderer its own copy; copies start without one.
        [NonSerialized] bool materialIsInstance;

        public bool enabled { get { return isOn; } set { isOn = value; } }
        public int sortingOrder { get { return order; } set { order = value; } }

        /// <summary>This renderer's own material, made on first use (an Instantiate copy copies the original's).</summary>
        public Material material
        {
            get
            {
                if (!materialIsInstance)
                {
                    mat = mat != null ? new Material(mat) : new Material();
                    materialIsInstance = true;
                }
                return mat;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class MeshRenderer : Renderer
    {
    }
}
