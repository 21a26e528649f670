/*
 * Explosion ability asset. Initialize adds an ExplosionCaster to the enemy and copies in the
 * effect, damage and radius settings plus a reference back to this asset; power and cast requests
 * are then forwarded to that caster.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/BigExplosion")]
public class EnemyAbilityExplosion : EnemyAbility
{
    [Header("Stun")]
    public GameObject explosionEffekt;
    public float percentDamageMultiplier;
    public float damageRadius;
    ExplosionCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<ExplosionCaster>();
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;
        caster.explosionEffekt = explosionEffekt;
        caster.percentDamageMultiplier = percentDamageMultiplier;
        caster.damageRadius = damageRadius;
        caster.myAbility = this;
    }

    /// <summary>
    /// Valid only after Initialize has assigned caster.
    /// </summary>
    public override void SetValues(int power)
    {
        caster.enemyPower = power;
    }

    public override void TriggerAbility()
    {
        caster.Cast();
    }
}
