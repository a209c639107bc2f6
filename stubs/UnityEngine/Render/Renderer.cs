// Stand-in for UnityEngine's Renderer, SpriteRenderer and MeshRenderer: the state scripts set
// (visibility, draw order, material, sprite, tint); nothing is drawn here.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] Material m_Material;
        // True once 'material' has given this renderer its own copy; copies start without one.
        [NonSerialized] bool materialIsInstance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        /// <summary>This renderer's own material, made on first use (an Instantiate copy copies the original's).</summary>
        public Material material
        {
            get
            {
                if (!materialIsInstance)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    materialIsInstance = true;
                }
                return m_Material;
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
