/*
 * Ability asset for a projectile attack. Initialize adds a ProjektileCaster to the given object
 * and copies into it the percentage damage multiplier, blast radius, level, prefab and the three
 * projectile counts. TriggerAbility forwards to ShootParticles.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/ProjektileAbility")]
public class ProjektileAbility : Ability
{
    [Header("Specific Ability Stats")]
    public float damageMultiplierInPercent;
    public float damagePerLevelInPercent;
    public float explosionRadius;
    public int at8ProjectileCount;
    public int atMaxProjectileCount;
    public int baseProjectileCount = 1;

    [Header("Prefab to Spawn")]
    public GameObject projektilePrefab;

    private ProjektileCaster projektileCaster;
    private float calculatedDamageMulitplier;

    public override void Initialize(GameObject obj)
    {
        projektileCaster = obj.AddComponent<ProjektileCaster>();

        CalculateDamageMultiplier();

        projektileCaster.damageMultiplier = calculatedDamageMulitplier;
        projektileCaster.explosionRadius = explosionRadius;
        projektileCaster.abilityLevel = abilityLevel;
        projektileCaster.projektilePrefab = projektilePrefab;
        projektileCaster.baseProjectileCount = baseProjectileCount;
        projektileCaster.at8ProjectileCount = at8ProjectileCount;
        projektileCaster.atMaxProjectileCount = atMaxProjectileCount;
        projektileCaster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        projektileCaster.ShootParticles();
    }

    public float GetCalculatedDmageMulitplier()
    {
        // Recomputes from the current abilityLevel, so the result can differ from the value copied
        // into the caster at Initialize.
        CalculateDamageMultiplier();
        return calculatedDamageMulitplier;
    }

    private void CalculateDamageMultiplier()
    {
        // Example: 80 percent base, 10 per level and level 4 give 120, which the caster divides by
        // 100.
        calculatedDamageMulitplier = damageMultiplierInPercent + (abilityLevel * damagePerLevelInPercent);
    }
}
