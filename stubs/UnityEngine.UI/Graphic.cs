// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic and VertexHelper: a UI element's colour
// and its mesh, rebuilt through OnPopulateMesh at the end of a frame once marked dirty (there is
// no canvas renderer here; the vertices are only counted).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<Vector3> positions = new List<Vector3>();
        readonly List<Color32> colors = new List<Color32>();
        readonly List<Vector2> uvs = new List<Vector2>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return positions.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void Clear() { positions.Clear(); colors.Clear(); uvs.Clear(); indices.Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            positions.Add(position); colors.Add(color); uvs.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }

        public void Dispose() { Clear(); }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [NonSerialized] bool m_VertsDirty = true;
        [NonSerialized] int m_VertexCount;

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Vertices made by the last rebuild.</summary>
        internal int vertexCount { get { return m_VertexCount; } }

        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        public virtual void SetAllDirty() { SetVerticesDirty(); }

        /// <summary>Default mesh: one quad over the rect in this graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // Unity rebuilds dirty graphics before the canvas draws, after LateUpdate.
        void LateUpdate()
        {
            if (!m_VertsDirty) return;
            m_VertsDirty = false;
            using (var vh = new VertexHelper())
            {
                OnPopulateMesh(vh);
                m_VertexCount = vh.currentVertCount;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }
}
