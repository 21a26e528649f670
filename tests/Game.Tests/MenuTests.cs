using UnityEngine;
using Xunit;

public class MenuTests
{
    private static GameObject HeroPrefab(PlayerAblityUpgrade upgrade)
    {
        PlayerAbility ability = World.Asset<PlayerAbilityFireBall>("upgrades", new[] { upgrade });
        CharakterData data = World.Asset<CharakterData>("charID", CharakterID.Fire, "characterAbilities", new[] { ability });
        GameObject hero = World.Obj("Hero", tag: "Player", prefab: true);
        hero.With<Player>("characterData", data);
        return hero;
    }

    [Fact]
    public void M1_HeroExperienceIsSavedOnQuitAndGivesLevelAndSkillPointsInTheNextRun()
    {
        string folder = World.New();
        Player hero = Object.Instantiate(HeroPrefab(World.Asset<PlayerAbilityUpgradeStat>())).GetComponent<Player>();
        Assert.Equal(0, hero.GetPlayerLevel());
        hero.AddPlayerExp(100);
        Host.Quit();

        World.New(folder);
        hero = Object.Instantiate(HeroPrefab(World.Asset<PlayerAbilityUpgradeStat>())).GetComponent<Player>();
        // Level 1 costs 26 and level 2 costs 50; 24 left is short of level 3's 71.
        Assert.Equal(2, hero.GetPlayerLevel());
        Assert.Equal(2, hero.GetLeftSkillPoints());
        Assert.Empty(Host.errors);
    }
}
