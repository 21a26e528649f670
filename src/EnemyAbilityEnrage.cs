/*
 * Ability asset that adds an EnrageCaster to an enemy and copies the cast and enrage settings into
 * it, then forwards power and triggers. Initialize must come before SetValues or TriggerAbility,
 * which both use the caster it creates.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/Enrage")]
public class EnemyAbilityEnrage : EnemyAbility
{
    /// <summary>
    /// The caster divides both percentages by 100, so 150 raises attack power 30 to 45, and 50
    /// halves the movement speed.
    /// </summary>
    [Header("Enrage")]

    public float percentDamageMultiplier;
    public float enrageDuration;
    public float percentOfTotalMovementSpeed;

    [Header("Color To Change while Enraged")]
    public Color colorToChangeTo;

    private EnrageCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<EnrageCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.percentOfTotalMovementSpeed = percentOfTotalMovementSpeed;
        caster.colorToChangeTo = colorToChangeTo;
        caster.percentDamageMultiplier = percentDamageMultiplier;
        caster.enrageDuration = enrageDuration;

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
