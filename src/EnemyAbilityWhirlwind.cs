/*
 * Enemy whirlwind ability asset. Initialize adds a WhirlwindCaster to the enemy object and copies
 * the cast, spin and damage settings onto it. SetValues hands over the enemy's power, and
 * TriggerAbility starts the cast, so Initialize must run before either. The numeric settings are
 * copied by value, so later edits to the asset do not reach an existing caster.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/EnemyWhirlwind")]
public class EnemyAbilityWhirlwind : EnemyAbility
{
    [Header("General")]
    public float spinDuration;
    public float spinAnimationSpeed;
    public float spinMoveSpeed;
    
    [Header("Damage")]
    public float damageMulitplier;
    public float damageRadius;

    WhirlwindCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<WhirlwindCaster>();
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;
        caster.spinDuration = spinDuration;
        caster.spinAnimationSpeed = spinAnimationSpeed;
        caster.spinMoveSpeed = spinMoveSpeed;
        caster.damageMulitplier = damageMulitplier;
        caster.damageRadius = damageRadius;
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
