/*
 * Applies a slowing, damaging area around itself. At Start it finds the Player-tagged object with
 * the matching character ID and copies the radius, slow amount, slow duration, field duration and
 * damage percentage from its slow field caster. It keeps that player's CharacterStats and sizes
 * the child particle system to match. About once a second it scans the shootable layers within the
 * radius. Each distinct non-trigger rigidbody gets a slow applied or refreshed, and takes damage
 * if it has EnemyHealth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SlowField : MonoBehaviour
{
    // Stats
    private float slowInPercent, slowDuration, damageMulitplier, fieldDuration, timer = 0, slowRadius;

    public LayerMask shootAble;
    public CharakterID charID;

    [Header("slowEffekt Effekt")]
    public GameObject slowEffektEffekt;

    private CharacterStats characterStats;

    private void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            Player p1 = players[i].GetComponent<Player>();

            if (p1.GetCharID() == charID)
            {
                PlayerAbilitySlowFieldCaster caster = players[i].GetComponentInChildren<PlayerAbilitySlowFieldCaster>();
                // Change radius of particlesystem and stats accordingly
                slowRadius = caster.fieldRadius;
                slowDuration = caster.slowDuration;
                fieldDuration = caster.fieldDuration;
                damageMulitplier = caster.damageMulitplier;
                slowInPercent = caster.slowAmount;
                characterStats = p1.GetComponent<CharacterStats>();
                // The particle shape is set only after the radius has been copied, so it matches
                // the scan area.
                SetupParticleSystem();
            }
        }
    }

    private void SetupParticleSystem()
    {
        ParticleSystem myParticleSystem = GetComponentInChildren<ParticleSystem>();

        var shape = myParticleSystem.shape;
        shape.radius = slowRadius;

        var particleMain = myParticleSystem.main;
        particleMain.duration = fieldDuration;

        myParticleSystem.Play();
    }

    private void Update()
    {
        timer += Time.deltaTime;

        // The pulse threshold is fixed at one second, and any time past it is dropped when the
        // timer resets.
        if (timer > 1f)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, slowRadius, shootAble);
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

                SlowEnemy(r_body);

                EnemyHealth enemyHealth = r_body.GetComponent<EnemyHealth>();

                if (enemyHealth == null)
                {
                    continue;
                }

                enemyHealth.TakeDamage(CalculateDamage());
            }
            timer = 0;
        }
    }

    private int CalculateDamage()
    {
        // damageMulitplier is a percentage. Power 30 with 50 gives 15, and the int cast truncates
        // any fraction.
        return (int)(characterStats.power.GetValue() * (damageMulitplier / 100));
    }

    private void SlowEnemy(Rigidbody targetRigidbody)
    {
        NavMeshAgent ra = targetRigidbody.GetComponent<NavMeshAgent>();
        if (ra != null)
        {
            SlowEffekt slowEffekt = ra.GetComponent<SlowEffekt>();
            if (slowEffekt != null)
            {
                // An existing slow takes the new percentage but keeps its original duration and
                // visual, and its timer restarts.
                slowEffekt.slowInPercent = slowInPercent;
                slowEffekt.RestartSlowEffekt();
            }
            else
            {
                slowEffekt = ra.gameObject.AddComponent<SlowEffekt>();
                slowEffekt.slowEffektEffekt = slowEffektEffekt;
                slowEffekt.slowDuration = slowDuration;
                slowEffekt.slowInPercent = slowInPercent;
                // StartOfSloweffekt has to run before the restart, so that the speed manager and
                // default speed are set when SlowAgent runs.
                slowEffekt.StartOfSloweffekt();
                slowEffekt.RestartSlowEffekt();
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, slowRadius);
    }
}
