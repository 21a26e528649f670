/*
 * Turns each particle collision with a non-trigger collider into an area hit. Every rigidbody
 * within explosionRadius of the struck object that has an EnemyHealth takes damage once, truncated
 * to an int. Both fields are filled by ProjektileCaster in its Start.
 */
using System.Collections.Generic;
using UnityEngine;

//Wird auch auf dem Prefab bearbeitet was gespawnt wird
public class ProjektileAbilityDamage : MonoBehaviour
{
    [HideInInspector]public float damage;
    [HideInInspector]public float explosionRadius;

    //erstellen Area Kollider for damage
    private void OnParticleCollision(GameObject other)
    {
        if (!other.GetComponent<Collider>().isTrigger)
        {
            // The sphere is centred on the struck object, not on the particle's contact point.
            Collider[] hitColliders = Physics.OverlapSphere(other.transform.position, explosionRadius);
            List<Rigidbody> hitBodies = new List<Rigidbody>();
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].isTrigger)
                {
                    continue;
                }

                Rigidbody rigidbody = hitColliders[i].GetComponent<Rigidbody>();
                // A rigidbody with several colliders in range is hit once.
                if (!rigidbody || hitBodies.Contains(rigidbody))
                {
                    continue;
                }
                hitBodies.Add(rigidbody);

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
