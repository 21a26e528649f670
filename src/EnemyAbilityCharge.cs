/*
 * Charge ability asset. Initialize adds an EnemyChargeCaster to the enemy and copies settings into
 * it, SetValues passes on the enemy's power, and TriggerAbility starts the cast.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/Charge")]
public class EnemyAbilityCharge : EnemyAbility
{
    [Header("Charge")]
    public GameObject chargeParticles;
    public float chargeSpeed;
    EnemyChargeCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<EnemyChargeCaster>();
        caster.castTime = castTime;
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;
        caster.chargeParticles = chargeParticles;
        caster.chargeSpeed = chargeSpeed;
    }

    /// <summary>
    /// Needs Initialize to have run first, since caster is only assigned there.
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
