/*
 * Upgrade asset that raises one ability stat by a fixed base amount per level.
 * Initialize(PlayerAbility) adds level times base amount as a modifier to matching stats. The
 * two-argument override does nothing, so the stat changes only through the one-argument form.
 * GetMainStat builds the tooltip line, picking a unit by matching the stat name to Constants.
 * GetStatToIncrease returns the same total as a number.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/StatUpgrade")]
public class PlayerAbilityUpgradeStat : PlayerAblityUpgrade
{
    [Header("Stat")]
    public AbilityStats upgradeStat;

    public override string GetMainStat()
    {
        // At max level the line shows only the current total; below it, the line shows current and
        // next totals joined by ">>".
        bool currentlt_max_level = maxUpgradeLevel == upgradeLevel;
        string value;
        // Example: base 0.5 at level 3 gives 1.5 now and 2 next. For Duration this renders
        // "Duration: <tags>1.5</tags>>>2 seconds".
        float statToIncrease = upgradeLevel * upgradeStat.GetBaseAmount();
        float nextStatIncrease = (upgradeLevel + 1) * upgradeStat.GetBaseAmount();

        // Exact string comparison, so a stat named with different case or spacing falls through to
        // null.
        if (upgradeStat.abilityStat.name == Constants.DURATIONSTAT)
        {
            if (currentlt_max_level)
            {
                value = Constants.DURATIONSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + " seconds";
            }
            else
            {
                // Only the current value sits inside the highlight tags; the next value follows
                // unstyled.
                value = Constants.DURATIONSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>"
                    + nextStatIncrease.ToString() + " seconds";
            }
            
        }
        else if (upgradeStat.abilityStat.name == Constants.COOLDOWNSTAT)
        {
            if (currentlt_max_level)
            {
                value = Constants.COOLDOWNSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + " seconds";
            }
            else
            {
                value = Constants.COOLDOWNSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>"
                    + nextStatIncrease.ToString() + " seconds"; 
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.DAMAGESTAT)
        {
            if (currentlt_max_level)
            {
                value = Constants.DAMAGESTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + "%";
            }
            else
            {
                value = Constants.DAMAGESTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>"
                    + nextStatIncrease.ToString() + "%";
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.MOVESPEEDPERCENT)
        {
            if (currentlt_max_level)
            {
                value = Constants.MOVESPEEDPERCENT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + "%";
            }
            else
            {
                value = Constants.MOVESPEEDPERCENT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>" 
                    + nextStatIncrease.ToString() + "%";
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.PROJECTILE)
        {
            if (currentlt_max_level)
            {
                // Projectiles and shoot rate carry no unit suffix.
                value = Constants.PROJECTILE + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter;
            }
            else
            {
                value = Constants.PROJECTILE + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>" 
                    + nextStatIncrease.ToString() ;
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.RADIUSSTAT)
        {
            if (currentlt_max_level)
            {
                value = Constants.RADIUSSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + " meter";
            }
            else
            {
                value = Constants.RADIUSSTAT + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>" 
                    + nextStatIncrease.ToString() + " meter";
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.SHOOTRATE)
        {
            if (currentlt_max_level)
            {
                value = Constants.SHOOTRATE + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter;
            }
            else
            {
                value = Constants.SHOOTRATE + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>" 
                    + nextStatIncrease.ToString();
            }
        }
        else if(upgradeStat.abilityStat.name == Constants.SLOW)
        {
            if (currentlt_max_level)
            {
                value = Constants.SLOW + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + "%";
            }
            else
            {
                value = Constants.SLOW + ": " + startHighlighter + statToIncrease.ToString() + endHighlighter + ">>" 
                    + nextStatIncrease.ToString() + "%";
            }
        }
        else
        {
            // With no matching name there is no line to show, consistent with the null second and
            // third lines.
            value = null;
        }

        return value;
    }

    public override string GetSecondStat()
    {
        return null;
    }

    public override string GetThirdStat()
    {
        return null;
    }

    public float GetStatToIncrease()
    {
        // Returns the same amount that Initialize(PlayerAbility) passes as a modifier.
        float valueToIncreaseBy = upgradeLevel * upgradeStat.GetBaseAmount();
        return valueToIncreaseBy;
    }

    public override void Initialize(PlayerAbility ability, PlayerAbilityCaster caster)
    {
        
    }

    public void Initialize(PlayerAbility ability)
    {
        for (int i = 0; i < ability.stats.Count; i++)
        {
            // Stats match by the abilityStat object, not by name. Every matching entry receives
            // the modifier, so duplicate entries each get one.
            if (ability.stats[i].abilityStat == upgradeStat.abilityStat)
            {
                // At level 0 the modifier amount is zero.
                ability.stats[i].AddModifier(upgradeStat.GetBaseAmount() * upgradeLevel);
            }
        }

    }
}
