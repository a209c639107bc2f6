// Stand-in for UnityEngine's Renderer, SpriteRenderer and MeshRenderer: the state scripts set
// (visibility, draw order, material, sprite, tint); nothing is drawn here.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] Material m_Material;
        [NonSerialized] MaterialPropertyBlock m_PropertyBlock = new MaterialPropertyBlock();
        // True once 'material' has given this renderer its own copy; copies start without one.
        [NonSerialized] bool materialIsInstance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        /// <summary>The shared material, no copy made.</summary>
        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; materialIsInstance = false; }
        }

        /// <summary>This renderer's own material: the shared one is copied on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!materialIsInstance)
                {
                    m_Material = m_Material != null
                        ? new Material(m_Material) { name = m_Material.name + " (Instance)" }
                        : new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default (Instance)" };
                    materialIsInstance = true;
                }
                return m_Material;
            }
            set { m_Material = value; materialIsInstance = true; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) m_PropertyBlock.Clear();
            else m_PropertyBlock.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(m_PropertyBlock); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer
    {
    }
}
