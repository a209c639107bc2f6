// Stand-in for UnityEngine.Transform and RectTransform: a 2D hierarchy (rotation about z only).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        float localAngle;
        Vector3 localScl = new Vector3(1, 1, 1);
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();

        internal void CopyTo(Transform t)
        {
            t.localPos = localPos; t.localAngle = localAngle; t.localScl = localScl;
            if (this is RectTransform a && t is RectTransform b) { b.sizeDelta = a.sizeDelta; b.anchoredPosition = a.anchoredPosition; }
        }
        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }
        internal void DetachFromParent() { if (parentT != null) parentT.children.Remove(this); }

        static Vector3 Rotate(Vector3 v, float deg)
        {
            double r = deg * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        float worldAngle { get { return parentT == null ? localAngle : parentT.worldAngle + localAngle; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentT == null) return localScl;
                Vector3 p = parentT.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }
        Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + Rotate(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), worldAngle);
        }
        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, v = Rotate(world - position, -worldAngle);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        /// <summary>
        /// Only the z angle survives here, so x and y turns read back as zero; Unity keeps the full
        /// rotation.
        /// </summary>
        public Quaternion localRotation { get { return Quaternion.Euler(0, 0, localAngle); } set { localAngle = value.eulerAngles.z; } }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, worldAngle); }
            set { localAngle = value.eulerAngles.z - (parentT == null ? 0 : parentT.worldAngle); }
        }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; float ang = worldAngle; Vector3 scl = lossyScale;
            SetParentRaw(p);
            if (!worldPositionStays) return;
            position = pos;
            localAngle = ang - (p == null ? 0 : p.worldAngle);
            if (p != null)
            {
                Vector3 ps = p.lossyScale;
                localScl = new Vector3(ps.x == 0 ? scl.x : scl.x / ps.x, ps.y == 0 ? scl.y : scl.y / ps.y, ps.z == 0 ? scl.z : scl.z / ps.z);
            }
            else localScl = scl;
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// A root gives 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// No anchors exist in this stub, so this is just the local x and y; Unity measures it from
        /// the anchors' reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Centred on the origin, which matches Unity only for its default pivot of 0.5, 0.5.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
