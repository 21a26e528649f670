/*
 * Deals damage when these particles hit an object with EnemyHealth, using the parent PlayerStats
 * power as the damage. It heals the owner by lifeLeech percent of that damage, truncated: power 40
 * with lifeLeech 25 heals 10.
 */
using UnityEngine;

public class WeaponParticleDamage : MonoBehaviour //called when particle hits object
{
    PlayerStats myStats;

    // Start is called before the first frame update
    void Start()
    {
        myStats = GetComponentInParent<PlayerStats>();
    }

    void OnParticleCollision(GameObject other)
    {
        EnemyHealth enemyHealth = other.GetComponent<EnemyHealth>();

        if (enemyHealth != null)
        {
            float damage = myStats.power.GetValue();
            enemyHealth.TakeDamage((int)damage);

            float lifeLeach = myStats.lifeLeech.GetValue();
            if (lifeLeach != 0)
            {
                myStats.Heal((int)(damage * (lifeLeach / 100)));
            }
        }
    }
}
