// Stand-in for the Unity engine: Rigidbody (velocity moved each physics step, forces, explosion push), plain working code so the game's scripts run on .NET.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        [NonSerialized] public Vector3 velocity;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        // ForceMode.Force: force over one fixed step, divided by the mass. Kinematic bodies ignore forces.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic && gameObject.activeInHierarchy) velocity += force * (Time.fixedDeltaTime / mass);
        }

        // Radial push away from the centre (a negative force pulls), falling off linearly to zero at the
        // radius; a zero radius pushes at full force at any distance.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = position - explosionPosition;
            float dist = d.magnitude;
            if (dist <= 0f || (explosionRadius > 0f && dist > explosionRadius)) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(d * (explosionForce * falloff / dist));
        }
    }
}
