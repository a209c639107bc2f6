// Stand-in for UnityEngine's Collider2D and BoxCollider2D (axis-aligned boxes, rotation ignored).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // Every collider made (AddComponent and Instantiate both construct) joins the physics world.
        public Collider2D() { Physics2D.Register(this); }

        /// <summary>The Rigidbody2D on this object or the nearest parent, as in Unity.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>World-space box: offset and extents scaled by the lossy scale.</summary>
        internal virtual void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 c = Center();
            min = c; max = c;
        }

        internal Vector2 Center()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 c = Center();
            Vector3 s = transform.lossyScale;
            float hx = System.Math.Abs(size.x * s.x) / 2, hy = System.Math.Abs(size.y * s.y) / 2;
            min = new Vector2(c.x - hx, c.y - hy);
            max = new Vector2(c.x + hx, c.y + hy);
        }
    }
}
