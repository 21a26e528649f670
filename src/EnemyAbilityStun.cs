/*
 * Ability asset that adds an EnemyStunCaster to an enemy and copies the highlighter, timing,
 * effect, radius and duration into it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/Stun")]
public class EnemyAbilityStun : EnemyAbility
{
    [Header("Stun")]
    public GameObject stunEffekt;
    public float stunRadius;
    public float stunDuration;

    private EnemyStunCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<EnemyStunCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.stunEffekt = stunEffekt;
        caster.stunRadius = stunRadius;
        caster.stunDuration = stunDuration;
        caster.myAbility = this;
    }

    /// <summary>
    /// Forwards the enemy's power to the caster, so it throws if Initialize has not created the
    /// caster yet.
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
