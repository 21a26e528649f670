// Stand-in for the Unity engine: ParticleSystem (play for its duration, modules, one collision along its forward ray), plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Serialized settings (Unity keeps them in the modules; the module structs below write through to these).
        public float duration = 5f, startSize = 1f;
        public float shapeRadius = 1f, shapeLength = 5f;
        public bool emissionEnabled = true;
        public bool playOnAwake = true;   // Unity's default: plays each time its object becomes active

        [NonSerialized] private bool playing, collisionPending;
        [NonSerialized] private float elapsed;
        [NonSerialized] private GameObject hitObject;
        [NonSerialized] private Vector3 hitPoint;

        private static readonly List<ParticleSystem> running = new List<ParticleSystem>();

        public struct MainModule
        {
            private readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public float duration { get => s.duration; set => s.duration = value; }
            public float startSize { get => s.startSize; set => s.startSize = value; }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem s;
            internal ShapeModule(ParticleSystem s) { this.s = s; }
            public float radius { get => s.shapeRadius; set => s.shapeRadius = value; }
            public float length { get => s.shapeLength; set => s.shapeLength = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
        }

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);

        internal override void OnActivated() { if (playOnAwake) Play(false); }

        // Plays this system and the ones below it (Unity's default withChildren = true).
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.Begin();
        }

        private void Begin()
        {
            if (!gameObject.activeInHierarchy) return;   // an inactive system does not play
            playing = true;
            elapsed = 0f;
            hitObject = null;
            collisionPending = HasCollisionScript();
            if (!running.Contains(this)) running.Add(this);
        }

        // Stops this system and the ones below it.
        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.playing = false;
                ps.collisionPending = false;
            }
        }

        public bool IsAlive(bool withChildren)
        {
            if (playing) return true;
            if (!withChildren) return false;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) if (ps.playing) return true;
            return false;
        }

        private bool HasCollisionScript()
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    if (t.GetMethod("OnParticleCollision", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, new[] { typeof(GameObject) }, null) != null) return true;
            return false;
        }

        // The particles meet the nearest enabled non-trigger collider on the forward ray within the host's range,
        // leaving out colliders of the system's own hierarchy.
        private void Collide()
        {
            collisionPending = false;
            Transform root = Root(transform);
            RaycastHit best = default;
            bool found = false;
            foreach (RaycastHit h in Physics.RaycastAll(transform.position, transform.forward, Host.particleRange))
            {
                Collider c = h.collider;
                if (!c || !c.enabled || c.isTrigger || Root(c.transform) == root) continue;
                if (!found || h.distance < best.distance) { best = h; found = true; }
            }
            if (!found) return;
            hitObject = best.collider.gameObject;
            hitPoint = best.point;
            gameObject.SendToScripts("OnParticleCollision", hitObject);
        }

        private static Transform Root(Transform t)
        {
            while (t.parent != null) t = t.parent;
            return t;
        }

        internal int CollisionEvents(GameObject other, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            if (hitObject != null && hitObject == other) events.Add(new ParticleCollisionEvent { intersection = hitPoint });
            return events.Count;
        }

        internal static void StepAll()
        {
            foreach (ParticleSystem ps in running.ToArray())
            {
                if (!ps || !ps.gameObject || !ps.gameObject.activeInHierarchy) { if ((object)ps != null) ps.playing = false; running.Remove(ps); continue; }
                if (ps.collisionPending) { if (ps.emissionEnabled) ps.Collide(); else ps.collisionPending = false; }
                ps.elapsed += Time.deltaTime;
                if (ps.elapsed >= ps.duration) ps.playing = false;
                if (!ps.playing) running.Remove(ps);
            }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
    }

    public static class ParticlePhysicsExtensions
    {
        // Fills the list with this system's collision with other (the list is cleared first) and returns the count.
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            return ps.CollisionEvents(go, collisionEvents);
        }
    }
}
