/*
 * Pulses explosion force and damage around the field. At Start it finds the Player-tagged object
 * with the matching character ID, copies the radius and damage percentage from its implosion
 * caster, and keeps its CharacterStats for power. It also scales the ring particle size to the
 * radius. On each pulse, every non-trigger collider on the shootable layers within the radius has
 * its rigidbody pushed once, and bodies with EnemyHealth take damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImplosionField : MonoBehaviour
{
    public float implosionForce;

    public int pulsTime;

    public LayerMask shootAble;

    public ParticleSystem ringEffekt;

    public CharakterID charID;

    private int abilityLevel;
    /// <summary>
    /// Because timer starts at 1.1, a pulsTime of 1 fires on the first frame, and larger values
    /// wait pulsTime minus 1.1 seconds before the first pulse.
    /// </summary>
    private float timer = 1.1f, damageMulitplier;
    private float implosionRadius;

    private CharacterStats characterStats;

    private const float syncParticleWithExplosionRadius = 3.75f;

    private void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            Player p1 = players[i].GetComponent<Player>();

            if (p1.GetCharID() == charID)
            {
                PlayerAbilityImplosionCaster caster = players[i].GetComponentInChildren<PlayerAbilityImplosionCaster>();

                implosionRadius = caster.abilityRadius;
                damageMulitplier = caster.damageMultiplier;
                characterStats = players[i].GetComponent<CharacterStats>();
                var main = ringEffekt.main;
                // Example: a radius of 2 gives a start size of 7.5.
                main.startSize = implosionRadius * syncParticleWithExplosionRadius;
            }
        }

        GetComponent<ParticleSystem>().Play();
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer > pulsTime)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, implosionRadius, shootAble);
            List<Rigidbody> hitBodies = new List<Rigidbody>();
            for (int i = 0; i < hitColliders.Length; i++)
            {
                Collider c = hitColliders[i];
                if (c.isTrigger)
                {
                    continue;
                }

                Rigidbody r_body = c.GetComponent<Rigidbody>();

                // A rigidbody with several colliders in range is pulsed once.
                if (r_body == null || hitBodies.Contains(r_body))
                {
                    continue;
                }
                hitBodies.Add(r_body);

                Transform r_trans = r_body.transform;

                r_body.AddExplosionForce(implosionForce, transform.position, implosionRadius);

                EnemyHealth enemyHealth = r_body.GetComponent<EnemyHealth>();

                if (enemyHealth == null)
                {
                    continue;
                }

                // damageMulitplier is a percentage. Power 40 with 150 gives 60, and the int cast
                // drops any fraction.
                int damage = (int)(characterStats.power.GetValue() * (damageMulitplier / 100));
                enemyHealth.TakeDamage(damage);
            }
            // Resetting after the scan keeps pulses pulsTime apart; any time past the threshold is
            // dropped.
            timer = 0;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 8f);
    }
}
