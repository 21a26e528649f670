/*
 * Sets up the slow field ability: Initialize adds a PlayerAbilitySlowFieldCaster, passes it to
 * special upgrades and copies slow, radius, duration and damage by name, plus the prefab, offset
 * and itself. TriggerAbility calls the caster's CastAbility. The display lines read base amounts
 * at fixed positions: slow at 0, cooldown at 1, duration at 2 and radius at 3.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/SlowField")]
public class PlayerAbilitySlowField : PlayerAbility
{
    [Header("Slow")]

    public Vector3 abilityOffset;

    public GameObject prefabToSpawn;

    private PlayerAbilitySlowFieldCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilitySlowFieldCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].abilityStat.name == Constants.SLOW)
            {
                caster.slowAmount = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                // Truncated to int, so a radius of 4.5 becomes 4.
                caster.fieldRadius = (int)stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.DURATIONSTAT)
            {
                // One duration stat feeds two fields: a modified duration of 6 gives fieldDuration
                // 6 and slowDuration 3, matching the halved value shown in GetMainStat.
                caster.fieldDuration = stats[i].GetAmountWithModifier();
                caster.slowDuration = stats[i].GetAmountWithModifier() / 2;
            }
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.damageMulitplier = stats[i].GetAmountWithModifier();
            }

        }

        // Set after the stat loop, so these do not depend on any stat being present.
        caster.thingToSpawn = prefabToSpawn;
        caster.abilityOffset = abilityOffset;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }
    public override string GetMainStat()
    {
        // Combines the slow at stats[0] with half the base amount of stats[2] as seconds, as the
        // slow lasts half the field duration. Like the other lines, it reads by position, not by name.
        string mainStat = Constants.SLOW + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + "% for " + startHighlighter + (stats[2].GetBaseAmount() / 2).ToString() + endHighlighter + " seconds";

        return mainStat;
    }

    public override string GetSecondStat()
    {
        string mainStat = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[1].GetBaseAmount().ToString() + endHighlighter + " seconds";

        return mainStat;
    }

    public override string GetThirdStat()
    {
        // Uses the base amount of stats[3], without modifiers.
        string mainStat = Constants.RADIUSSTAT + ": " + startHighlighter + stats[3].GetBaseAmount().ToString() + endHighlighter + " meter";

        return mainStat;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
