using UnityEngine;

//Wird auch auf dem Prefab bearbeitet was gespawnt wird
public class ProjektileAbilityDamage : MonoBehaviour
{
    /// <summary>
    /// Set by ProjektileCaster at start; each particle collision damages every enemy body within
    /// explosionRadius of the object that was hit.
    /// </summary>
    [HideInInspector]public float damage;
    [HideInInspector]public float explosionRadius;

    //erstellen Area Kollider for damage
    private void OnParticleCollision(GameObject other)
    {
        // Hits on trigger colliders cause no explosion, and the object that was hit must have a
        // Collider.
        if (!other.GetComponent<Collider>().isTrigger)
        {
            Collider[] hitColliders = Physics.OverlapSphere(other.transform.position, explosionRadius);
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].isTrigger)
                {
                    continue;
                }

                Rigidbody rigidbody = hitColliders[i].GetComponent<Rigidbody>();
                if (!rigidbody)
                {
                    continue;
                }

                EnemyHealth enemyHealth = rigidbody.GetComponent<EnemyHealth>();

                if (!enemyHealth)
                {
                    continue;
                }

                enemyHealth.TakeDamage((int)damage);
            }
        }
    }
}
