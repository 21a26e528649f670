/*
 * Sets up an area burst around the player: Initialize adds a PlayerAreaAblityCaster, passes it to
 * special upgrades, sets the ability and nova effect, copies damage and radius by name and then
 * calls Setup. TriggerAbility casts at once, with no ground targeting.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/AreaAbility")]
public class PlayerAreaAbility : PlayerAbility
{
    [SerializeField]
    private GameObject novaEffekt;

    private PlayerAreaAblityCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAreaAblityCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        caster.myAbility = this;
        caster.novaEffekt = novaEffekt;

        for (int i = 0; i < stats.Count; i++)
        {
            if (stats[i].abilityStat.name == Constants.DAMAGESTAT)
            {
                caster.abilityMultiplier = stats[i].GetAmountWithModifier();
            }
            if (stats[i].abilityStat.name == Constants.RADIUSSTAT)
            {
                // Truncated for the int field, so 2.5 becomes 2.
                caster.explosionRadius = (int)stats[i].GetAmountWithModifier();
            }
        }

        // Setup only caches the audio source, animator and stats; it must run before the first
        // cast.
        caster.Setup();
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }
    public override string GetMainStat()
    {
        // Reads base amounts by position: damage at stats[0], cooldown at stats[1] and radius at
        // stats[2].
        string mainStat = Constants.DAMAGESTAT + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + "%";
        return mainStat;
    }

    public override string GetSecondStat()
    {
        string mainStat = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[1].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return mainStat;
    }

    public override string GetThirdStat()
    {
        string mainStat = Constants.RADIUSSTAT + ": " + startHighlighter + stats[2].GetBaseAmount().ToString() + endHighlighter + " meter";
        return mainStat;
    }

    public override string GetFourthStat()
    {
        return null;
    }
}
