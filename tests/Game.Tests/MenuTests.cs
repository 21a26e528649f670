/*
 * Drives the game's menu scene through its behaviour: hero experience and levels, ability
 * upgrades, equipment, inventory and shop, hero choice, level buttons, hints, settings, reset and
 * scene loading. Most tests start a run with World.New, seed the Fire hero's saved exp through
 * Exp, build the scene with Menu, and then act through Host clicks, steps and timed runs.
 * Persistence is tested by keeping the folder that World.New returns, ending the run with
 * Host.Quit and reopening the same folder, or by reopening it without a quit to see what was
 * written at once. Menu must run before Hero, OpenAbilities, Spend, Id or Shown, which read the
 * fields it fills. Each test also asserts that Host.errors stayed empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the fields below start empty for every test and are
/// filled only when Menu runs.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Builds an unplaced Fire hero prefab whose one fireball ability carries the given upgrade.
    /// This lets a test control the upgrade levels that are taken from the hero level when skill
    /// points are counted. Callers write the saved exp first and then instantiate, and the new
    /// Player reports the level that exp gives.
    /// </summary>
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
        // A fresh folder with no saved exp, so the hero starts at level 0.
        string folder = World.New();
        Player hero = Object.Instantiate(HeroPrefab(World.Asset<PlayerAbilityUpgradeStat>())).GetComponent<Player>();
        Assert.Equal(0, hero.GetPlayerLevel());
        // The 100 exp reach the next run only because Host.Quit makes the hero save them.
        hero.AddPlayerExp(100);
        Host.Quit();

        World.New(folder);
        hero = Object.Instantiate(HeroPrefab(World.Asset<PlayerAbilityUpgradeStat>())).GetComponent<Player>();
        // Level 1 costs 25 and level 2 costs 50; the 25 left are short of level 3's 71.
        Assert.Equal(2, hero.GetPlayerLevel());
        // Two levels less the default upgrade's level 0 leaves two points.
        Assert.Equal(2, hero.GetLeftSkillPoints());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M2_ClickedAbilityAndUpgradeShowInThePanelHighlightedAndLockedAbilityIsGrey()
    {
        World.New();
        // This gives hero level 2: above the fireball's unlock level 1 and below nova's 5.
        Exp(100);
        Menu();
        OpenAbilities();
        // Kept now so the colour changes can be read from it after the clicks.
        Image fireball = abilities[0].GetComponent<Image>();
        // Clicking an ability fills the panel: panel[0] is the name, panel[2] the first stat line
        // and panel[6] the level line.
        Host.Click(abilities[0].GetComponent<Button>());
        Assert.Equal("Fireball", panel[0].text);
        Assert.Equal("Duration: <b><color=#FFB024>2</color></b> seconds", panel[2].text);
        // The level line stays hidden for an open ability. It shows for upgrades and for locked
        // abilities.
        Assert.False(panel[6].gameObject.activeSelf);
        Assert.Equal(Color.cyan, fireball.color);
        // Selecting an upgrade moves the highlight. The ability goes back to white, and the
        // upgrade takes the cyan given as visualUpgradeColor.
        Host.Click(upgrades[0].GetComponent<Button>());
        // Up0 was built with maxUpgradeLevel 1, hence 0/1.
        Assert.Equal(new[] { "Up0", "Level: 0/1" }, new[] { panel[0].text, panel[6].text });
        Assert.True(upgradeButton.gameObject.activeSelf);
        Assert.Equal(new[] { Color.white, Color.cyan }, new[] { fireball.color, upgrades[0].GetComponent<Image>().color });
        // Nova needs hero level 5: it and its upgrade are grey.
        Assert.Equal(new[] { Color.grey, Color.grey }, new[] { abilities[1].GetComponent<Image>().color, upgrades[2].GetComponent<Image>().color });
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M3_UpgradeButtonRaisesTheUpgradeSavesItTakesAPointAndUnlocksTheNext()
    {
        string folder = World.New();
        Exp(100);
        Menu();
        Player hero = OpenAbilities();
        // upgrades[1] is chained to upgrades[0] and stays locked until that one is at its max.
        Assert.False(upgrades[1].IsUpgradeUnlocked());
        Spend(upgrades[0]);
        Assert.Equal(1, ups[0].upgradeLevel);
        // Two points at level 2, less the one just spent.
        Assert.Equal(1, hero.GetLeftSkillPoints());
        Assert.Equal("Level: 1/1", panel[6].text);
        // Up0 is now at its max of 1, which unlocks Up1.
        Assert.True(upgrades[1].IsUpgradeUnlocked());
        Assert.Empty(Host.errors);
        World.New(folder);   // a run that ends without quitting keeps only what was saved at once
        Menu();
        Assert.Equal(1, ups[0].upgradeLevel);
    }

    [Fact]
    public void Upgrades_UnlockAlongTheChainAndNeedAnOpenAbilityAPointAndRoomBelowMax()
    {
        World.New();
        Exp(100);   // hero level 2: two points
        Menu();
        Player hero = OpenAbilities();
        Spend(upgrades[1]);   // the one before it is not at max
        Spend(upgrades[2]);   // its ability unlocks at level 5
        // Neither click above took a point.
        Assert.Equal(2, hero.GetLeftSkillPoints());
        Host.Click(abilities[1].GetComponent<Button>());
        Assert.True(panel[6].gameObject.activeSelf);
        Assert.Equal("Unlocks at hero level 5", panel[6].text);
        // Up0 goes to 1/1 and takes one point.
        Spend(upgrades[0]);
        Spend(upgrades[0]);   // at max
        Assert.Equal(1, hero.GetLeftSkillPoints());
        // Up1 goes to 1 of its max 2 and takes the last point.
        Spend(upgrades[1]);
        Spend(upgrades[1]);   // no point left
        // Up2 stays 0 because nova is still locked.
        Assert.Equal(new[] { 1, 1, 0 }, ups.Select(u => u.upgradeLevel));
        Assert.Equal(0, hero.GetLeftSkillPoints());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Level_CostsMustBeExceededStopsAt25AndSkillPointsAreLevelLessUpgradeLevels()
    {
        World.New();
        // The one upgrade already sits at level 3, more than the level this hero reaches from 100
        // exp.
        GameObject prefab = HeroPrefab(World.Asset<PlayerAbilityUpgradeStat>("upgradeLevel", 3));
        // Each call writes new saved exp before instantiating, so every copy starts from its own
        // exp.
        Player Hero(int exp) { Exp(exp); return Object.Instantiate(prefab).GetComponent<Player>(); }
        Assert.Equal(0, Hero(25).GetPlayerLevel());   // level 1 costs 25
        // The cost must be exceeded, not matched: 25 exp stays at level 0 and 26 reaches level 1.
        Assert.Equal(1, Hero(26).GetPlayerLevel());
        // Even a million exp stops at level 25.
        Assert.Equal(25, Hero(1000000).GetPlayerLevel());
        Player hero = Hero(100);
        Assert.Equal(2, hero.GetPlayerLevel());
        // Level 2 minus upgrade level 3 gives -1. The count is not clamped at zero.
        Assert.Equal(-1, hero.GetLeftSkillPoints());
        // 100 less 25 and 50 leaves 25 toward level 3's cost of 71, a fraction of about 0.352.
        Assert.Equal(25f / 71f, hero.GetNeededExpInPercent(), 4);
        hero.ResetEverthing();
        // Points come out 0 rather than -1, so by level minus upgrade levels the upgrade level was
        // cleared as well.
        Assert.Equal(new[] { 0, 0 }, new[] { hero.GetPlayerLevel(), hero.GetLeftSkillPoints() });
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M4_UpgradeLevelIsSavedOnQuitLoadedOnEnableAndResetAtOnce()
    {
        string folder = World.New();
        // The upgrade asset is set directly, with no menu built, and written by the quit.
        World.Asset<PlayerAbilityUpgradeSpecial>().upgradeLevel = 2;
        Host.Quit();
        World.New(folder);
        World.Obj("Menu");   // made first this run, so the upgrade gets another instance ID
        PlayerAblityUpgrade upgrade = World.Asset<PlayerAbilityUpgradeSpecial>();
        // The level comes back even though the asset's instance ID differs from the last run.
        Assert.Equal(2, upgrade.upgradeLevel);
        // The reset level is written at once, so the next run, opened without a quit, loads 0.
        upgrade.ResetUpgrade();
        Assert.Empty(Host.errors);
        World.New(folder);   // ends without quitting
        Assert.Equal(0, World.Asset<PlayerAbilityUpgradeSpecial>().upgradeLevel);
    }

    [Fact]
    public void M5_EquippedItemReplacesTheDefaultWithItsModifiersUntilUnequipped()
    {
        World.New();
        Exp(30);   // hero level 1, as the sword asks
        Menu();
        Player hero = Hero();
        EquipmentManager equipment = hero.GetComponent<EquipmentManager>();
        Stat power = hero.GetComponent<PlayerStats>().power;
        // Before anything is equipped, the weapon slot holds defaults[4], the default made for
        // (EquipmentSlot)4.
        Assert.Same(defaults[4], equipment.GetEquipment(EquipmentSlot.Weapon));
        Assert.Equal(12, power.GetValue());   // 10 and 2 a level
        inv.Add(sword);
        // Using an item held in the inventory equips it and takes it out of the inventory.
        sword.Use();
        Assert.Same(sword, equipment.GetEquipment(EquipmentSlot.Weapon));
        Assert.Empty(inv.items);
        // 12 plus the sword's powerModifier of 5.
        Assert.Equal(17, power.GetValue());
        // Unequipping returns the sword to the inventory and the default to the slot.
        sword.UnEquip();
        Assert.Same(defaults[4], equipment.GetEquipment(EquipmentSlot.Weapon));
        Assert.Equal(new Item[] { sword }, inv.items);
        Assert.Equal(12, power.GetValue());
        equipment.ResetHeroEquipment();   // reruns Start, which sets up the error sound only once
        // There is one AudioSource even though Start ran twice.
        Assert.Single(hero.GetComponents<AudioSource>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Equip_ItemAboveTheHeroLevelGoesBackWithTheErrorTextAndSound()
    {
        string folder = World.New();
        // Hero level 2, against the crown's level 9.
        Exp(100);
        Menu();
        Player hero = Hero();
        inv.Add(crown);
        crown.Use();   // level 9
        Assert.Same(defaults[0], hero.GetComponent<EquipmentManager>().GetEquipment(EquipmentSlot.Head));
        Assert.Equal(new Item[] { crown }, inv.items);
        // The lowLevel prefab is spawned, and its Text carries the warning.
        Assert.Equal("Hero level to low!", Object.FindObjectOfType<Canvas>().GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { errorSound }, Host.Played(hero.GetComponent<AudioSource>()));
        // After 3.1 seconds the spawned canvas is gone.
        Host.Run(3.1f);
        Assert.Null(Object.FindObjectOfType<Canvas>());
        inv.Add(sword);
        // The level 1 sword fits hero level 2 and stays equipped through the quit.
        sword.Use();
        Host.Quit();
        World.New(folder);
        Exp(0);   // the saved sword is now above the hero level: at startup it goes back too
        Menu();
        hero = Hero();
        Assert.Same(defaults[4], hero.GetComponent<EquipmentManager>().GetEquipment(EquipmentSlot.Weapon));
        // The returned sword is added after the crown that was kept in the inventory.
        Assert.Equal(new Item[] { crown, sword }, inv.items);
        // The new hero's source played the error sound once, for the startup check.
        Assert.Equal(new[] { errorSound }, Host.Played(hero.GetComponent<AudioSource>()));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M6_InventoryKeepsItemsUpToItsSpaceAndTheGoldBetweenScenesAndRuns()
    {
        string folder = World.New();
        Menu();
        inv.Add(sword);
        inv.Add(crown);
        inv.Add(sword);
        // Three items fill space 3.
        Assert.True(inv.IsInventoryFull());
        // A fourth item is not added while the inventory is full.
        inv.Add(crown);
        // Remove takes the first sword, leaving the crown and then the sword.
        inv.Remove(sword);
        inv.AddGOLD(50);
        inv.ReduceGoldBy(20);
        // Scene 1 builds a new Inventory, and the test expects Inventory.instance there to hold
        // the menu's items and gold.
        Host.RegisterScene(1, () => { GameObject g = World.Obj("Level"); g.With<AllItemsData>("allItems", all); g.With<Inventory>(); World.Go(g); });
        SceneManager.LoadScene(1);
        Host.Step();
        Assert.Equal(new Item[] { crown, sword }, Inventory.instance.items);
        // 50 added less 20 spent.
        Assert.Equal(30, Inventory.instance.GetGOLD());
        Host.Quit();
        World.New(folder);
        Menu();
        // Items and gold both came back from the quit save.
        Assert.Equal(new Item[] { crown, sword }, inv.items);
        Assert.Equal(30, inv.GetGOLD());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M7_ShopSellsARandomItemOfTheSlotForItsPriceAndBuysItemsBackForTheirValue()
    {
        World.New();
        Exp(100);
        Menu();
        Hero();
        // 30 gold against the slot's cost of 20.
        inv.AddGOLD(30);
        GameObject panel = World.Obj("BuyPanel");
        Text type = UI<Text>(panel), cost = UI<Text>(panel);
        BuyItem buy = panel.With<BuyItem>("itemType", type, "valueAmount", cost, "itemImage", UI<Image>(panel), "allItems", all);
        ShopSlot slot = World.Obj("Slot").With<ShopSlot>("itemType", EquipmentSlot.Weapon, "itemCost", 20, "buyItem", panel);
        World.Go(slot.gameObject);
        // With enough gold, BuyItem opens the buy panel and fills in its type and cost texts.
        slot.BuyItem();
        Assert.True(panel.activeSelf);
        Assert.Equal(new[] { "Weapon", "20" }, new[] { type.text, cost.text });
        buy.BuyRandomItem();   // level 1 to 3 steps down to the level 1 sword
        // 30 less the price of 20.
        Assert.Equal(10, inv.GetGOLD());
        Assert.Equal(new Item[] { sword }, inv.items);
        panel.SetActive(false);
        slot.BuyItem();   // 10 gold is short
        Assert.False(panel.activeSelf);

        GameObject sell = World.Obj("SellPanel");
        Canvas canvas = sell.With<Canvas>();
        AudioSource source = sell.With<AudioSource>("playOnAwake", false);
        ShopPanel shop = sell.With<ShopPanel>("itemImage", UI<Image>(sell), "buySound", errorSound);
        Text[] rows = new Text[8];
        string[] names = { "itemNameGO", "itemLevelGO", "itemPowerGO", "itemArmorGO", "valueGO", "attackSpeedGO", "movementSpeedGO", "lifeLeechGO" };
        // Each Text is set into the private field named at the same index of names, so rows[i]
        // matches names[i].
        for (int i = 0; i < 8; i++) Host.Set(shop, names[i], (rows[i] = UI<Text>(sell)).gameObject);
        World.Go(sell);
        // One step lets the panel start before an item is shown.
        Host.Step();
        shop.AddItem(sword);
        // The rows show the name, the level, power 5 and value 7.
        Assert.Equal(new[] { "Sword", "Level: 1", "5", "7" }, new[] { rows[0].text, rows[1].text, rows[2].text, rows[4].text });
        Assert.False(rows[6].gameObject.activeSelf);
        // The canvas is enabled here so the test can see SellItem disable it.
        canvas.enabled = true;
        shop.SellItem();
        // 10 gold plus the sword's value of 7.
        Assert.Equal(17, inv.GetGOLD());
        Assert.Empty(inv.items);
        // buySound was given errorSound, so that is the clip played.
        Assert.Equal(new[] { errorSound }, Host.Played(source));
        Assert.False(canvas.enabled);
        // GetItem finds an item by itemID, 10 for the sword, and can be limited to one slot's
        // list, where a wrong slot gives null.
        Assert.Same(sword, all.GetItem(10));
        Assert.Same(sword, all.GetItem(10, EquipmentSlot.Weapon));
        Assert.Null(all.GetItem(10, EquipmentSlot.Head));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RandomItem_IsMostlyOfTheHeroLevelElseOneBelowOrAboveAndStepsDownWhenNoneIs()
    {
        World.New();
        Item Level(int level) { return World.Asset<Equipment>("level", level); }
        // Weapons of levels 4, 5 and 6, one head of level 1, and no feet.
        AllItems items = World.Asset<AllItems>("allWeapons", new[] { Level(4), Level(5), Level(6) }, "allHeads", new[] { Level(1) }, "allFeet", new Item[0]);
        // Indexed by item level, 0 to 6.
        int[] count = new int[7];
        // 1000 draws at hero level 5. The ranges allow for random spread around each share.
        for (int i = 0; i < 1000; i++) count[items.GetRandomItem(5, EquipmentSlot.Weapon).level]++;
        Assert.InRange(count[4], 150, 270);   // 21%
        Assert.InRange(count[5], 620, 760);   // 69%
        Assert.InRange(count[6], 60, 140);    // 10%
        // With no head near level 5, the draw steps down to the only head, level 1.
        Assert.Equal(1, items.GetRandomItem(5, EquipmentSlot.Head).level);
        // An empty slot list gives null.
        Assert.Null(items.GetRandomItem(5, EquipmentSlot.Feet));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M8_ChosenHeroesStandAtTheirSpawnsAndChangeWithTheChoice()
    {
        World.New();
        Menu();
        // Kept to check that the new choice destroys it.
        GameObject first = spawner.GetAktiveChar(0);
        // With no saved choice, the slots hold the Fire and Icy heroes, chars[0] and chars[1].
        Assert.Equal(new[] { CharakterID.Fire, CharakterID.Icy }, new[] { Id(0), Id(1) });
        Assert.Same(spawner.heroSpawns[0], first.transform.parent);
        // Chooses Angel and then Fire. The spawner swaps the heroes after a step.
        AllCharakterDataHolder.instance.SetSelectedChars(chars[2], chars[0]);
        Host.Step();
        // == is used because a destroyed Unity object compares equal to null while the C#
        // reference is still set.
        Assert.True(first == null);
        Assert.Equal(new[] { CharakterID.Angel, CharakterID.Fire }, new[] { Id(0), Id(1) });
        Assert.Same(spawner.heroSpawns[1], spawner.GetAktiveChar(1).transform.parent);
        // Showing one hero hides the other.
        spawner.EneableChar(CharakterID.Fire);
        Assert.Equal(new[] { false, true }, Shown());
        spawner.DisableAllChars();
        Assert.Equal(new[] { false, false }, Shown());
        spawner.EneableAllChars();
        Assert.Equal(new[] { true, true }, Shown());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M9_WonLevelIsColouredOpensTheNextAndTheBattleButtonLoadsTheChosenLevel()
    {
        string folder = World.New();
        Menu();
        // Level 2's button stays hidden while level 1 is not won. Only level 1's button is always
        // active.
        Assert.False(levelButtons[1].gameObject.activeSelf);
        // Marks level 1 as won. The quit saves it.
        levels[0].UnlockLevel();
        Host.Quit();
        World.New(folder);
        Menu();
        Image first = levelButtons[0].GetComponent<Image>(), second = levelButtons[1].GetComponent<Image>();
        // A won level's button takes colorWhenFinished.
        Assert.Equal(Color.green, first.color);
        Assert.True(second.gameObject.activeSelf);
        Host.Click(levelButtons[0].GetComponent<Button>());
        // The chosen button takes highlightedColor, and the description shows the level name and
        // enemyLevel 3 (0 + 3).
        Assert.Equal(Color.red, first.color);
        Assert.Equal(new[] { "Level 1", "3" }, new[] { levelTexts[0].text, levelTexts[2].text });
        Host.Click(levelButtons[1].GetComponent<Button>());
        // Choosing level 2 gives level 1 its won colour back.
        Assert.Equal(new[] { Color.green, Color.red }, new[] { first.color, second.color });
        Assert.Equal("Level 2", levelTexts[0].text);
        // Reset clears the win, so level 2's button hides again.
        levels[0].Reset();
        Assert.False(second.gameObject.activeSelf);
        // After a short delay, the battle button loads the chosen level's levelToLoad, 2.
        Host.Click(battle);
        Host.Run(0.12f);
        Assert.Equal(2, Host.loadedScene);
        levels[0].Reset();   // the unloaded buttons no longer listen to the level data
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Saves_EquipmentAndHeroChoiceComeBackInTheNextRun()
    {
        string folder = World.New();
        Exp(100);
        Menu();
        AllCharakterDataHolder.instance.SetSelectedChars(chars[2], chars[0]);
        // The first step swaps the heroes to the new choice, and the second lets them start.
        Host.Step(2);
        Hero();
        sword.Use();
        Host.Quit();
        World.New(folder);
        Menu();
        Assert.Equal(new[] { CharakterID.Angel, CharakterID.Fire }, new[] { Id(0), Id(1) });
        Assert.Same(sword, Hero().GetComponent<EquipmentManager>().GetEquipment(EquipmentSlot.Weapon));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M10_EachHintShowsOnceAcrossRuns()
    {
        string folder = World.New();
        Menu();
        // A first run shows the intro hint and not the equip hint.
        Assert.Equal(new[] { true, false }, new[] { introHint.activeSelf, equipHint.activeSelf });
        // The test expects these saves to make the next run skip the intro hint and show the equip
        // hint.
        inv.Add(sword);
        levels[1].UnlockLevel();
        Host.Quit();
        // The files land inside persistentDataPath, whatever the platform's path separator.
        Assert.All(new[] { "IntroMenu", "Inventory", "2" }, f => Assert.True(File.Exists(World.SaveFile(f))));
        World.New(folder);
        Menu();
        Assert.Equal(new[] { false, true }, new[] { introHint.activeSelf, equipHint.activeSelf });
        // Closing the equip hint is saved, so the third run shows neither hint.
        intro.DisableEquipIntroPanel();
        Assert.False(equipHint.activeSelf);
        Host.Quit();
        World.New(folder);
        Menu();
        Assert.Equal(new[] { false, false }, new[] { introHint.activeSelf, equipHint.activeSelf });
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M11_VolumesAndQualityAreAppliedSavedAndLoadedAndOnlyEasyDifficultyIsOpen()
    {
        string folder = World.New();
        // The mixer is loaded from Resources under the name MasterMixer.
        AudioMixer mixer = (AudioMixer)Resources.LoadAll("MasterMixer", typeof(AudioMixer))[0];
        Slider[] sliders = new Slider[2];
        Dropdown quality = null;
        AudioMixerSnapshot unpaused = null;
        // Builds a new settings object for each run. The sliders, the dropdown and the snapshot
        // are captured so that the checks read the latest ones.
        SetMixers Settings()
        {
            GameObject g = World.Obj("Settings");
            unpaused = new AudioMixerSnapshot { audioMixer = mixer };
            SetMixers s = g.With<SetMixers>("soundEffektsSlider", sliders[0] = UI<Slider>(g), "musicSlider", sliders[1] = UI<Slider>(g),
                "masterMixer", mixer, "unpaused", unpaused, "qualityDropdown", quality = UI<Dropdown>(g));
            World.Go(g);
            return s;
        }
        SetMixers settings = Settings();
        // Sets both volumes and quality level 2, and saves them before the quit.
        settings.SetSfxLvl(-5f);
        settings.SetMuxicLvl(-20f);
        settings.SetQualitySettings(2);
        settings.Save();
        Host.Quit();
        World.New(folder);
        // The new settings object loads the saved values into the quality level, the dropdown and
        // the sliders.
        Settings();
        Assert.Equal(new[] { 2, 2 }, new[] { QualitySettings.GetQualityLevel(), quality.value });
        Host.Run(0.05f);
        mixer.GetFloat("SoundEffectsVol", out float sfx);
        mixer.GetFloat("MusicVol", out float music);
        Assert.Equal(new[] { -5f, -20f, -5f, -20f }, new[] { sfx, music, sliders[0].value, sliders[1].value });
        // The loaded settings leave the mixer on the unpaused snapshot given to them.
        Assert.Same(unpaused, mixer.currentSnapshot);

        GameObject d = World.Obj("Difficulty");
        Button[] buttons = { Btn(d).GetComponent<Button>(), Btn(d).GetComponent<Button>(), Btn(d).GetComponent<Button>() };
        SetDifficulty difficulty = d.With<SetDifficulty>("highlightedColor", Color.red, "normalColor", Color.white, "debug", true);
        World.Go(d);
        Host.Step();
        // Only the first difficulty is open at start, and it is highlighted.
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.interactable));
        Assert.Equal(Color.red, buttons[0].GetComponent<Image>().color);
        // Choosing index 2 moves the highlight there, although that button is not interactable.
        difficulty.SetDifficultyLevel(2);
        Assert.Equal(new[] { Color.white, Color.white, Color.red }, buttons.Select(b => b.GetComponent<Image>().color));
        // Unlocking index 1 opens the middle button.
        difficulty.UnlockDifficulty(1);
        Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.interactable));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M12_ResetEveryThingClearsAllProgressForTheNextRun()
    {
        string folder = World.New();
        Exp(100);
        Menu();
        Hero();
        sword.Use();
        // Set directly. The quit writes it.
        ups[0].upgradeLevel = 1;
        inv.AddGOLD(50);
        inv.Add(crown);
        levels[0].UnlockLevel();
        Host.Quit();
        World.New(folder);
        Menu();
        // Level 1's win from the last run is loaded, so level 2's button shows.
        Assert.True(levelButtons[1].gameObject.activeSelf);
        // The reset hides level 2's button again at once.
        reset.ResetEveryThing();
        Assert.False(levelButtons[1].gameObject.activeSelf);
        Host.Step();
        // No spawned copy is left, and the menu heroes show the reset and keep it on quit.
        Assert.Equal(2, Object.FindObjectsOfType<Player>().Length);
        Assert.Equal(0, Hero().GetPlayerLevel());
        Host.Quit();
        World.New(folder);
        Menu();
        Player hero = Hero();
        Assert.Equal(0, hero.GetPlayerLevel());
        // The saved sword is gone, and the default weapon is back.
        Assert.Same(defaults[4], hero.GetComponent<EquipmentManager>().GetEquipment(EquipmentSlot.Weapon));
        Assert.Equal(0, ups[0].upgradeLevel);
        Assert.Equal(0, inv.GetGOLD());
        Assert.Empty(inv.items);
        Assert.False(levels[0].IsLevelWon());
        // The intro hint shows again, as in a first run.
        Assert.True(introHint.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M13_ButtonsLoadTheLevelTheMenuAndAfterATenthTheChosenSceneWhichPauseHolds()
    {
        World.New();
        StartLevel start = null;
        SceneLoadManager menu = null;
        PauseGame pause = null;
        Button battle = null;
        // Each registered scene rebuilds this UI, which refreshes the captured start, menu, pause
        // and battle.
        void Ui()
        {
            GameObject g = World.Obj("UI");
            battle = g.With<Button>();
            // The battle button loads scene 3 through SceneLoader.
            SceneLoader loader = g.With<SceneLoader>("sceneIndex", 3);
            battle.onClick.AddListener(loader.LoadScene);
            g.With<SpawnLoadingScreen>("loadingScreen", World.Obj("Loading", prefab: true).With<Canvas>().gameObject);
            start = g.With<StartLevel>();
            menu = g.With<SceneLoadManager>();
            pause = g.With<PauseGame>();
            World.Go(g);
        }
        // Scenes 0 to 3 all build the same UI.
        for (int i = 0; i < 4; i++) Host.RegisterScene(i, Ui);
        Ui();
        // StartTheLevel loads the scene with that index, seen after one step.
        start.StartTheLevel(2);
        Host.Step();
        Assert.Equal(2, Host.loadedScene);
        // LoadMenu goes back to scene 0.
        menu.LoadMenu();
        Host.Step();
        Assert.Equal(0, Host.loadedScene);
        Host.Click(battle);
        Assert.NotNull(Object.FindObjectOfType<Canvas>());   // the loading screen
        // 0.08 seconds pass, then a paused second does not count. 0.04 more brings the unpaused
        // time to 0.12, past a tenth of a second, and scene 3 loads.
        Host.Run(0.08f);
        pause.PauseTheGame();
        Host.Run(1f);
        Assert.Equal(0, Host.loadedScene);
        pause.UnpauseTheGame();
        Host.Run(0.04f);
        Assert.Equal(3, Host.loadedScene);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void M14_DebugButtonGivesEveryHeroTheExpFromOneSecondAfterStart()
    {
        World.New();
        Menu();
        GameObject debug = World.Obj("Debug");
        // Each counted press gives 100 exp.
        debug.With<AddAwardsDebug>("playerExpGain", 100);
        World.Go(debug);
        Host.Run(0.5f);
        // At 0.5 seconds the press is too early and does nothing.
        Host.Click(debug.GetComponent<Button>());
        Host.Run(0.6f);
        // At 1.1 seconds the press gives each menu hero 100 exp.
        Host.Click(debug.GetComponent<Button>());
        Host.Quit();   // the heroes save their exp
        // Each hero's save file holds its exp as text, 100 from the one counted press.
        Assert.Equal(new[] { "100", "100" }, new[] { "Fire", "Icy" }.Select(id => File.ReadAllText(World.SaveFile("PlayerData" + id))));
        Assert.Empty(Host.errors);
    }

    // The menu scene, built in one fixed order.
    private readonly CharakterData[] chars = new CharakterData[3];
    /// <summary>
    /// defaults[i] is made for (EquipmentSlot)i, so defaults[0] is the head default and defaults[4]
    /// the weapon default.
    /// </summary>
    private readonly Equipment[] defaults = new Equipment[6];
    /// <summary>
    /// Up0 to Up2 have maxUpgradeLevel 1 to 3. The first two belong to the fireball and the last to
    /// nova.
    /// </summary>
    private readonly PlayerAblityUpgrade[] ups = new PlayerAblityUpgrade[3];
    /// <summary>
    /// levelToLoad is 1 and 2, and enemyLevel is 3 and 4.
    /// </summary>
    private readonly LevelData[] levels = new LevelData[2];
    private readonly LevelButtonSetter[] levelButtons = new LevelButtonSetter[2];
    private readonly AbilityUISetter[] abilities = new AbilityUISetter[2];
    /// <summary>
    /// upgrades[i] shows ups[i]. Only upgrades[1] has a previous setter, upgrades[0].
    /// </summary>
    private readonly AbilityUpgradeSetter[] upgrades = new AbilityUpgradeSetter[3];
    private Equipment sword, crown;
    private AllItems all;
    private AudioClip errorSound;
    /// <summary>
    /// panel holds the name, the description, four stat lines and the level line. levelTexts holds
    /// the level name, the description and the enemy level.
    /// </summary>
    private Text[] panel, levelTexts;
    private Button upgradeButton, battle;
    /// <summary>
    /// screen is the ability screen, which is started only by OpenAbilities.
    /// </summary>
    private GameObject introHint, equipHint, screen;
    private Inventory inv;
    private PlayerSpawnerUI spawner;
    private MenuIntroduction intro;
    private ResetAllData reset;

    /// <summary>
    /// Builds the assets, the three hero prefabs, the menu and the ability screen, then starts only
    /// the menu. Run in a reopened folder, it makes new instances that load what the last run
    /// saved.
    /// </summary>
    private void Menu()
    {
        // The defaults take itemID 1 to 6, apart from the sword's 10 and the crown's 11.
        for (int i = 0; i < 6; i++) defaults[i] = World.Asset<Equipment>("equipSlot", (EquipmentSlot)i, "itemID", i + 1, "showInInventory", false);
        // A level 1 sword with power 5 and value 7, used by the equip, shop and sell checks.
        sword = World.Asset<Equipment>("equipSlot", EquipmentSlot.Weapon, "itemID", 10, "level", 1, "powerModifier", 5, "value", 7, "name", "Sword");
        crown = World.Asset<Equipment>("equipSlot", EquipmentSlot.Head, "itemID", 11, "level", 9);
        all = World.Asset<AllItems>("allHeads", new[] { defaults[0], crown }, "allShoulders", new[] { defaults[1] }, "allChests", new[] { defaults[2] },
            "allFeet", new[] { defaults[3] }, "allWeapons", new[] { defaults[4], sword }, "allShields", new[] { defaults[5] });
        for (int i = 0; i < 3; i++) ups[i] = World.Asset<PlayerAbilityUpgradeSpecial>("aName", "Up" + i, "maxUpgradeLevel", i + 1);
        // Stat amounts 2, 8 and 150. The first is the value the duration line shows.
        List<AbilityStats> stats = new List<AbilityStats> { AbilityStat(2), AbilityStat(8), AbilityStat(150) };
        // ups[..2] and ups[2..] are C# ranges, giving Up0 and Up1 to the fireball and Up2 to nova.
        PlayerAbility fireball = World.Asset<PlayerAbilityFireBall>("aName", "Fireball", "levelToUnlockAbility", 1, "stats", stats, "upgrades", ups[..2]);
        PlayerAbility nova = World.Asset<PlayerAbilityFireBall>("aName", "Nova", "levelToUnlockAbility", 5, "stats", stats, "upgrades", ups[2..]);
        // The prefab spawned when an item's level is above the hero's: a canvas with one Text.
        GameObject lowLevel = World.Obj("LowLevel", prefab: true).With<Canvas>().gameObject;
        World.Obj("Text", lowLevel).With<Text>();
        // A bare clip, used both as the equipment error sound and as the shop's buy sound.
        errorSound = new AudioClip();
        CharakterID[] ids = { CharakterID.Fire, CharakterID.Icy, CharakterID.Angel };
        for (int i = 0; i < 3; i++)
        {
            GameObject hero = World.Obj(ids[i] + "Hero", tag: "Player", prefab: true);
            // Only the Fire hero gets abilities. Icy and Angel get none.
            chars[i] = World.Asset<CharakterData>("charID", ids[i], "CharakterPrefab", hero, "characterAbilities", i == 0 ? new[] { fireball, nova } : new PlayerAbility[0]);
            hero.With<Player>("characterData", chars[i]);
            hero.With<EquipmentManager>("defaultWear", defaults, "errorSound", errorSound, "uiToSpawn", lowLevel);
            PlayerStats heroStats = hero.With<PlayerStats>("powerPerLevel", 2);
            // Every stat starts at base 10, so power at hero level 1 is 12 with powerPerLevel 2.
            foreach (string s in new[] { "maxHealth", "power", "armor", "movementSpeedModifier", "attackSpeedModifier", "lifeLeech" }) Host.Set(heroStats, s, new Stat { baseValue = 10 });
        }
        for (int i = 0; i < 2; i++) levels[i] = World.Asset<LevelData>("levelToLoad", i + 1, "levelNumber", "Level " + (i + 1), "enemyLevel", i + 3);

        GameObject menu = World.Obj("Menu");
        World.Obj("Items", menu).With<AllItemsData>("allItems", all);
        // Inventory space of 3.
        inv = World.Obj("Inventory", menu).With<Inventory>("space", 3);
        World.Obj("Heroes", menu).With<AllCharakterDataHolder>("allChars", chars);
        // Two spawn points, one for each selected hero slot.
        spawner = World.Obj("Spawner", menu).With<PlayerSpawnerUI>("heroSpawns", new[] { World.Obj("Spawn0", menu).transform, World.Obj("Spawn1", menu).transform });
        GameObject levelList = World.Obj("Levels", menu).With<LevelButtonHighlighter>("allLevelButtonsSetters", levelButtons).gameObject;
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Btn(levelList);
            levelButtons[i] = b.With<LevelButtonSetter>("levelData", levels[i], "isAlwaysAktiv", i == 0, "colorWhenFinished", Color.green, "highlightedColor", Color.red);
            b.GetComponent<Button>().onClick.AddListener(levelButtons[i].SetCurrentLevelData);
        }
        // Level 2's button is the one a win of level 1 reveals.
        levelButtons[0].nextLevelButtons = new[] { levelButtons[1].GetComponent<Button>() };
        GameObject d = World.Obj("LevelDescription", menu);
        battle = Btn(d).With<SceneLoader>().GetComponent<Button>();
        battle.onClick.AddListener(battle.GetComponent<SceneLoader>().LoadScene);
        levelTexts = new[] { UI<Text>(d), UI<Text>(d), UI<Text>(d) };
        d.With<LevelDescription>("levelText", levelTexts[0], "description", levelTexts[1], "enemyLevel", levelTexts[2], "battleButton", battle);
        intro = World.Obj("Intro", menu).With<MenuIntroduction>("introLevelData", levels[0], "firstLevelData", levels[1],
            "startIntroLevel", introHint = World.Obj("IntroHint", menu), "equipItem", equipHint = World.Obj("EquipHint", menu));
        reset = World.Obj("Reset", menu).With<ResetAllData>("levelButtons", levelList);

        // The ability screen, opened later.
        screen = World.Obj("Abilities").With<AbilityAndUpgradeImageReset>().gameObject;
        GameObject p = World.Obj("Description", screen);
        panel = new[] { UI<Text>(p), UI<Text>(p), UI<Text>(p), UI<Text>(p), UI<Text>(p), UI<Text>(p), UI<Text>(p) };
        upgradeButton = UI<Button>(p);
        // panel[2..6] is the four stat Texts, panel[2] to panel[5].
        p.With<AbilityDescription>("nameText", panel[0], "abilityImage", UI<Image>(p), "descriptionText", panel[1], "statTexts", panel[2..6], "levelText", panel[6], "upgradeButton", upgradeButton);
        for (int r = 0; r < 2; r++)
        {
            GameObject row = World.Obj("Row", screen).With<HorizontalLayoutGroup>().gameObject;
            abilities[r] = Btn(row).With<AbilityUISetter>("ability", r == 0 ? fireball : nova, "visualUpgradeColor", Color.cyan);
            // Row 0 gets upgrades 0 and 1, and row 1 gets upgrade 2.
            for (int u = 2 * r; u < 2 + r; u++)
                upgrades[u] = Btn(row).With<AbilityUpgradeSetter>("upgrade", ups[u], "previousUpgradeSetter", u == 1 ? upgrades[0] : null, "visualUpgradeColor", Color.cyan);
        }
        // Only the menu is started here. The ability screen waits for OpenAbilities.
        World.Go(menu);
        Host.Step(2);   // the spawner places the heroes, then they start
    }

    /// <summary>
    /// Shows only the Fire hero, so FindObjectOfType, which skips inactive objects, returns its
    /// Player.
    /// </summary>
    private Player Hero()
    {
        spawner.EneableChar(CharakterID.Fire);
        return Object.FindObjectOfType<Player>();
    }

    /// <summary>
    /// Starts the ability screen once the hero is shown, with one step so that it sets itself up.
    /// </summary>
    private Player OpenAbilities()
    {
        Player hero = Hero();
        World.Go(screen);
        Host.Step();
        return hero;
    }

    /// <summary>
    /// Selects the upgrade, then presses the panel's upgrade button.
    /// </summary>
    private void Spend(AbilityUpgradeSetter upgrade)
    {
        Host.Click(upgrade.GetComponent<Button>());
        Host.Click(upgradeButton);
    }

    /// <summary>
    /// The CharakterID of the hero standing in the given spawn slot.
    /// </summary>
    private CharakterID Id(int slot) { return spawner.GetAktiveChar(slot).GetComponent<Player>().GetCharID(); }

    private bool[] Shown() { return new[] { spawner.GetAktiveChar(0).activeSelf, spawner.GetAktiveChar(1).activeSelf }; }

    /// <summary>
    /// Writes the Fire hero's saved exp as plain text, the same form that the heroes write on quit.
    /// </summary>
    private static void Exp(int exp) { File.WriteAllText(World.SaveFile("PlayerDataFire"), exp.ToString()); }

    /// <summary>
    /// Adds a child object named after T that carries a T.
    /// </summary>
    private static T UI<T>(GameObject parent) where T : Component { return World.Obj(typeof(T).Name, parent).With<T>(); }

    private static GameObject Btn(GameObject parent)
    {
        GameObject b = World.Obj("Button", parent);
        b.With<Image>();
        b.With<Button>();
        return b;
    }

    /// <summary>
    /// Host.Set returns the AbilityStats it filled, so the stat is built in one expression.
    /// </summary>
    private static AbilityStats AbilityStat(float amount) { return Host.Set(new AbilityStats(), "amount", amount); }
}
