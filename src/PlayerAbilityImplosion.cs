/*
 * Ability asset whose Initialize adds an implosion caster to the given object and lets every
 * special upgrade hook into it. It then copies the duration, radius and damage stats (with
 * modifiers), plus the offset, the prefab and itself, onto the caster. Triggering only arms the
 * caster's targeting. The stat text methods build display strings from base amounts at fixed list
 * positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/Implosion")]
public class PlayerAbilityImplosion : PlayerAbility
{
    [Header("Implosion")]
    public Vector3 abilityOffset;
    public GameObject prefabToSpawn;

    private PlayerAbilityImplosionCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityImplosionCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if(upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        for (int i = 0; i < stats.Count; i++)
        {
            // Stats are matched by name here, so their order does not matter, unlike the text
            // getters, which read indices 0 to 2.
            if (stats[i].abilityStat.name == Constants.DURATIONSTAT)
            {
                caster.abilityDuration = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                caster.abilityRadius = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.damageMultiplier = stats[i].GetAmountWithModifier();
            }
        }

        caster.abilityOffset = abilityOffset;
        caster.prefabToSpawn = prefabToSpawn;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }

    public override string GetMainStat()
    {
        // Expects stats[0] to be duration, stats[1] cooldown and stats[2] radius; any other order
        // would label the wrong values.
        string str = Constants.DURATIONSTAT + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return str;
    }

    public override string GetSecondStat()
    {
        string str = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[1].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return str;
    }

    public override string GetThirdStat()
    {
        string str = Constants.RADIUSSTAT + ": " + startHighlighter + stats[2].GetBaseAmount().ToString() + endHighlighter + " meter";
        return str;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
