/*
 * Ability asset that adds an ArcAttackCaster to an enemy and hands it the shared cast settings
 * plus the arc prefab, damage percentage and stationary flag. SetValues and TriggerAbility only
 * forward to that caster, so Initialize has to run first.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/ArcAttack")]
public class EnemyAbilityArcAttack : EnemyAbility
{
    [Header("Arc")]

    public GameObject arcAttack;
    /// <summary>
    /// The caster divides this by 100 before applying it, so power 50 with a value of 100 gives 50
    /// damage per particle.
    /// </summary>
    [Tooltip("If the damage per particle should be 100% type in 100")]
    public float percentDamageMultiplier;

    [Header("Is the caster Stationary while particle play?")]
    public bool isStationary;

    private ArcAttackCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<ArcAttackCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.arcAttack = arcAttack;
        caster.percentDamageMultiplier = percentDamageMultiplier;
        caster.isStationary = isStationary;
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
