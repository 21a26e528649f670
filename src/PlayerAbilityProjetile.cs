/*
 * Sets up the projectile ability: Initialize adds a PlayerAbilityProjectileCaster, hands it to
 * special upgrades, sets its ability and prefab and copies damage, radius and projectile count by
 * name. It calls Setup last because Setup builds the projectiles from those values. TriggerAbility
 * fires at once, with no targeting.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Abilities2.0/ProjektileAbility")]
public class PlayerAbilityProjetile : PlayerAbility
{
    [SerializeField]
    private GameObject projektilePrefab;
    private PlayerAbilityProjectileCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityProjectileCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        caster.myAbility = this;
        caster.projektilePrefab = projektilePrefab;

        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.damageMultiplier = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                caster.explosionRadius = (int)stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.PROJECTILE)
            {
                // Truncated, so 2.9 becomes 2 projectiles; the caster keeps its default of 1 when
                // no such stat exists.
                caster.projectileAmount = (int)stats[i].GetAmountWithModifier();
            }
        }

        // Must stay after the stat loop; if called earlier, Setup would use the default damage,
        // radius and count.
        caster.Setup();
    }

    public override void TriggerAbility()
    {
        caster.ShootParticles();
    }
    public override string GetMainStat()
    {
        // Reads by position: stats[0] damage, stats[2] projectile count and stats[3] cooldown;
        // none of these lines reads stats[1].
        string mainStat = Constants.DAMAGESTAT + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + "%";

        return mainStat;
    }

    public override string GetSecondStat()
    {
        string mainStat = Constants.PROJECTILE + ": " + startHighlighter + stats[2].GetBaseAmount().ToString() + endHighlighter;

        return mainStat;
    }

    public override string GetThirdStat()
    {
        string mainStat = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[3].GetBaseAmount().ToString() + endHighlighter + " seconds";

        return mainStat;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
