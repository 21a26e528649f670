/*
 * Sets up a fire ball ability: Initialize adds a PlayerAbilityFireBallCaster to the given object,
 * hands it to each special upgrade, then copies the stats it finds by name, plus the prefab,
 * offset and itself, into the caster. TriggerAbility only arms the caster, which spawns the prefab
 * on the next ground touch. The Get...Stat methods build highlighted display lines from base
 * amounts at fixed list positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/SpawnFireBall")]
public class PlayerAbilityFireBall : PlayerAbility
{
    [Header("FireBall")]

    public Vector3 abilityOffset;
    public GameObject prefabToSpawn;

    private PlayerAbilityFireBallCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityFireBallCaster>();

        // Upgrades get the caster before any of its fields are filled below.
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        // Stats are matched by name, so list order does not matter here; a stat that is absent
        // leaves its caster field at the default.
        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.damageMulitplier = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                // Truncated to int before it is stored in a float field, so 2.7 becomes 2.
                caster.abilityRadius = (int)stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.DURATIONSTAT)
            {
                caster.abilityDuration = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.SHOOTRATE)
            {
                caster.shootRate = stats[i].GetAmountWithModifier();
            }
        }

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
        // Reads by position: stats[0] must be the duration, stats[1] the cooldown and stats[2] the
        // damage, each without modifiers.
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
        string mainStat = Constants.DAMAGESTAT + ": " + startHighlighter + stats[2].GetBaseAmount().ToString() + endHighlighter + "%";
        return mainStat;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
