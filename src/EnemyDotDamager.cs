/*
 * Area damage zone that hits players inside a sphere once per second and then destroys itself;
 * EnemyDotCaster sets its fields after spawning it.
 */
using System.Collections;
using UnityEngine;

public class EnemyDotDamager : MonoBehaviour
{
    [HideInInspector]
    public float explosionRadius;
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float duration;

    float timeleft;

    private void Start()
    {
        StartCoroutine(DealDamage());
    }

    IEnumerator DealDamage()
    {
        timeleft = duration;
        // Each pass deals a hit and then subtracts 1, and the object is destroyed once timeleft
        // reaches 0 or less. A duration of 3 hits at 0, 1 and 2 s, and a duration of 0 still hits
        // once.
        while (timeleft >= 0)
        {
            CastOverlapSphere();
            timeleft--;
            if (timeleft <= 0)
            {
                Destroy(this.gameObject);
            }
            yield return new WaitForSeconds(1);
        }
    }

    void CastOverlapSphere()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            // Only non-trigger colliders whose object has a Rigidbody with PlayerStats count, and
            // each such collider deals its own hit.
            if (colliders[i].isTrigger)
                continue;
            Rigidbody rigbod = colliders[i].GetComponent<Rigidbody>();
            if (rigbod)
            {
                PlayerStats target = rigbod.GetComponent<PlayerStats>();
                if (target)
                {
                    if (target.currentHealth > 0)
                    {
                        // The cast truncates, so 20.7 damage deals 20.
                        target.TakeDamage((int)damage);
                    }
                }
            }
        }
    }
}
