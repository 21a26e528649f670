/*
 * Base for upgrades with custom behaviour. It supplies no stat lines and no setup unless a
 * subclass overrides them.
 */
using UnityEngine;

public class PlayerAbilityUpgradeSpecial : PlayerAblityUpgrade
{
    public override string GetMainStat()
    {
        return null;
    }

    public override string GetSecondStat()
    {
        return null;
    }

    public override string GetThirdStat()
    {
        return null;
    }

    public override void Initialize(PlayerAbility ability, PlayerAbilityCaster caster)
    {

    }

    
}
