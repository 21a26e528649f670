/*
 * Ability asset whose Initialize adds an invisibility caster to the given object and lets special
 * upgrades hook into it. It copies the duration and movement speed bonus stats (with modifiers),
 * plus the material, the blend speed and itself, onto the caster. Triggering runs the caster at
 * once, with no targeting. The stat text uses base amounts from list positions 0 and 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/Invisible")]
public class PlayerAbilityInvisible : PlayerAbility
{
    [Header("Invisible")]
    // Material which is shown when invisible
    public Material invisMaterial;

    // Speed at which invis color radius spread out
    public float invisBlendSpeed;

    private PlayerAbilityInvisibleCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityInvisibleCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if(upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }
        // Für alle Stats, caster.stat von Stat
        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].abilityStat.name == Constants.DURATIONSTAT)
            {
                caster.invisDuration = stats[i].GetAmountWithModifier();
            }
            // This stat is a percentage, which the caster adds on top of the current movement
            // speed.
            if (stats[i].abilityStat.name == Constants.MOVESPEEDPERCENT)
            {
                caster.aditionalMovespeedInPercent = stats[i].GetAmountWithModifier();
            }
        }

        caster.invisMaterial = invisMaterial;
        // Overwrites the caster's 2.5 default blend speed with this asset's value, even when that
        // value is 0.
        caster.invisBlendSpeed = invisBlendSpeed;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.TriggerAbility();
    }

    public override string GetMainStat()
    {
        // Reads stats[0] as duration and stats[1] as cooldown, whatever their names.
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
        return null;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
