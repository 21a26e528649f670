/*
 * Ability asset that adds an EnemyMeteorCaster to an enemy and gives it the explosion prefab,
 * radius and damage factor along with the shared cast settings. Later calls go straight to that
 * caster.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/Meteor")]
public class EnemyAbilityMeteor : EnemyAbility
{
    [Header("Meteor")]
    public GameObject explosionEffekt;
    /// <summary>
    /// Multiplies power directly, so power 20 with 1.5 deals 30.
    /// </summary>
    public float damageMultiplier;
    public float explosionRadius;

    private EnemyMeteorCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<EnemyMeteorCaster>();

        caster.castTime = castTime;
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.explosionEffekt = explosionEffekt;
        caster.explosionRadius = explosionRadius;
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
