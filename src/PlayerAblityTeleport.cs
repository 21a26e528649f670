/*
 * Sets up the teleport ability: Initialize adds a PlayerAbilityTeleportCaster, passes it to
 * special upgrades and gives it this ability for its sound; no stats are copied. Only GetMainStat
 * returns a line, the cooldown at stats[0]; the other stat methods return null.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities2.0/TeleportAbility")]
public class PlayerAblityTeleport : PlayerAbility
{
    private PlayerAbilityTeleportCaster caster;
    public override string GetFourthStat()
    {
        return null;
    }

    public override string GetMainStat()
    {
        string mainStat = Constants.COOLDOWNSTAT + ": " + startHighlighter + stats[0].GetBaseAmount().ToString() + endHighlighter + " seconds";
        return mainStat;
    }

    public override string GetSecondStat()
    {
        return null;
    }

    public override string GetThirdStat()
    {
        return null;
    }

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<PlayerAbilityTeleportCaster>();

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (upgrades[i] is PlayerAbilityUpgradeSpecial)
            {
                PlayerAbilityUpgradeSpecial upgrade = upgrades[i] as PlayerAbilityUpgradeSpecial;
                upgrade.Initialize(this, caster);
            }
        }

        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.TeleportTriggered();
    }
}
