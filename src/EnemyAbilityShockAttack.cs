/*
 * Ability asset that adds a ShockAttackCaster to an enemy and passes it the effect, radius, stun
 * length and damage factor. SetValues and TriggerAbility need Initialize to have set the caster
 * first.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/ShockAttack")]
public class EnemyAbilityShockAttack : EnemyAbility
{
    [Header("Shock")]
    public GameObject shockEffekt;
    public float shockRadius;
    /// <summary>
    /// This is how many seconds each player hit stays stunned. Damage is power times
    /// damageMultiplier, truncated to an int.
    /// </summary>
    public float shockDuration;
    public float damageMultiplier;

    private ShockAttackCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<ShockAttackCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.shockEffekt = shockEffekt;
        caster.shockRadius = shockRadius;
        caster.shockDuration = shockDuration;
        caster.damageMultiplier = damageMultiplier;
        caster.myAbility = this;
    }
    public override void SetValues(int power)
    {
        caster.enemyPower = power;
    }

    public override void TriggerAbility()
    {
        caster.Cast();
    }
}
