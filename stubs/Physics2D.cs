// Stand-in for the Unity engine's 2D physics, not the engine: gravity, landing on the top of solid colliders,
// trigger enter calls and raycasts, as far as this game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// The arguments are dropped, so every Quaternion here holds the same value, unlike Unity,
        /// which keeps x, y, z and w.
        /// </summary>
        public Quaternion(float x, float y, float z, float w) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public struct Bounds
    {
        public Vector2 center, extents;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        internal Vector2 force;
        internal Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }
        public void MovePosition(Vector2 position) => target = position;
        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new(1, 1);
        public Bounds bounds => new() { center = transform.position, extents = size * 0.5f };
    }

    public class CapsuleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var collider in Host.Live<Collider2D>())
            {
                if ((layerMask & 1 << collider.gameObject.layer) == 0) continue;
                var b = collider.bounds;
                float enter = 0, exit = distance;
                if (Slab(origin.x, direction.x, b.center.x, b.extents.x, ref enter, ref exit)
                    && Slab(origin.y, direction.y, b.center.y, b.extents.y, ref enter, ref exit))
                {
                    hit.collider = collider;
                    distance = enter;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float center, float extent, ref float enter, ref float exit)
        {
            if (direction == 0) return Math.Abs(origin - center) <= extent;
            float near = (center - extent - origin) / direction, far = (center + extent - origin) / direction;
            enter = Math.Max(enter, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return enter <= exit;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
            && Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y;

        /// <summary>
        /// A dynamic body is stopped only by landing on the top of a solid collider while it is not
        /// moving up. Unity's solver also blocks sides and undersides.
        /// </summary>
        internal static void Step(float dt)
        {
            var colliders = Host.Live<Collider2D>();
            foreach (var body in Host.Live<Rigidbody2D>())
            {
                if (body.isKinematic)
                {
                    body.position = body.target ?? body.position + body.velocity * dt;
                    body.target = null;
                    continue;
                }
                body.velocity += body.force * dt + new Vector2(0, Gravity * dt);
                body.force = default;
                float before = body.position.y;
                body.position += body.velocity * dt;
                var own = body.GetComponent<Collider2D>();
                if (own == null || own.isTrigger || body.velocity.y > 0) continue;
                foreach (var solid in colliders)
                {
                    if (solid.gameObject == body.gameObject || solid.isTrigger) continue;
                    Bounds a = own.bounds, b = solid.bounds;
                    float top = b.center.y + b.extents.y;
                    if (Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
                        && before - a.extents.y >= top - 0.05f && a.center.y - a.extents.y < top)
                    {
                        body.position = new Vector2(a.center.x, top + a.extents.y);
                        body.velocity.y = 0;
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.gameObject.alive
                        || !b.gameObject.alive || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only enter calls are sent, and neither object needs a Rigidbody2D. Unity
                    // also sends OnTriggerStay2D and OnTriggerExit2D, and it needs a Rigidbody2D
                    // on at least one of the two.
                    foreach (var component in a.gameObject.components.ToList()) Host.Call(component, "OnTriggerEnter2D", b);
                    foreach (var component in b.gameObject.components.ToList()) Host.Call(component, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}
