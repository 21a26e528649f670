/*
 * Sets up the fire storm ability in the same way as the fire ball: Initialize adds a
 * PlayerAbilityFireStormCaster, passes it to special upgrades and copies damage, radius and
 * duration by name. The FireStormManager on the spawned prefab later reads those caster fields,
 * finding the caster through the player whose ID matches. Display lines use base amounts at fixed
 * positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/SpawnFireStorm")]
public class PlayerAbilityFireStorm : PlayerAbility
{
    [Header("FireBall")]

    public Vector3 abilityOffset;

    public GameObject prefabToSpawn;

    private PlayerAbilityFireStormCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityFireStormCaster>();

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
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.damageMultiplier = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                // Truncated for the caster's int field, so a radius of 3.5 becomes 3.
                caster.explosionRadius = (int)stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.DURATIONSTAT)
            {
                caster.abilityDuration = stats[i].GetAmountWithModifier();
            }
        }

        caster.prefabToSpawn = prefabToSpawn;
        caster.abilityOffset = abilityOffset;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }
    public override string GetMainStat()
    {
        // Reads by position: stats[0] duration, stats[1] cooldown, stats[2] damage and stats[3]
        // radius, each without modifiers.
        string mainStat = Constants.DURATIONSTAT + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return mainStat;
    }

    public override string GetSecondStat()
    {
        string mainStat = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[1].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return mainStat;
    }

    public override string GetThirdStat()
    {
        // Joins the damage at stats[2] with the radius at stats[3]; the radius carries no
        // highlighter tags.
        string mainStat = Constants.DAMAGESTAT + ": " + startHighlighter + stats[2].GetBaseAmount().ToString() + endHighlighter + "% in " + stats[3].GetBaseAmount().ToString() + " meter";
        return mainStat;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
