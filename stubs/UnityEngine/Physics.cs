// Stand-in for the Unity engine: Physics queries over the scene's colliders, the physics step (bodies move, trigger messages) and LayerMask, plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        const int AllLayers = -1, DefaultRaycastLayers = ~(1 << 2); // layer 2: "Ignore Raycast"
        // Trigger pairs (instance IDs) that overlapped in the last step.
        internal static HashSet<long> touching = new HashSet<long>();

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => c.Distance(position) <= radius).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = Cast(ray.origin, ray.direction, 0f, false, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) =>
            Cast(ray.origin, ray.direction, 0f, false, maxDistance, DefaultRaycastLayers);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(origin, direction, 0f, false, maxDistance, DefaultRaycastLayers);

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) =>
            Cast(ray.origin, ray.direction, radius, true, maxDistance, DefaultRaycastLayers);

        static List<Collider> Colliders(int mask) =>
            Host.Live<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0).ToList();

        // Hits nearest first. A ray starting inside a collider does not hit it; a sphere sweep reports
        // colliders it overlaps at the start with distance 0 and point zero, as Unity does.
        static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float radius, bool sweep, float maxDistance, int mask)
        {
            float len = direction.magnitude;
            var hits = new List<RaycastHit>();
            if (len <= 0f) return hits.ToArray();
            Vector3 d = direction / len;
            foreach (Collider c in Colliders(mask))
            {
                if (c.Distance(origin) <= radius)
                {
                    if (sweep) hits.Add(new RaycastHit(c, new Vector3(), 0f));
                    continue;
                }
                float t = c.RayEnter(origin, d, radius);
                if (t < 0f || t > maxDistance) continue;
                Vector3 at = origin + d * t;
                hits.Add(new RaycastHit(c, sweep ? c.ClosestPoint(at) : at, t));
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // One physics step: non-kinematic bodies move by their velocity, then trigger messages.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return; // paused time: no simulation
            foreach (Rigidbody body in Host.Live<Rigidbody>().ToList())
                if (!body.isKinematic) body.position += body.velocity * dt;

            // A pair counts when one is a trigger and they belong to different bodies, at least one.
            List<Collider> cs = Colliders(AllLayers);
            List<Rigidbody> bodies = cs.Select(c => c.Body).ToList();
            var now = new HashSet<long>();
            var events = new List<(Collider a, Collider b, bool stay)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (!a.isTrigger && !b.isTrigger || bodies[i] == bodies[j] || !a.Overlaps(b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
                    now.Add(key);
                    events.Add((a, b, touching.Contains(key)));
                }
            touching = now;
            foreach (var (a, b, stay) in events)
            {
                string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, message, b);
                Send(b, message, a);
            }
        }

        // To the collider's object and, when different, its Rigidbody's object.
        static void Send(Collider c, string message, Collider other)
        {
            if (!c || !other) return;
            GameObject go = c.gameObject;
            go.SendToScripts(message, other);
            Rigidbody body = c.Body;
            if (body != null && body.gameObject != go) body.gameObject.SendToScripts(message, other);
        }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };

        // Names the host does not define are skipped.
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
                if (n != null && Host.layers.TryGetValue(n, out int layer)) m |= 1 << layer;
            return m;
        }
    }
}
