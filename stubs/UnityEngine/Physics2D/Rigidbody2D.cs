// Stand-in for UnityEngine.Rigidbody2D: a point mass moved by Physics2D.Simulate (gravity, forces, velocity).
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;

        // Runtime state: a copy made by Instantiate starts at rest, as in Unity.
        [NonSerialized] Vector2 vel;
        [NonSerialized] internal Vector2 pendingForce;

        public Vector2 velocity { get { return vel; } set { vel = value; } }

        /// <summary>Force is applied over the next physics step; Impulse changes velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) vel += force / mass;
            else pendingForce += force;
        }

        internal void Step(float dt)
        {
            vel += (Physics2D.gravity * gravityScale + pendingForce / mass) * dt;
            pendingForce = Vector2.zero;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + vel.x * dt, p.y + vel.y * dt, p.z);
        }
    }
}
