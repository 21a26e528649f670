/*
 * Ability asset that adds a HealAuraCaster to an enemy and copies the aura prefab, heal amount,
 * interval and radius into it. Power and trigger calls are forwarded to that caster afterwards.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/HealAura")]
public class EnemyAbilityHealAura : EnemyAbility
{
    [Header("Heal")]
    public GameObject healAura;
    /// <summary>
    /// The caster uses this as a plain factor and does not divide it by 100, so power 40 with 0.25
    /// heals 10 each tick.
    /// </summary>
    public float percentageHealOfPower;
    public float healEverySecond;
    public float healRadius;

    private HealAuraCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<HealAuraCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.healAura = healAura;
        caster.percentageHealOfPower = percentageHealOfPower;
        caster.healEverySecond = healEverySecond;
        caster.healRadius = healRadius;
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
