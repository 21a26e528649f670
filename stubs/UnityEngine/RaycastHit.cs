// Stand-in for the Unity engine: the RaycastHit result of the physics queries, plain working code so the game's scripts run on .NET.
namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider hitCollider;
        internal float distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            hitCollider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider => hitCollider;
        public Vector3 point { get; }
        // The attached Rigidbody's transform when there is one, else the collider's.
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody body = hitCollider.Body;
                return body != null ? body.transform : hitCollider.transform;
            }
        }
    }
}
