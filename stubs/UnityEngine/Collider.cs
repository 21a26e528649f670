// Stand-in for the Unity engine: Collider, SphereCollider, CapsuleCollider and BoxCollider with their shape tests, plain working code so the game's scripts run on .NET.
using System;

namespace UnityEngine
{
    // A shape is a core (point, segment or axis-aligned box) grown by Radius. No scale.
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float Radius => 0f;
        internal virtual void Segment(out Vector3 a, out Vector3 b) { a = b = transform.position; }
        internal Vector3 World(Vector3 center) => transform.position + transform.rotation * center;
        internal Rigidbody Body => GetComponentInParent<Rigidbody>();
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        internal virtual Vector3 CoreClosest(Vector3 p)
        {
            Segment(out var a, out var b);
            Vector3 ab = b - a;
            float l = Dot(ab, ab);
            return l > 0f ? a + ab * Mathf.Clamp(Dot(p - a, ab) / l, 0f, 1f) : a;
        }

        // Distance from p to the shape, 0 inside or on it.
        internal float Distance(Vector3 p) => MathF.Max(0f, (p - CoreClosest(p)).magnitude - Radius);

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 q = CoreClosest(p), d = p - q;
            float m = d.magnitude;
            return m <= Radius ? p : q + d * (Radius / m);
        }

        // Distance along the unit ray o + d t to where it enters the shape grown by `grow`, for an
        // origin outside it; -1 when it misses.
        internal virtual float RayEnter(Vector3 o, Vector3 d, float grow)
        {
            Segment(out var a, out var b);
            float r = Radius + grow, best = RaySphere(o, d, a, r), t = RaySphere(o, d, b, r);
            if (t >= 0f && (best < 0f || t < best)) best = t;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 n = ab / len, oa = o - a, dp = d - n * Dot(d, n), op = oa - n * Dot(oa, n);
                float A = Dot(dp, dp), B = Dot(dp, op), h = B * B - A * (Dot(op, op) - r * r);
                if (A > 1e-9f && h >= 0f)
                {
                    t = (-B - MathF.Sqrt(h)) / A;
                    float s = Dot(oa + d * t, n);
                    if (t >= 0f && s >= 0f && s <= len && (best < 0f || t < best)) best = t;
                }
            }
            return best;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 oc = o - c;
            float b = Dot(oc, d), h = b * b - (Dot(oc, oc) - r * r);
            if (h < 0f) return -1f;
            float t = -b - MathF.Sqrt(h);
            return t >= 0f ? t : -1f;
        }

        // The point on top of the shape over (p.x, p.z), the horizontal point clamped into the shape.
        internal virtual Vector3 Top(Vector3 p)
        {
            Vector3 c = CoreClosest(new Vector3(p.x, p.y + 1e4f, p.z));
            float dx = p.x - c.x, dz = p.z - c.z, h = MathF.Sqrt(dx * dx + dz * dz), r = Radius;
            if (h > r) { dx *= r / h; dz *= r / h; h = r; }
            return new Vector3(c.x + dx, c.y + MathF.Sqrt(MathF.Max(0f, r * r - h * h)), c.z + dz);
        }

        // Shapes meet when their cores are within the sum of the radii (cores are convex: alternate
        // closest points to find their distance).
        internal bool Overlaps(Collider o)
        {
            Vector3 x = CoreClosest(o.CoreClosest(transform.position)), y = x;
            for (int i = 0; i < 16; i++) { y = o.CoreClosest(x); x = CoreClosest(y); }
            return (x - y).magnitude <= Radius + o.Radius + 1e-5f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float Radius => radius;
        internal override void Segment(out Vector3 a, out Vector3 b) { a = b = World(center); }
    }

    // Upright capsule (along the object's up axis).
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override float Radius => radius;
        internal override void Segment(out Vector3 a, out Vector3 b)
        {
            Vector3 c = World(center), up = transform.rotation * new Vector3(0f, MathF.Max(0f, height / 2f - radius), 0f);
            a = c - up; b = c + up;
        }
    }

    // Axis-aligned box around its rotated centre.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        void Box(out Vector3 min, out Vector3 max) { Vector3 c = World(center), e = size / 2f; min = c - e; max = c + e; }

        internal override Vector3 CoreClosest(Vector3 p)
        {
            Box(out var min, out var max);
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal override Vector3 Top(Vector3 p)
        {
            Box(out var min, out var max);
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), max.y, Mathf.Clamp(p.z, min.z, max.z));
        }

        // Slabs of the box grown by `grow` on every side.
        internal override float RayEnter(Vector3 o, Vector3 d, float grow)
        {
            Box(out var min, out var max);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = (i == 0 ? min.x : i == 1 ? min.y : min.z) - grow, hi = (i == 0 ? max.x : i == 1 ? max.y : max.z) + grow;
                if (MathF.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1f; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }
}
