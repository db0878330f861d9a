// Stand-in for the engine's 2D physics (UnityEngine): bodies move by their velocity and gravity each
// physics step; contacts come from the host (Engine.Collide/Trigger); Raycast hits box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity = velocity + force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * 180f / Mathf.PI;

        internal void Step(float dt)
        {
            velocity = velocity + Physics2D.gravity * gravityScale * dt;
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }

        internal static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a, b));

        // the nearest enabled box collider the ray enters; boxes that hold the origin are passed over
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            // A miss returns a null collider with the distance left at the given limit (Infinity
            // by default), where Unity returns distance 0; the bool conversion is false either
            // way.
            var best = new RaycastHit2D { distance = distance };
            Vector2 d = ((Vector3)direction).normalized;
            // Only box colliders are tested, so a circle collider is never hit, unlike Unity,
            // whose raycast meets every 2D collider; and where Unity by default reports a collider
            // holding the origin at distance 0, this skips it.
            foreach (var box in Engine.ActiveObjects().SelectMany(go => go.components).OfType<BoxCollider2D>().Where(b => b.enabled))
            {
                Transform t = box.transform;
                float angle = t.rotation.eulerAngles.z * Mathf.PI / 180f;
                Vector3 s = t.lossyScale;
                Vector2 half = new Vector2(box.size.x * Math.Abs(s.x) / 2, box.size.y * Math.Abs(s.y) / 2);
                Vector2 o = Turn((Vector2)t.TransformPoint(box.offset) * -1 + origin, -angle), dl = Turn(d, -angle);
                if (Math.Abs(o.x) <= half.x && Math.Abs(o.y) <= half.y) continue;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector2 normal = Vector2.zero;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? dl.x : dl.y, ha = axis == 0 ? half.x : half.y;
                    if (Math.Abs(da) < 1e-8f) { miss = Math.Abs(oa) > ha; continue; }
                    float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        normal = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0 || near > best.distance) continue;
                best = new RaycastHit2D { collider = box, distance = near, normal = Turn(normal, angle) };
            }
            return best;
        }

        static Vector2 Turn(Vector2 v, float angle) =>
            new Vector2(v.x * (float)Math.Cos(angle) - v.y * (float)Math.Sin(angle), v.x * (float)Math.Sin(angle) + v.y * (float)Math.Cos(angle));
    }
}
