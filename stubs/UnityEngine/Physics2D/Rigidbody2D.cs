// Stand-in for UnityEngine.Rigidbody2D: a point of mass 1 moved by Physics2D.Simulate (gravity, forces, velocity).
using System;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public float gravityScale = 1;

        // Runtime state: a copy made by Instantiate starts at rest, as in Unity.
        [NonSerialized] Vector2 vel;
        [NonSerialized] internal Vector2 pendingForce;

        /// <summary>The force is applied over the next physics step.</summary>
        public void AddForce(Vector2 force) { pendingForce += force; }

        internal void Step(float dt)
        {
            vel += (Physics2D.gravity * gravityScale + pendingForce) * dt;
            pendingForce = Vector2.zero;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + vel.x * dt, p.y + vel.y * dt, p.z);
        }
    }
}
