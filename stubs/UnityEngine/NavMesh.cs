// Stand-in for the Unity engine: NavMeshAgent (straight-line movement), NavMesh.SamplePosition over "Ground" colliders and NavMeshHit, plain working code so the game's scripts run on .NET.
using System;
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        [NonSerialized] public bool isStopped;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;
        [NonSerialized] Vector3 lastVelocity;

        // Without a destination the agent's own position, so it stands still.
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
        public Vector3 velocity => lastVelocity;

        // Only an enabled agent on an active object takes a destination, as in Unity.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            this.target = target;
            hasPath = true;
            return true;
        }

        // Each frame: move straight toward the destination at speed, stop within stoppingDistance, face
        // the moving direction; velocity is this frame's movement per second.
        internal static void StepAll()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            foreach (NavMeshAgent a in Host.Live<NavMeshAgent>().ToList())
            {
                a.lastVelocity = new Vector3();
                if (!a.enabled || a.isStopped || !a.hasPath) continue;
                Vector3 pos = a.transform.position, to = a.target - pos;
                float dist = to.magnitude, step = MathF.Min(a.speed * dt, dist - a.stoppingDistance);
                if (step <= 0f) continue;
                Vector3 move = to * (step / dist);
                a.transform.position = pos + move;
                a.lastVelocity = move / dt;
                if (move.x * move.x + move.z * move.z > 1e-12f) a.transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0f, move.z));
            }
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The nearest point on top of an enabled collider tagged "Ground" within maxDistance.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (Collider c in Host.Live<Collider>())
            {
                if (!c.enabled || !c.CompareTag("Ground")) continue;
                Vector3 p = c.Top(sourcePosition);
                float d = (p - sourcePosition).magnitude;
                if (d <= maxDistance && d < best) { best = d; hit.position = p; }
            }
            return best < float.PositiveInfinity;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }
}
