/*
 * Tests check how heroes behave in play: spawning, touch steering, shooting, damage, stun, speed
 * and ability buttons. Most tests call New, then Level with the abilities Fire should carry, and
 * then drive the world through Host.Run, Host.Step, Tap and Host.Click before asserting on health,
 * UI and animator triggers. Fire, Icy, Info, Panels and the three stat assets are static fields
 * shared by the helpers. Level needs New to have run first, because the ability helpers use the
 * stat assets. Btn, Fire and Icy are only meaningful after Level. Each test ends by requiring that
 * Host recorded no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class HeroTests
{
    [Fact]
    public void L1_CharSetupSpawnsChosenHeroesAndBindsTheirAbilityButtons()
    {
        New();
        // Fire's first ability is a Nova with a damage upgrade of 25 per level, at upgrade level
        // 2.
        PlayerAreaAbility nova = Nova(100, 0, Up(Dmg, 25, 2));
        // Fire also gets a second Nova that unlocks at hero level 3, and Icy always gets a plain
        // Nova from Level.
        Level(nova, Nova(100, 3));
        // Heroes land on the spawn points in data order, so Fire is at the first point and Icy at
        // the second.
        Assert.Equal(new Vector3(0, 1, 0), Fire.transform.position);
        Assert.Equal(new Vector3(-10, 1, 0), Icy.transform.position);
        Assert.Equal(Color.red, Btn(0, 0).GetComponent<Image>().color);
        Assert.Equal(Color.blue, Btn(1, 0).GetComponent<Image>().color);
        Assert.Same(nova.aSprite, Btn(0, 0).darkMask.sprite);
        // 100 base plus 25 for each of the 2 upgrade levels gives 150.
        Assert.Equal(150f, nova.stats[0].GetAmountWithModifier());
        // No save file exists, so the hero is level 0 and the level-3 button stays hidden.
        Assert.False(Btn(0, 1).gameObject.activeSelf);   // needs hero level 3
        Assert.Single(Fire.GetComponentsInChildren<PlayerAreaAblityCaster>());
        Assert.Single(Icy.GetComponentsInChildren<PlayerAreaAblityCaster>());
        // Level creates the ability canvas disabled, so this shows that setup turned it on.
        Assert.True(Object.FindObjectOfType<CharSetup>().abilityCanvas.enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L2_DragOverEnemyHighlightsItAndReleaseOnGroundWalksHeroThereWithMarker()
    {
        New();
        Level(Nova());
        EnemyHealth enemy = Enemy(0, 15);
        // A short run lets the freshly built scene settle before any input arrives.
        Host.Run(0.2f);
        // The touch starts on Fire at (0, 0), and the only sound expected is Fire's touch sound.
        Tap(0, 0, TouchPhase.Began);
        Assert.Single(Host.Played(Fire.GetComponent<AudioSource>()));
        // Dragging onto the enemy at (0, 15) puts the highlighter and the end of the hero's aim
        // line on it.
        Tap(0, 15, TouchPhase.Moved);
        GameObject hl = Object.FindObjectOfType<HighLighter>().gameObject;
        LineRenderer line = Fire.GetComponent<LineRenderer>();
        Assert.True(hl.GetComponent<Canvas>().enabled && line.enabled);
        Assert.Equal(enemy.transform.position, hl.transform.position);
        Assert.Equal(enemy.transform.position, line.GetPosition(1));
        // Releasing on open ground at (8, -5) hides both and places a marker on the ground at
        // height 0.
        Tap(8, -5, TouchPhase.Ended);
        Assert.False(hl.GetComponent<Canvas>().enabled || line.enabled);
        Assert.True(Vector3.Distance(new Vector3(8, 0, -5), Object.FindObjectsOfType<Canvas>().Single(c => c.name == "Marker(Clone)").transform.position) < 0.01f);
        Host.Run(3);
        // After walking there, the hero stands at ground height, not at the spawn height of 1.
        Assert.True(Vector3.Distance(new Vector3(8, 0, -5), Fire.transform.position) < 0.01f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L3_ReleaseOnEnemyClosesInShootsParticleThatDamagesAndLeechesLife()
    {
        New();
        Level(Nova());
        EnemyHealth enemy = Enemy(0, 25);
        Host.Run(0.2f);
        PlayerStats fire = Fire.GetComponent<PlayerStats>();
        // Fire's armour cuts 25 to 20, leaving 80.
        fire.TakeDamage(25);   // 20 after armour
        Tap(0, 0, TouchPhase.Began);
        Tap(0, 25, TouchPhase.Ended);
        // The marker becomes the enemy's second child, after its health bar.
        Assert.Equal("Marker(Clone)", enemy.transform.GetChild(1).name);
        Host.Run(2);
        // From 25 units away the hero closes in and stops just inside 20 units of the enemy.
        Assert.InRange(Vector3.Distance(Fire.transform.position, enemy.transform.position), 19.8f, 20f);
        Assert.Equal(new[] { "AutoAttack" }, Host.Triggers(Fire.GetComponent<Animator>()));
        // One shot deals Fire's full power of 30: 100 - 30.
        Assert.Equal(70, enemy.currentHealth);   // power 30
        // Leech returns half of the 30 dealt, so 80 + 15 = 95.
        Assert.Equal(95, fire.currentHealth);    // 50 % of 30 leeched
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L4_HeroDamageFlashesScreenAndDeathTriggersDieAndStopsShooting()
    {
        New();
        Level(Nova());
        // The flash object is activated on its own, after the level, so a DamageImage is present
        // to react to hero damage.
        GameObject flash = World.Obj("Flash");
        Image image = flash.With<Image>();
        flash.With<DamageImage>();
        World.Go(flash);
        Host.Run(0.2f);
        PlayerStats fire = Fire.GetComponent<PlayerStats>();
        int deaths = 0;
        fire.OnHealthReachedZero += () => deaths++;
        // 50 minus 20 % armour is 40, so health goes from 100 to 60 and the bar fill becomes 60 /
        // 100.
        fire.TakeDamage(50);
        Host.Step();
        Assert.Equal(60, fire.currentHealth);
        Assert.Equal(0.6f, fire.healthImage.fillAmount, 4);
        // One step after the hit, the flash image shows an alpha of 0.1.
        Assert.Equal(0.1f, image.color.a, 4);
        Host.Run(1);
        // Within one second the flash has faded to almost fully transparent.
        Assert.True(image.color.a < 0.001f);
        // The first 100 kills the hero; the second hit must not raise the event again, so the
        // count stays at 1.
        fire.TakeDamage(100);
        fire.TakeDamage(100);
        Assert.True(fire.isDead);
        Assert.Equal(1, deaths);
        Assert.False(Fire.GetComponent<ShootWithParticles>().enabled);
        Assert.Equal(new[] { "Die" }, Host.Triggers(Fire.GetComponent<Animator>()));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L5_HeroSpeedFollowsEnemiesNearAndStunHoldsItAtZero()
    {
        New();
        Level(Nova());
        EnemyHealth enemy = Enemy(0, 15);
        NavMeshAgent agent = Fire.GetComponent<NavMeshAgent>();
        Host.Run(0.2f);
        // With the enemy 15 units away the agent runs at 5 * 1.2 = 6.
        Assert.Equal(6f, agent.speed, 4);     // base 5 + 20 %
        Object.Destroy(enemy.gameObject);
        Host.Run(3);
        // With no enemy left near, the speed drops to half the base speed.
        Assert.Equal(2.5f, agent.speed);      // no enemy near
        StunPlayer stun = Fire.AddComponent<StunPlayer>();
        stun.stunDuration = 1;
        // The stun component is set up and started by hand, and it forces the speed to 0 while
        // setting the Stun bool.
        stun.Initialize();
        stun.StartStunningPlayer();
        Assert.Equal(0f, agent.speed);
        Assert.True(Fire.GetComponent<Animator>().GetBool("Stun"));
        Host.Run(1.02f);
        Assert.Equal(6f, agent.speed, 4);
        Assert.False(Fire.GetComponent<SetMovementSpeed>().IsPlayerStunned() || Fire.GetComponent<Animator>().GetBool("Stun"));
        // When the one-second stun ends, the speed and the bool are restored and the component
        // removes itself.
        Assert.Null(Fire.GetComponent<StunPlayer>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L6_AbilityButtonSlowsTimeCastsShowsCooldownAndIsOffUntilReady()
    {
        New();
        Level(Ball(10));
        AbilityCoolDown cd = Btn(0, 0);
        Host.Run(0.6f);
        // The info screen stays hidden until an ability that needs a target is pressed.
        Assert.False(Info.activeSelf);
        Assert.True(Host.Click(cd.abilityButton));
        // Pressing a fire ball button slows time to 0.3 while the player picks a ground point.
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Info.activeSelf);          // the fire ball waits for its ground touch
        Assert.True(cd.darkMask.enabled && cd.coolDownTextDisplay.enabled);
        // While cooling down the button does not accept a second click.
        Assert.False(Host.Click(cd.abilityButton));
        Host.Step();
        Assert.Equal("10", cd.coolDownTextDisplay.text);
        // 34 unscaled seconds at a time scale of 0.3 are 10.2 scaled seconds, just past the
        // 10-second cooldown.
        Host.Run(34);
        Assert.True(cd.abilityButton.enabled);
        Assert.False(cd.darkMask.enabled || cd.coolDownTextDisplay.enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L15_StatUpgradeRaisesNovaDamageAndExplodeUpgradesBlastAtStartAndEnd()
    {
        New();
        // Damage 150 % from the stat upgrade, plus blasts of 50 % at the start and 20 % at the
        // end.
        Level(Nova(100, 0, Up(Dmg, 25, 2), Boom(true, 50), Boom(false, 20)));
        EnemyHealth enemy = Enemy(0, 3);
        enemy.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit each
        Host.Run(0.2f);
        Assert.True(Host.Click(Btn(0, 0).abilityButton));
        // Power 30 gives 15 + 45 + 6 = 66 damage, and the extra collider must not double any hit.
        Assert.Equal(100 - 15 - 45 - 6, enemy.currentHealth);
        // Each blast spawns its own Boom particle system with the 5-unit radius.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "Boom(Clone)" && p.shape.radius == 5));
        // The Nova casts at once, so the time scale is back at 1 after the click.
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L17_HitscanShotDamagesFirstShootableEnemyInRangeAndDrawsLine()
    {
        // This test builds only a gun and enemies: no heroes, panels or camera.
        World.New();
        Host.DefineLayer("Shootable", 9);
        GameObject gun = World.Obj("Gun", position: new Vector3(0, 1, 0));
        LineRenderer line = gun.With<LineRenderer>();
        PlayerShooting shooting = gun.With<PlayerShooting>();
        World.Go(gun);
        // Enemies on layer 9 are shootable; plain is on the default layer, and far sits to the
        // right at x 12.
        EnemyHealth plain = Enemy(0, 3), first = Enemy(0, 6, 9), behind = Enemy(0, 8, 9), far = Enemy(12, 0, 9);
        // Shooting right leaves far untouched at 12 units.
        shooting.Shoot(Vector3.right);
        // The forward shot passes through plain on the default layer and hits first, which shields
        // behind.
        shooting.Shoot(Vector3.forward);
        Assert.Equal(new[] { 100, 80, 100, 100 }, new[] { plain, first, behind, far }.Select(e => e.currentHealth));
        Assert.True(line.enabled);
        // The line ends on first's surface, half a unit before its centre at z 6.
        Assert.Equal(new Vector3(0, 1, 5.5f), line.GetPosition(1));
        // Four frames later the line is hidden again.
        Host.Step(4);
        Assert.False(line.enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Armour_ReducesDamageUpToTwentyPercentByLevelAndLevelsRaiseHealthAndPower()
    {
        New();
        // The save file for Fire holds 30, which the test treats as hero level 1.
        File.WriteAllText(World.SaveFile("PlayerDataFire"), "30");   // level 1
        Level(Nova());
        Host.Run(0.2f);
        PlayerStats fire = Fire.GetComponent<PlayerStats>(), icy = Icy.GetComponent<PlayerStats>();
        // One level adds 10 health and 5 power: 110 and 35.
        Assert.Equal(110, fire.maxHealth.GetValue());
        Assert.Equal(35, fire.power.GetValue());
        fire.TakeDamage(15);   // armour 3 of 6 at level 1: 10 %, 1.5 cut to 1
        icy.TakeDamage(50);    // armour 100 at level 0: capped at 20 %
        // 15 loses 10 % = 1.5, truncated to 1, so 14 is taken: 110 - 14 = 96.
        Assert.Equal(96, fire.currentHealth);
        // Icy's armour of 100 is capped at a 20 % cut: 50 becomes 40, leaving 60.
        Assert.Equal(60, icy.currentHealth);
        fire.Heal(1000);
        // Healing is clamped to the maximum of 110.
        Assert.Equal(110, fire.currentHealth);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Damage_NovaAndExplosionDealTruncatedPercentOfPower()
    {
        New();
        // A Nova at 55 % with a start blast at 25 %, both based on power 30.
        Level(Nova(55, 0, Boom(true, 25)));
        EnemyHealth enemy = Enemy(0, 3), outside = Enemy(0, 7);
        Host.Run(0.2f);
        Host.Click(Btn(0, 0).abilityButton);
        // 55 % of 30 is 16.5 and 25 % is 7.5, and both are truncated.
        Assert.Equal(100 - 16 - 7, enemy.currentHealth);   // 16.5 and 7.5 cut
        // The enemy at z 7 lies beyond the 5-unit radius around Fire at the origin.
        Assert.Equal(100, outside.currentHealth);          // radius 5
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Upgrades_LevelZeroAddsNothingAndSetupAgainDoesNotStack()
    {
        New();
        // Upgrades at level 0, a stat boost and a blast, are expected to have no effect.
        PlayerAreaAbility nova = Nova(100, 0, Up(Dmg, 25, 2), Up(Dmg, 50, 0), Boom(true, 50, 0));
        Level(nova);
        EnemyHealth enemy = Enemy(0, 3);
        Host.Run(0.2f);
        Host.Click(Btn(0, 0).abilityButton);
        Assert.Equal(55, enemy.currentHealth);   // 150 % of 30, no blast
        // Running button setup again for the same ability must leave the stat at 150, not 200.
        Btn(0, 0).Initialize(nova, Fire.GetComponentInChildren<WeaponMarker>().gameObject);
        Assert.Equal(150f, nova.stats[0].GetAmountWithModifier());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Cooldown_UpgradedSecondsCountInScaledTime()
    {
        New();
        // Cooldown 10 with -2 per level at level 2 gives 6 seconds.
        Level(Ball(10, Up(Cd, -2, 2)));
        AbilityCoolDown cd = Btn(0, 0);
        Host.Run(0.2f);
        Host.Click(cd.abilityButton);
        // 10 unscaled seconds at a time scale of 0.3 are 3 scaled seconds, so 3 remain and the
        // mask is half full.
        Host.Run(10);                            // 3 scaled seconds of 6
        Assert.Equal("3", cd.coolDownTextDisplay.text);
        Assert.Equal(0.5f, cd.darkMask.fillAmount, 2);
        Assert.False(cd.abilityButton.enabled);
        // 20.1 unscaled seconds in all are about 6.03 scaled, so the cooldown has ended.
        Host.Run(10.1f);
        Assert.True(cd.abilityButton.enabled);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Stun_AbilityButtonOnlyPlaysErrorSoundUntilStunEnds()
    {
        New();
        Level(Nova());
        EnemyHealth enemy = Enemy(0, 3);
        AbilityCoolDown cd = Btn(0, 0);
        Host.Run(0.2f);
        StunPlayer stun = Fire.AddComponent<StunPlayer>();
        stun.stunDuration = 1;
        stun.Initialize();
        stun.StartStunningPlayer();
        // The time scale is set before the click so the test can show that the stunned press
        // leaves it unchanged.
        Time.timeScale = 0.5f;
        Assert.True(Host.Click(cd.abilityButton));
        // A press while stunned only plays the button's error clip.
        Assert.Equal(new[] { cd.errorAudioClip }, Host.Played(cd.GetComponent<AudioSource>()));
        Assert.Equal(100, enemy.currentHealth);
        Assert.True(cd.abilityButton.enabled && !cd.darkMask.enabled && Time.timeScale == 0.5f);
        Host.Run(2.5f);
        Host.Click(cd.abilityButton);
        // Once the stun has run out, the same button casts and deals the full 30.
        Assert.Equal(70, enemy.currentHealth);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Speed_AttackSpeedModifierShortensTheShootRate()
    {
        New();
        Level(Nova());
        Enemy(-5, 10);
        Host.Run(0.2f);
        Tap(0, 0, TouchPhase.Began);
        // Fire's touch begins on Fire and ends on the enemy; Icy's touch then starts at Icy's
        // spawn point.
        Tap(-5, 10, TouchPhase.Ended);
        Tap(-10, 0, TouchPhase.Began);
        Tap(-5, 10, TouchPhase.Ended);
        Host.Run(9);
        // With a 10-second base rate, Fire attacks once in 9 seconds.
        Assert.Single(Host.Triggers(Fire.GetComponent<Animator>()));   // every 10 s
        // Icy's attack speed of 50 halves the rate to 5 seconds, so it attacks twice, at about 0
        // and 5 seconds.
        Assert.Equal(2, Host.Triggers(Icy.GetComponent<Animator>()).Count);   // 50 % faster: every 5 s
        Assert.Empty(Host.errors);
    }

    // Scene: two chosen heroes, Fire (armour 3) at (0,1,0) and Icy (armour 100, attack speed 50) at (-10,1,0), spawned by
    // CharSetup with one panel button per ability; ground, a camera looking down, the highlighter, the info screen.
    static AbilityStat Dmg, Cd, Rad;
    static GameObject Fire, Icy, Info;
    static GameObject[] Panels;

    /// <summary>
    /// Resets the world and creates the three stat assets that the ability helpers look up by
    /// field.
    /// </summary>
    static void New()
    {
        World.New();
        Dmg = World.Asset<AbilityStat>("name", "Damage");
        Cd = World.Asset<AbilityStat>("name", "Cooldown");
        Rad = World.Asset<AbilityStat>("name", "Radius");
    }

    /// <summary>
    /// Sets the amount through Host.Set by field name instead of through a plain initializer.
    /// </summary>
    static AbilityStats S(AbilityStat s, float amount) => Host.Set(new AbilityStats { abilityStat = s }, "amount", amount);
    static Stat S(int v) => new Stat { baseValue = v };
    /// <summary>
    /// A prefab holding a particle system that does not play on awake, used for the Nova and blast
    /// effects.
    /// </summary>
    static GameObject Fx(string name) { GameObject fx = World.Obj(name, prefab: true); fx.With<ParticleSystem>("playOnAwake", false); return fx; }

    /// <summary>
    /// Builds a Nova with damage, a 10-second cooldown and a radius of 5, plus any upgrades.
    /// </summary>
    static PlayerAreaAbility Nova(float damage = 100, int unlock = 0, params PlayerAblityUpgrade[] upgrades) =>
        World.Asset<PlayerAreaAbility>("novaEffekt", Fx("Nova"), "aSound", new AudioClip(), "aSprite", new Sprite(), "levelToUnlockAbility", unlock,
            "stats", new[] { S(Dmg, damage), S(Cd, 10), S(Rad, 5) }, "upgrades", upgrades);

    /// <summary>
    /// A fire ball only has a cooldown stat, and its prefab is an empty object.
    /// </summary>
    static PlayerAbilityFireBall Ball(float cooldown, params PlayerAblityUpgrade[] upgrades) =>
        World.Asset<PlayerAbilityFireBall>("prefabToSpawn", World.Obj("Ball", prefab: true), "stats", new[] { S(Cd, cooldown) }, "upgrades", upgrades);

    static PlayerAbilityUpgradeStat Up(AbilityStat s, float perLevel, int level) =>
        World.Asset<PlayerAbilityUpgradeStat>("upgradeStat", S(s, perLevel), "upgradeLevel", level);

    /// <summary>
    /// A blast with a radius of 5, set to fire either at cast start or at cast end, at upgrade
    /// level 1 by default.
    /// </summary>
    static PlayerAbilityUpgradeExplode Boom(bool onStart, float percent, int level = 1) =>
        World.Asset<PlayerAbilityUpgradeExplode>(onStart ? "explodeOnStart" : "explodeOnEnd", true, "TeleportDamagePrefab", Fx("Boom"),
            "explosionRadius", 5, "damageMultiplierInPercent", percent, "upgradeLevel", level);

    /// <summary>
    /// Builds a hero prefab tagged Player with a Weapon child, and returns its character data.
    /// </summary>
    static CharakterData Hero(CharakterID id, int armor, int attackSpeed, PlayerAbility[] abilities)
    {
        GameObject h = World.Obj(id.ToString(), tag: "Player", prefab: true), w = World.Obj("Weapon", h);
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        // The AutoAttack animation calls AttackEvent on the hero.
        controller.AddEvent("AutoAttack", "AttackEvent");
        CharakterData data = World.Asset<CharakterData>("charID", id, "CharakterPrefab", h, "heroColor", id == CharakterID.Fire ? Color.red : Color.blue,
            "MovaAndAttackHighlighter", World.Obj("Marker", prefab: true).With<Canvas>().gameObject, "characterAbilities", abilities);
        h.With<Player>("characterData", data);
        h.With<EquipmentManager>("defaultWear", new Equipment[0]);
        // Every hero has 100 health, 30 power, 20 % movement boost and 50 % leech, plus 10 health
        // and 5 power per level.
        h.With<PlayerStats>("maxHealth", S(100), "power", S(30), "armor", S(armor), "movementSpeedModifier", S(20), "attackSpeedModifier", S(attackSpeed),
            "lifeLeech", S(50), "healthPerLevel", 10, "powerPerLevel", 5, "healthImage", h.With<Image>());
        h.With<SetMovementSpeed>("baseMovementSpeed", 5f);
        h.With<NavMeshAgent>();
        h.With<Rigidbody>();
        h.With<CapsuleCollider>();
        h.With<LineRenderer>();
        h.With<Animator>("runtimeAnimatorController", controller);
        h.With<AudioSource>("playOnAwake", false);
        h.With<OnPlayerTouch>("touchSound", new AudioClip());
        w.With<WeaponMarker>();
        w.With<AudioSource>("playOnAwake", false);
        w.With<WeaponParticleDamage>();
        // The weapon particle shoots every 10 seconds before any attack speed modifier.
        h.With<ShootWithParticles>("weaponParticle", w.With<ParticleSystem>("playOnAwake", false), "baseShootRate", 10f);
        return data;
    }

    /// <summary>
    /// One panel child per ability, each wired so its click calls ButtonTriggered.
    /// </summary>
    static GameObject Panel(int buttons)
    {
        GameObject panel = World.Obj("Panel");
        for (int i = 0; i < buttons; i++)
        {
            GameObject b = World.Obj("Button", panel);
            b.With<Image>();
            b.With<AudioSource>("playOnAwake", false);
            AbilityCoolDown cd = b.With<AbilityCoolDown>("darkMask", World.Obj("Mask", b).With<Image>(), "coolDownTextDisplay", World.Obj("Seconds", b).With<Text>(),
                "abilityButton", b.With<Button>(), "errorAudioClip", new AudioClip());
            cd.abilityButton.onClick.AddListener(cd.ButtonTriggered);
        }
        return panel;
    }

    /// <summary>
    /// Fire gets the given abilities and Icy always gets a single plain Nova.
    /// </summary>
    static void Level(params PlayerAbility[] fire)
    {
        PlayerAbility[] icy = { Nova() };
        GameObject holder = World.Obj("Data"), level = World.Obj("Level"), hl = World.Obj("HighLighter"), input = World.Obj("Input");
        holder.With<AllCharakterDataHolder>("allChars", new[] { Hero(CharakterID.Fire, 3, 0, fire), Hero(CharakterID.Icy, 100, 50, icy) });
        // The camera looks straight down from a height of 20, which is the setup that Tap assumes.
        GameObject cam = World.Obj("Camera", tag: "MainCamera", position: new Vector3(0, 20, 0));
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.With<Camera>("orthographicSize", 20f);
        // The ground's top face lies at y 0.
        GameObject ground = World.Obj("Ground", tag: "Ground", position: new Vector3(0, -0.5f, 0));
        ground.With<BoxCollider>("size", new Vector3(200, 1, 200));
        hl.With<HighLighter>();
        hl.With<Canvas>();
        Info = World.Obj("Info");
        Info.With<AbilityInfoScreen>();
        input.With<PlayerMovementManager>();
        Panels = new[] { Panel(fire.Length), Panel(icy.Length) };
        // The canvas starts disabled, and the two spawn points match the hero order.
        level.With<CharSetup>("abilityPanels", Panels, "abilityCanvas", level.With<Canvas>("enabled", false), "playerSpawnPoints",
            new[] { World.Obj("Spawn", level, position: new Vector3(0, 1, 0)).transform, World.Obj("Spawn", level, position: new Vector3(-10, 1, 0)).transform });
        // The level object holding CharSetup is passed last, after everything it refers to.
        World.Go(holder, cam, ground, hl, Info, input, Panels[0], Panels[1], level);
        // Fire and Icy are found among the spawned Player objects by character ID.
        Fire = Object.FindObjectsOfType<Player>().Single(p => p.GetCharID() == CharakterID.Fire).gameObject;
        Icy = Object.FindObjectsOfType<Player>().Single(p => p.GetCharID() == CharakterID.Icy).gameObject;
    }

    /// <summary>
    /// hero 0 is Fire's panel and hero 1 is Icy's; i is the ability index.
    /// </summary>
    static AbilityCoolDown Btn(int hero, int i) => Panels[hero].transform.GetChild(i).GetComponent<AbilityCoolDown>();

    // An enemy (capsule from y 0 to 2) with its health bar, active at once.
    static EnemyHealth Enemy(float x, float z, int layer = 0)
    {
        GameObject e = World.Obj("Enemy", tag: "Enemy", position: new Vector3(x, 1, z)), bar = World.Obj("Bar", e);
        e.layer = layer;
        bar.With<Canvas>();
        bar.With<Image>();
        e.With<Animator>();
        e.With<CapsuleCollider>();
        e.With<Rigidbody>("isKinematic", true);
        EnemyHealth health = e.With<EnemyHealth>("currentHealth", 100);
        World.Go(e);
        return health;
    }

    // A touch at the ground point (x, z) under the camera (orthographic size 20, at (0,20,0) looking down), one frame.
    static void Tap(float x, float z, TouchPhase phase)
    {
        // Half the view height is 20 world units and half its width is 20 times the aspect ratio.
        float size = 20f, aspect = Host.screenWidth / Host.screenHeight;
        // Maps world x and z to screen x and y, with (0, 0) at the screen centre; for example, z
        // 20 reaches the top edge.
        Host.Touch(new Touch { phase = phase, position = new Vector2((x / (2 * size * aspect) + 0.5f) * Host.screenWidth, (z / (2 * size) + 0.5f) * Host.screenHeight) });
        Host.Step();
    }
}
