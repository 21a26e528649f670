/*
 * Deals damage each time one of this object's particles collides with an object that has an
 * EnemyHealth. Objects without one are ignored.
 */
using UnityEngine;

public class ParticleDamage : MonoBehaviour
{
    [HideInInspector] public int damage;

    void OnParticleCollision(GameObject other)
    {
        EnemyHealth health = other.GetComponent<EnemyHealth>();
        if(health != null)
        {
            health.TakeDamage(damage);
        }
    }

}
