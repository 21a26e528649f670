/*
 * Drives each ability through a small scripted scene and checks what it did through enemy health,
 * hero position, agent speed, body material and the time scale. xUnit builds a new instance for
 * every test, so the constructor gives each test a fresh world with an Enemy layer, a main camera
 * 20 units up looking straight down, the ability info screen and a ground box whose top is the
 * plane y = 0. A test builds prefabs with Pf and Ps, an ability with Ab or World.Asset, and a hero
 * with Setup or Hero. It then casts by clicking the cooldown button or calling TriggerAbility,
 * taps the ground through Host.Touch, and steps or runs the host clock. The expected damage is
 * worked out from the stat percentages and the hero's power stat. Every scene test ends by
 * requiring Host.errors to be empty.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// L7-L14: each 2.0 ability cast from its AbilityCoolDown button (and the ground touch its caster waits for);
/// L16: the 1.0 Ability assets from Initialize and TriggerAbility; then the rules they rest on.
/// </summary>
public class AbilityTests
{
    /// <summary>
    /// The hero of the current scene, set by Setup or by a test calling Hero. Bodies and Weapon
    /// read it, so they must run after it is set.
    /// </summary>
    private GameObject hero;
    /// <summary>
    /// Stat assets by stat name, created on first use, so within one test the same name always
    /// gives the same AbilityStat asset.
    /// </summary>
    private readonly Dictionary<string, AbilityStat> statAssets = new Dictionary<string, AbilityStat>();

    [Fact]
    public void L7_FireBallTrapLandsOnTheTouchShootsTheEnemyInRangeEverySecondAndDespawns()
    {
        // The trap prefab holds a turret one unit up with a flame particle child that carries
        // ParticleDamage, and a despawn child whose DestroyGameObject has a 0.5 s delay.
        GameObject trap = Pf("FireTrap"), turret = World.Obj("Turret", trap, position: Vector3.up), despawn = World.Obj("Despawn", trap);
        trap.With<FireBall>();
        turret.With<FireTrapAutoShoot>("charID", CharakterID.Fire);
        Ps(World.Obj("Flame", turret, position: Vector3.up)).gameObject.With<ParticleDamage>();
        Ps(despawn).gameObject.With<DestroyGameObject>("fireTrap", trap, "delay", 0.5f);
        // Power 10 here rather than the default 40, so each shot does 150 % of 10 = 15.
        Button b = Setup(Ab<PlayerAbilityFireBall>("Damage 150 Radius 6 Duration 3 Shootrate 1", "prefabToSpawn", trap), 10);
        // near stands 4 units from the tap point (2, 0), inside radius 6; far stands 9 units from
        // it, outside.
        EnemyHealth near = Enemy(6, 0), far = Enemy(2, 9);

        Assert.True(Host.Click(b));
        Assert.Equal(0.3f, Time.timeScale);   // slowed while the hero waits for the touch
        // Tap(2, 0) maps to the ground point (2, 0, 0), which is where the spawned trap is
        // expected.
        Tap(2, 0);
        Host.Step(2);
        Assert.Equal(1f, Time.timeScale);
        FireBall spawned = Object.FindObjectOfType<FireBall>();
        Near(new Vector3(2, 0, 0), spawned.transform.position);
        Assert.Equal(85, near.currentHealth);   // 150 % of power 10, the first shot at once
        // Three more shots of 15 over these 4 s leave near at 100 − 4 × 15 = 40.
        Host.Run(4f);
        Assert.False(spawned);   // gone after its duration 3 + delay 0.5
        Assert.Equal(40, near.currentHealth);   // one shot a second while it stood
        Assert.Equal(100, far.currentHealth);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L8_FireStormRainsWhereTouchedAndBurnsTheEnemiesAroundItsHitForItsDuration()
    {
        GameObject storm = Pf("FireStorm");
        Ps(storm, 9f);   // the manager sets its duration
        storm.With<FireStormManager>("charID", CharakterID.Fire);
        storm.With<FireStormOnParticleCollision>("particleExplosionSound", new AudioClip());
        storm.With<AudioSource>();
        Button b = Setup(Ab<PlayerAbilityFireStorm>("Damage 120 Radius 3 Duration 2", "prefabToSpawn", storm, "abilityOffset", Vector3.up));
        // beside is √(2² + 0.5²) ≈ 2.06 from hit, inside radius 3; away is 6 from it. Each one hit
        // loses 120 % of 40 = 48, leaving 52.
        EnemyHealth hit = Enemy(0, 8), beside = Enemy(2, 8.5f), away = Enemy(6, 8);

        Cast(b, 0, 4);
        Host.Step();
        ParticleSystem rain = Object.FindObjectOfType<FireStormManager>().GetComponent<ParticleSystem>();
        Assert.Equal(52, hit.currentHealth);   // 120 % of power 40
        Assert.Equal(52, beside.currentHealth);   // within radius 3 of the hit
        Assert.Equal(100, away.currentHealth);
        // The particles are checked just before and just after the 2 s Duration stat, so the 9 s
        // set on the ParticleSystem does not decide the end.
        Host.Run(1.9f);
        Assert.True(rain.IsAlive(true));
        Host.Run(0.2f);
        Assert.False(rain.IsAlive(true));   // the storm lasts its Duration stat
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L9_ImplosionFieldPullsAndHurtsEnemiesOnItsLayerEachSecondUntilItsDurationEnds()
    {
        GameObject field = Pf("Implosion");
        Ps(field);
        // The negative implosionForce pulls rather than pushes. In the Rigidbody stub's
        // AddExplosionForce a positive force pushes away. shootAble limits the field to layer 9,
        // where Enemy puts every enemy.
        field.With<ImplosionField>("implosionForce", -100f, "pulsTime", 1, "shootAble", (LayerMask)LayerMask.GetMask("Enemy"),
            "ringEffekt", Ps(World.Obj("Ring", field)), "charID", CharakterID.Fire);
        field.With<DestroyImplosionField>("implosionField", field, "charID", CharakterID.Fire);
        Button b = Setup(Ab<PlayerAbilityImplosion>("Duration 2 Radius 5 Damage 50", "prefabToSpawn", field));
        // Measured from the cast point (0, 6): near is 3 away, far is 6 away (outside radius 5),
        // and otherLayer is 3 away but is moved to layer 0.
        EnemyHealth near = Enemy(3, 6), far = Enemy(0, 12), otherLayer = Enemy(-3, 6);
        otherLayer.gameObject.layer = 0;
        near.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit a pulse

        Cast(b, 0, 6);
        Host.Step();
        Assert.Equal(80, near.currentHealth);   // 50 % of power 40 at once
        Assert.True(near.GetComponent<Rigidbody>().velocity.x < 0f);   // pulled toward the centre
        // One more pulse of 20 by the end leaves near at 100 − 2 × 20 = 60, and the field is gone
        // within these 3 s.
        Host.Run(3f);
        Assert.Null(Object.FindObjectOfType<ImplosionField>());
        Assert.Equal(60, near.currentHealth);   // a pulse a second within its 2 s
        Assert.Equal(100, far.currentHealth);
        Assert.Equal(100, otherLayer.currentHealth);
        Assert.Equal(0f, otherLayer.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L10_InvisibleHidesTheHeroSpeedsItUpAndConfusesTheChasingEnemyForItsDuration()
    {
        Material invis = new Material();
        PlayerAbility a = Ab<PlayerAbilityInvisible>("Duration 3 Movespeed 50", "invisMaterial", invis, "invisBlendSpeed", 2.5f);
        hero = Hero(40, a);
        // Bodies adds eight more skinned bodies and the material check reads the last of them, so
        // the check covers more than the first renderer.
        Renderer body = Bodies(8);
        Button b = Button(a);
        Host.Step();
        // Chase range 22 covers the hero 10 units away; the enemy's speed 2 comes from Melee.
        EnemyHealth enemy = Enemy(0, 10, Melee(22f));
        // Half a second of chasing must bring the enemy at least 0.5 closer to the hero before the
        // cast.
        Host.Run(0.5f);
        Vector3 chased = enemy.transform.position;
        Assert.True(chased.z < 9.5f);   // the enemy has taken the hero

        Host.Click(b);
        Host.Run(2f);
        Near(chased, enemy.transform.position);   // lost the hero: stands confused
        Assert.Same(invis, body.sharedMaterial);
        Assert.Equal(1.5f, hero.GetComponent<NavMeshAgent>().speed);   // speed 1 with enemies near, + 50 %
        Host.Run(1.5f);
        Assert.NotSame(invis, body.sharedMaterial);   // visible again after 3 s
        Assert.True(enemy.transform.position.z < chased.z - 0.5f);   // and chased again
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L11_ProjectileFliesFromTheHeroAndExplodesOnTheFirstEnemyHurtingThoseAroundIt()
    {
        GameObject volley = Pf("Volley");
        for (int i = 0; i < 2; i++) Ps(World.Obj("Shot", volley)).gameObject.With<ProjektileAbilityDamage>();
        Button b = Setup(Ab<PlayerAbilityProjetile>("Damage 200 Radius 3 Projectiles 1", "projektilePrefab", volley));
        // beside is √(2² + 1²) ≈ 2.24 from hit, inside radius 3; away is 6 from hit. 200 % of 40 =
        // 80 leaves 20.
        EnemyHealth hit = Enemy(0, 6), beside = Enemy(2, 7), away = Enemy(6, 6);
        beside.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit
        Assert.Single(hero.GetComponentsInChildren<ProjektileAbilityDamage>());   // one projectile kept

        // No tap follows: two steps after the click are enough, and a time scale of 1 at the end
        // shows the cast never waited for a touch.
        Host.Click(b);
        Host.Step(2);
        Assert.Equal(20, hit.currentHealth);   // 200 % of power 40
        Assert.Equal(20, beside.currentHealth);
        Assert.Equal(100, away.currentHealth);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L12_SlowFieldSlowsAndHurtsTheEnemyEachSecondWhileItLastsThenTheSlowWearsOff()
    {
        GameObject field = Pf("SlowField");
        Ps(field).gameObject.With<CFX_AutoDestructShuriken>();
        field.With<SlowField>("shootAble", (LayerMask)LayerMask.GetMask("Enemy"), "charID", CharakterID.Fire, "slowEffektEffekt", Pf("Frost"));
        // Slow 50 halves the agent speed; Damage 25 gives 10 per pulse at power 40.
        Button b = Setup(Ab<PlayerAbilitySlowField>("Slow 50 Radius 4 Duration 3.7 Damage 25", "prefabToSpawn", field));
        // The enemy stands exactly on the cast point (0, 3).
        EnemyHealth enemy = Enemy(0, 3, Melee(0f));
        enemy.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit a pulse
        NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();

        Cast(b, 0, 3);
        Host.Run(1.1f);
        Assert.Equal(1f, agent.speed);   // half its speed 2
        Assert.Equal(90, enemy.currentHealth);   // 25 % of power 40
        // Three pulses of 10 in all bring it to 100 − 30 = 70.
        Host.Run(5f);
        Assert.Null(Object.FindObjectOfType<SlowField>());   // gone once its 3.7 s particles end
        Assert.Equal(70, enemy.currentHealth);   // three pulses
        Assert.Equal(2f, agent.speed);   // the slow lasts half the field duration after the last pulse
        // The SlowEffekt component must be removed once the slow ends.
        Assert.Null(enemy.GetComponent<SlowEffekt>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L13_TeleportMovesTheHeroToTheTouchedGroundHalfASecondLater()
    {
        Orders();
        Button b = Setup(Ab<PlayerAblityTeleport>("Cooldown 5"));

        Cast(b, 5, 3);
        // The jump must happen between 0.4 and 0.6 s after the tap, bracketing half a second.
        Host.Run(0.4f);
        Near(Vector3.zero, hero.transform.position);
        Host.Run(0.2f);
        Near(new Vector3(5, 0, 3), hero.transform.position);
        Assert.True(hero.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L14_AreaNovaHurtsEveryEnemyInItsRadiusAtOnceAndItsEffectEnds()
    {
        GameObject nova = Pf("Nova");
        Ps(nova);
        Button b = Setup(Ab<PlayerAreaAbility>("Damage 150 Radius 4", "novaEffekt", nova));
        // near is 3 from the hero, inside radius 4; far is 6 away. 150 % of 40 = 60 leaves near at
        // 40.
        EnemyHealth near = Enemy(3, 0), far = Enemy(0, 6);

        // The nova fires at the click itself, so damage is checked before any step.
        Host.Click(b);
        Assert.Equal(40, near.currentHealth);   // 150 % of power 40
        Assert.Equal(100, far.currentHealth);
        ParticleSystem effect = Object.FindObjectOfType<ParticleSystem>();
        // The effect's shape radius must follow the Radius stat.
        Assert.Equal(4f, effect.shape.radius);
        Host.Run(5.9f);
        Assert.True(effect);
        Host.Run(0.2f);
        Assert.False(effect);   // its duration 1 + 5 s
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L16_V1TouchAbilitiesSpawnWhereTouchedAndTeleportExplodesAtStartAndLanding()
    {
        Orders();
        hero = Hero(20);
        GameObject w = Weapon(), mark = Pf("Mark"), boom = Pf("Boom");
        mark.With<ParticleSystem>();
        Ps(boom);
        Ability[] abilities =
        {
            World.Asset<InstantiateAbility>("prefabToSpawn", mark, "abilityOffset", Vector3.up),
            World.Asset<InstantiateAbility2>("prefabToSpawn", mark, "abilityOffset", Vector3.up),
            World.Asset<TeleportPlayerAbility>("abilityLevel", 5, "needLevelToExplode", new[] { 3, 5 }, "TeleportDamagePrefab", boom,
                "explosionRadius", 3, "damageMultiplierInPercent", 100f),
        };
        foreach (Ability a in abilities) a.Initialize(w);
        // atStart is 2 from the hero at the origin and atLanding is 2 from the landing point (6,
        // 0, 2), both inside explosionRadius 3. atStart is √20 ≈ 4.47 from the landing, so only
        // the first blast reaches it, and away is 6 from the start. Each blast does 100 % of power
        // 20, leaving 80.
        EnemyHealth atStart = Enemy(2, 0), atLanding = Enemy(6, 4), away = Enemy(-6, 0);
        atStart.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit
        Host.Step();

        // Each ability is triggered and then tapped at (0, 2), (3, 2) and (6, 2) in turn, with one
        // step after each tap; the marks are expected one unit above their taps.
        for (int i = 0; i < 3; i++)
        {
            abilities[i].TriggerAbility();
            Tap(i * 3, 2);
            Host.Step();
        }
        ParticleSystem[] marks = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "Mark(Clone)").ToArray();
        Assert.Equal(2, marks.Length);
        Near(new Vector3(0, 1, 2), marks[0].transform.position);
        Near(new Vector3(3, 1, 2), marks[1].transform.position);
        Assert.Equal(80, atStart.currentHealth);   // level 5 >= 3 explodes before the jump
        Host.Run(0.5f);
        Near(new Vector3(6, 0, 2), hero.transform.position);
        Assert.Equal(80, atLanding.currentHealth);   // level == 5 explodes at the landing too
        Assert.Equal(80, atStart.currentHealth);
        Assert.Equal(100, away.currentHealth);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L16_V1AreaLineAndProjectileAbilitiesHurtTheEnemiesByTheirLevel()
    {
        hero = Hero(20);
        // A second object tagged Player stands 8 units off, and the expected damage must still
        // hold with it in the scene.
        World.Go(World.Obj("Ally", tag: "Player", position: new Vector3(8, 0, 0)));
        GameObject w = Weapon(), nova = Pf("Nova"), beam = Pf("Beam"), volley = Pf("Volley");
        Ps(nova);
        Ps(beam);
        Ps(volley);
        // The prefab holds three shots, while level 8 uses at8ProjectileCount 2, and the damage
        // below shows two hits.
        for (int i = 0; i < 3; i++) Ps(World.Obj("Shot", volley)).gameObject.With<ProjektileAbilityDamage>();
        Ability[] abilities =
        {
            World.Asset<AreaAbility>("abilityLevel", 3, "explosionRadius", 2, "levelToIncreaseRadius", 3, "radiusIncreas", 2,
                "damageMultiInPercent", 100f, "damagePerLevelInPercent", 20f, "novaEffekt", nova),
            World.Asset<LineAbility>("abilityLevel", 1, "abilityDuration", 0.8f, "damageMultiplier", 1f, "damagePerLevel", 0.5f, "lineAbilityObj", beam),
            World.Asset<ProjektileAbility>("abilityLevel", 8, "damageMultiplierInPercent", 100f, "damagePerLevelInPercent", 10f,
                "explosionRadius", 2f, "at8ProjectileCount", 2, "atMaxProjectileCount", 3, "projektilePrefab", volley),
        };
        foreach (Ability a in abilities) a.Initialize(w);
        // byNova is 3.5 from the hero: outside the base radius 2 but inside the radius of 4
        // reached at level 3.
        EnemyHealth byNova = Enemy(0, -3.5f), onBeam = Enemy(5, 0), ahead = Enemy(0, 6);
        byNova.gameObject.AddComponent<BoxCollider>();   // a second collider: still one hit
        Host.Step();

        foreach (Ability a in abilities) a.TriggerAbility();
        // The beam's two half-second ticks of 30 give 100 − 60 = 40. Each projectile does 180 % of
        // 20 = 36, so two give 72.
        Host.Run(1f);
        Assert.Equal(68, byNova.currentHealth);   // 100 + 3 × 20 % of power 20, radius 2 + 2 at level 3
        Assert.Equal(40, onBeam.currentHealth);   // (1 + 0.5) × power 20 every half second of its 0.8 s
        Assert.Equal(28, ahead.currentHealth);   // two projectiles at level 8, each 100 + 8 × 10 % of 20
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void L16_V1InvisHidesTheHeroForItsLevelDurationAndRandomProjectilesFlyOut()
    {
        hero = Hero(20);
        GameObject w = Weapon(), bolt = Pf("Bolt");
        Material invis = new Material();
        Ability invisible = World.Asset<InvisAbility>("abilityLevel", 15, "invisMaterial", invis, "abilityDuration", 2f, "calculateDuration", true,
            "neededLevelToCalculateDuration", 10, "durationPerLevel", 0.2f, "movementSpeedAtMaxLevel", 1f);
        // projectile is the bolt prefab's Rigidbody, and three clones of it are expected.
        Ability random = World.Asset<RandomProjectileAbility>("projectileCount", 3, "projectileForce", 100, "projectile", bolt.With<Rigidbody>());
        invisible.Initialize(w);
        random.Initialize(w);
        Renderer body = Bodies(8);
        Host.Run(0.2f);

        invisible.TriggerAbility();
        random.TriggerAbility();
        Host.Step();
        Assert.Same(invis, body.sharedMaterial);
        Assert.Equal(2f, hero.GetComponent<NavMeshAgent>().speed);   // speed 1 + 1 at level 15
        Rigidbody[] bolts = Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Bolt(Clone)").ToArray();
        Assert.Equal(3, bolts.Length);
        // Still invisible 2.9 s after the cast and visible again by 3.1 s, bracketing the 3 s
        // duration.
        Host.Run(2.9f);
        Assert.Same(invis, body.sharedMaterial);
        Host.Run(0.2f);
        Assert.NotSame(invis, body.sharedMaterial);   // 2 + (15 - 10) × 0.2 s
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rules_V1LevelsRaiseDamageAndDurationOnlyPastTheirThresholds()
    {
        InstantiateAbility inst = World.Asset<InstantiateAbility>("abilityLevel", 4, "damageMultiplierInPercent", 100f, "damagePerLevelInPercent", 10f,
            "abilityDuration", 5f, "calculateDuration", true, "neededLevelToCalculateDuration", 2, "durationPerLevel", 1.5f);
        InstatiateAtLokation c = Init<InstatiateAtLokation>(inst);
        Assert.Equal(140f, c.damageMulitplier);   // 100 + 100 × 4 × 10 %
        Assert.Equal(8f, c.abilityDuration);   // 5 + (4 - 2) × 1.5
        inst.abilityLevel = 2;
        Assert.Equal(5f, Init<InstatiateAtLokation>(inst).abilityDuration);   // not above the needed level
        LineAbility line = World.Asset<LineAbility>("abilityLevel", 15, "abilityDuration", 3f, "calculateDuration", true,
            "neededLevelToCalculateDuration", 15, "durationPerLevel", 0.5f, "durationAtMaxLevel", 2f);
        // Worked as 3 + (15 − 15 + 1) × 0.5 + 2 = 5.5. This differs from InstantiateAbility above,
        // where sitting exactly on the needed level adds nothing.
        Assert.Equal(5.5f, Init<LaserLineCaster>(line).abilityDuration);   // the needed level counts, plus the level-15 bonus
        AreaAbility area = World.Asset<AreaAbility>("abilityLevel", 4, "explosionRadius", 2, "levelToIncreaseRadius", 3, "radiusIncreas", 2);
        Assert.Equal(4, Init<AreaAbilityCast>(area).explosionRadius);   // the radius bonus stays above its level
    }

    // ---- scene helpers: ground, main camera looking down and the ability info screen in every scene ----

    public AbilityTests()
    {
        // Starts an empty world for this test; layer index 9 defined here is the one Enemy sets on
        // every enemy.
        World.New();
        Host.DefineLayer("Enemy", 9);
        GameObject cam = World.Obj("Camera", tag: "MainCamera", position: new Vector3(0, 20, 0)), info = World.Obj("AbilityInfo");
        // Euler(90, 0, 0) turns the camera's forward from +z to straight down, with its up along
        // +z and its right along +x, so screen x maps to world x and screen y to world z.
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.With<Camera>();
        info.With<AbilityInfoScreen>();
        GameObject ground = World.Obj("Ground", tag: "Ground", position: new Vector3(0, -0.5f, 0));
        // The box is centred at height −0.5 with height 1, so its top face is the plane y = 0,
        // where the taps land.
        ground.With<BoxCollider>("size", new Vector3(100, 1, 100));
        World.Go(cam, info, ground);
    }

    // The camera sees 1 unit per 108 pixels around (0, 0) on the 1920 × 1080 screen. The tap is touch 1: touch 0 rests
    // on the ground and touch 2 lands in the same frame, so a caster must read each touch and act on the first tap only.
    private static void Tap(float x, float z)
    {
        Host.Touch(At(-4, -4, TouchPhase.Moved), At(x, z, TouchPhase.Began), At(-4, -4, TouchPhase.Began));
    }

    /// <summary>
    /// One world unit is 108 pixels because the camera's default orthographicSize of 5 spans the
    /// 540 pixels from the screen centre to its top edge. For example, x = 2 gives pixel 960 + 216
    /// = 1176.
    /// </summary>
    private static Touch At(float x, float z, TouchPhase phase) { return new Touch { position = new Vector2(960 + 108 * x, 540 + 108 * z), phase = phase }; }

    private static void Cast(Button b, float x, float z)
    {
        // The click must be accepted before the tap is queued; one step follows, and tests step or
        // run further to see the effects.
        Assert.True(Host.Click(b));
        Tap(x, z);
        Host.Step();
    }

    /// <summary>
    /// The tolerance is 0.01 units; the message prints both vectors with two decimals.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}"); }

    private static GameObject Pf(string name) { return World.Obj(name, prefab: true); }

    /// <summary>
    /// playOnAwake is off on every particle template. The default duration of 1 s is what L14's end
    /// time of 1 + 5 s rests on.
    /// </summary>
    private static ParticleSystem Ps(GameObject go, float duration = 1f) { return go.With<ParticleSystem>("playOnAwake", false, "duration", duration); }

    private T Ab<T>(string stats, params object[] fields) where T : PlayerAbility
    {
        // fields are name and value pairs for World.Asset. stats is read in pairs such as "Damage
        // 150 Radius 6", so it needs an even number of space-separated tokens, with numbers
        // written in invariant culture, as in "3.7".
        T a = World.Asset<T>(fields);
        string[] s = stats.Split(' ');
        for (int i = 0; i < s.Length; i += 2) a.stats.Add(AStat(s[i], float.Parse(s[i + 1], CultureInfo.InvariantCulture)));
        return a;
    }

    private AbilityStats AStat(string name, float amount)
    {
        if (!statAssets.TryGetValue(name, out AbilityStat s)) statAssets[name] = s = World.Asset<AbilityStat>("name", name);
        // A new AbilityStats entry pointing at the shared asset and carrying the given amount.
        return Host.Set(Host.Set(new AbilityStats(), "abilityStat", s), "amount", amount);
    }

    // A hero as CharakterData's prefab holds it: stats, movement, animator, body renderer and the WeaponMarker child.
    private static GameObject Hero(int power, params PlayerAbility[] abilities)
    {
        // The weapon child one unit up carries WeaponMarker, which Weapon() finds.
        GameObject h = World.Obj("Hero", tag: "Player"), w = World.Obj("Weapon", h, position: Vector3.up);
        h.With<Player>("characterData", World.Asset<CharakterData>("charID", CharakterID.Fire, "characterAbilities", abilities));
        h.With<EquipmentManager>("defaultWear", new Equipment[0]);
        // Only power varies between tests; maxHealth is 100, and armor and movementSpeedModifier
        // start as empty stats.
        h.With<PlayerStats>("maxHealth", new Stat { baseValue = 100 }, "power", new Stat { baseValue = power }, "armor", new Stat(), "movementSpeedModifier", new Stat());
        h.With<SetMovementSpeed>();
        h.With<NavMeshAgent>();
        // Kinematic, so the stub's AddForce leaves the hero's velocity untouched when explosions
        // or pulls reach it.
        h.With<Rigidbody>("isKinematic", true);
        h.With<Animator>();
        h.With<CapsuleCollider>("center", Vector3.up);
        w.With<WeaponMarker>();
        w.With<AudioSource>();
        World.Obj("Body", h).With<SkinnedMeshRenderer>("sharedMaterial", new Material());
        // The hero goes live only after every component and child is attached.
        World.Go(h);
        return h;
    }

    // More skinned bodies on the hero (more than eight in all); gives the last.
    private Renderer Bodies(int n)
    {
        for (int i = 0; i < n; i++) World.Obj("Body", hero).With<SkinnedMeshRenderer>("sharedMaterial", new Material());
        // The last renderer reported among the hero's children is the one the invisibility tests
        // watch.
        return hero.GetComponentsInChildren<SkinnedMeshRenderer>().Last();
    }

    private GameObject Weapon() { return hero.GetComponentInChildren<WeaponMarker>().gameObject; }

    // An ability button bound to the hero's weapon as CharSetup binds it.
    private Button Button(PlayerAbility a)
    {
        GameObject go = World.Obj("AbilityButton");
        go.With<Image>();
        go.With<AudioSource>();
        Button b = go.With<Button>();
        // The cooldown gets its dark mask image, its seconds text and its own button, all built
        // here on the button object.
        AbilityCoolDown cd = go.With<AbilityCoolDown>("darkMask", World.Obj("Mask", go).With<Image>(), "coolDownTextDisplay", World.Obj("Seconds", go).With<Text>(), "abilityButton", b);
        // Clicking the button through Host.Click reaches the cooldown's ButtonTriggered.
        b.onClick.AddListener(cd.ButtonTriggered);
        World.Go(go);
        // Initialize runs after the button is live and binds the ability to the hero's weapon.
        cd.Initialize(a, Weapon());
        return b;
    }

    private Button Setup(PlayerAbility a, int power = 40)
    {
        // Replaces the hero field with a new hero that holds only this ability.
        hero = Hero(power, a);
        Button b = Button(a);
        // One step lets the new hero and button run a frame before the test casts.
        Host.Step();
        return b;
    }

    // The touch orders and their highlighter, with both hero slots chosen (the teleport casters clear the hero's move marker).
    private static void Orders()
    {
        GameObject orders = World.Obj("Orders"), highlighter = World.Obj("HighLighter");
        // allChars is an empty array; the selected characters are set directly below instead.
        orders.With<AllCharakterDataHolder>("allChars", new CharakterData[0]);
        orders.With<PlayerMovementManager>();
        highlighter.With<HighLighter>();
        highlighter.With<Canvas>();
        // The holder goes live before AllCharakterDataHolder.instance is used on the next lines.
        World.Go(orders, highlighter);
        CharakterData fire = World.Asset<CharakterData>("charID", CharakterID.Fire);
        // The same Fire data fills both hero slots.
        AllCharakterDataHolder.instance.SetSelectedChars(fire, fire);
    }

    // An enemy body (capsule, trigger sphere, health bar) on the Enemy layer; with a class, set up by EnemyCharacter as the spawners do.
    private static EnemyHealth Enemy(float x, float z, MeeleClass type = null)
    {
        GameObject e = World.Obj("Enemy", tag: "Enemy", position: new Vector3(x, 0, z)), bar = World.Obj("HealthBar", e);
        // Layer 9 is the Enemy layer defined by the constructor; a test that moves an enemy to
        // another layer takes it out of LayerMask.GetMask("Enemy").
        e.layer = 9;
        bar.With<Canvas>();
        bar.With<Image>();
        e.With<Rigidbody>();
        e.With<Animator>();
        e.With<NavMeshAgent>();
        e.With<AudioSource>();
        e.With<CapsuleCollider>("center", Vector3.up);
        // A trigger sphere of radius 1 around the solid capsule, both centred one unit up.
        e.With<SphereCollider>("center", Vector3.up, "radius", 1f, "isTrigger", true);
        if (type == null) e.With<EnemyHealth>("currentHealth", 100);
        else e.With<EnemyCharacter>("enemyClass", type);
        World.Go(e);
        // Runs only after World.Go. The EnemyHealth returned below for an enemy with a class is
        // whatever is on it after this call, and L10 and L12 read its currentHealth.
        if (type != null) e.GetComponent<EnemyCharacter>().AddCompononetsFromEnemy();
        return e.GetComponent<EnemyHealth>();
    }

    private static MeeleClass Melee(float chaseRange)
    {
        // moveSpeed 2 is the speed L12 expects halved. The class has no abilities, one override
        // controller and one hitting clip.
        return World.Asset<MeeleClass>("chaseRange", chaseRange, "moveSpeed", 2f, "attackRange", 2f, "timeBetweenAttacks", 1.5f, "abilitys", new EnemyAbility[0],
            "animatorOverride", new[] { new AnimatorOverrideController() }, "hittingPlayerClips", new[] { new AudioClip() });
    }

    private static C Init<C>(Ability a) where C : Component
    {
        // A new weapon object standing alone, not under a hero, so each call works from the
        // ability's current fields; the Rules test changes abilityLevel between calls.
        GameObject w = World.Obj("Weapon");
        World.Go(w);
        a.Initialize(w);
        // The component Initialize left on the weapon, whose computed fields the Rules test reads.
        return w.GetComponent<C>();
    }
}
