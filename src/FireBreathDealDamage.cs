/*
 * Deals the dragon's breath damage. Once Setup gives it an attack power, a loop sphere-casts
 * forward from damageDealerTransform every second and damages each living player it hits, with the
 * same filters and percentage formula as the boss's own breath.
 */
using System.Collections;
using UnityEngine;

public class FireBreathDealDamage : MonoBehaviour
{
    [Header("Damage")]
    [SerializeField] Transform damageDealerTransform;
    [SerializeField] float damageMultiInPercent = 50f;
    [SerializeField] float damageRadius = 4f;
    [SerializeField] float damageRange = 50f;

    float enemyPower;

    public void Setup(float enemyPower)
    {
        this.enemyPower = enemyPower;
        StartCoroutine(DealDamage());
    }

    IEnumerator DealDamage()
    {
        // Never ends on its own; it runs until the object is destroyed or deactivated, which for
        // the dragon happens when LerpToPosition destroys it.
        while (true)
        {
            SphereCastAndDealDamage();
            yield return new WaitForSeconds(1);
        }
    }

    private void SphereCastAndDealDamage()
    {
        Ray ray = new Ray(damageDealerTransform.position, damageDealerTransform.forward);
        RaycastHit[] hits = Physics.SphereCastAll(ray,damageRadius,damageRange);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.isTrigger)
            {
                continue;
            }
            Rigidbody hitRigid = hits[i].collider.GetComponent<Rigidbody>();
            if (!hitRigid)
            {
                continue;
            }
            PlayerStats playerTarget = hitRigid.GetComponent<PlayerStats>();
            if (!playerTarget)
            {
                continue;
            }
            if (playerTarget.currentHealth > 0)
            {
                playerTarget.TakeDamage((int)(enemyPower * (damageMultiInPercent/100f)));
            }


        }
    }
}
