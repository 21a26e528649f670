/*
 * Upgrade asset that spawns an explosion at a caster's start or end position, or both, and damages
 * enemies in a radius. Initialize finds CharacterStats above the caster and subscribes Explode to
 * the chosen events. Each Explode places and plays the particle effect and collects non-trigger
 * colliders in a sphere. It counts each Rigidbody once and damages those carrying EnemyHealth.
 * Damage is a percentage of the character's power, read fresh at each explosion.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/SpecialUpgrade/ExlodeUpgrade")]
public class PlayerAbilityUpgradeExplode : PlayerAbilityUpgradeSpecial
{

    [Header("Explode")]
    [SerializeField] private bool explodeOnStart;
    [SerializeField] private bool explodeOnEnd;
    [SerializeField] GameObject TeleportDamagePrefab;
    [SerializeField] int explosionRadius;
    [SerializeField] float damageMultiplierInPercent;
    Vector3 position;
    CharacterStats characterStats;

    public override string GetMainStat()
    {
        string value = Constants.DAMAGESTAT + ": " + startHighlighter + damageMultiplierInPercent.ToString() + endHighlighter + "%";
        return value;
    }

    public override string GetSecondStat()
    {
        string value = Constants.RADIUSSTAT + ": " + startHighlighter + explosionRadius.ToString() + endHighlighter + " meter";
        return value;
    }

    public override void Initialize(PlayerAbility ability, PlayerAbilityCaster caster)
    {
        // Searched from the caster upward, so the stats may sit on the caster or any parent. When
        // none is found this only logs, and CalculateDamage later depends on it.
        characterStats = caster.GetComponentInParent<CharacterStats>();
        if (characterStats == null)
        {
            Debug.Log(name + " didnt finde characterStats");
        }
        // At upgrade level 0 neither event is hooked, so the upgrade has no effect.
        if (explodeOnStart && upgradeLevel != 0)
        {
            caster.onStart += Explode;
        }
        if(explodeOnEnd && upgradeLevel != 0)
        {
            caster.onEnd += Explode;
        }
    }

    void Explode(Vector3 lokation)
    {
        position = lokation;
        GameObject explosion = Instantiate(TeleportDamagePrefab, position, TeleportDamagePrefab.transform.rotation);
        // The shape module is a struct handle; setting its radius still updates the spawned
        // particle system.
        var sh = explosion.GetComponent<ParticleSystem>().shape;
        sh.radius = explosionRadius;
        explosion.GetComponent<ParticleSystem>().Play();

        Collider[] colliders = Physics.OverlapSphere(position, explosionRadius);
        List<Rigidbody> hitBodies = new List<Rigidbody>();
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].isTrigger) continue;

            // A rigidbody with several colliders in range is hit once.
            Rigidbody rb = colliders[i].GetComponent<Rigidbody>();
            if (!rb || hitBodies.Contains(rb)) continue;
            hitBodies.Add(rb);

            // Health is read from the rigidbody's object.
            EnemyHealth enemyHealth = rb.GetComponent<EnemyHealth>();
            if (!enemyHealth) continue;

            enemyHealth.TakeDamage(CalculateDamage());
        }
    }

    int CalculateDamage()
    {
        // Example: power 50 at 150 percent gives 75. Power 10 at 33 percent gives 3.3, which the
        // int cast truncates to 3.
        int value = (int)((float)characterStats.power.GetValue() * (damageMultiplierInPercent / 100f));
        return value;
    }
}
