/*
 * Checks enemy and boss ability scripts in a simulated scene. Each test resets the world and
 * places a 100-health hero and a configured enemy. It then steps frames until an effect appears
 * and checks health, stun state, positions, spawned objects and an empty error log. Enemy
 * abilities are assets put in the enemy class's ability list. Boss abilities are components added
 * to an already placed enemy that has no ability. Expected health values come from the enemy's
 * power of 20: for example, a 150 percent multiplier deals 30, so the hero goes from 100 to 70.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Enemy abilities (E7-E18) cast by EnemyAI, boss abilities (E19-E26) from their own Start and Update. The hero stands
// 6 units in front of an enemy of power 20 that walks at 0.1, so it stays out of melee reach and within cast range.
public class EnemyAbilityTests
{
    /// <summary>
    /// The effect prefab carries ParticleSystem, EnemyParticleDamage and AudioSource, and the
    /// ability is marked stationary.
    /// </summary>
    [Fact]
    public void E7_ArcAttackShootsParticlesThatHitTheHeroForAPercentOfPowerAndHoldsTheCast()
    {
        World.New();
        GameObject hero = Hero(At(6));
        EnemyAI ai = Enemy(Ab<EnemyAbilityArcAttack>("arcAttack", Fx("Arc", typeof(ParticleSystem), typeof(EnemyParticleDamage), typeof(AudioSource)),
            "percentDamageMultiplier", 150f, "isStationary", true)).GetComponent<EnemyAI>();
        // The loop waits for the first damage and does not fix a time, so the cast delay is not
        // asserted.
        Until(() => Hp(hero) < 100);
        // 150 percent of power 20 is 30, so 100 becomes 70.
        Assert.Equal(70, Hp(hero));
        // The enemy is still casting after the hit lands.
        Assert.True(ai.IsEnemyCasting());
        Host.Run(5.1f);
        // Within 5.1 more seconds the cast has been released.
        Assert.False(ai.IsEnemyCasting());
        // Health is unchanged after the cast ends, so the arc hits only once.
        Assert.Equal(70, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E8_ChargeRushesToWhereTheHeroStoodThenRestoresSpeed()
    {
        World.New();
        GameObject hero = Hero(At(6));
        GameObject e = Enemy(Ab<EnemyAbilityCharge>("chargeSpeed", 10f));
        NavMeshAgent agent = e.GetComponent<NavMeshAgent>();
        // The first wait catches the charge speed of 10. The second wait lets the charge finish.
        Until(() => agent.speed == 10f);
        Until(() => !e.GetComponent<EnemyAI>().IsEnemyCasting());
        // The enemy ends within 1 unit of the spot the hero stood on, and the hero never moves
        // here.
        Assert.True(Vector3.Distance(e.transform.position, hero.transform.position) <= 1f);
        // Speed returns to the class moveSpeed of 0.1.
        Assert.Equal(0.1f, agent.speed);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E9_DotZoneOnTheHeroTicksEverySecondForItsDuration()
    {
        World.New();
        GameObject hero = Hero(At(6));
        Enemy(Ab<EnemySpawnDotAbility>("dotEffekt", Fx("Dot", typeof(ParticleSystem), typeof(EnemyDotDamager)),
            "damageMultiplier", 0.5f, "explosionRadius", 2f, "duration", 3f));
        Until(() => Hp(hero) < 100);
        // The first tick lands at once: 0.5 times power 20 is 10, so 100 becomes 90.
        Assert.Equal(90, Hp(hero));
        Host.Run(5f);
        // With duration 3 there are three ticks of 10 in all, so health ends at 70. The zone clone
        // is gone by then.
        Assert.Equal(70, Hp(hero));
        Assert.Equal(0, Count("Dot(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E10_EnrageRaisesAttackAndSpeedAndTintsForItsDuration()
    {
        World.New();
        Hero(At(6));
        GameObject e = Enemy(Ab<EnemyAbilityEnrage>("percentDamageMultiplier", 200f, "percentOfTotalMovementSpeed", 500f,
            "enrageDuration", 3f, "colorToChangeTo", Color.red));
        EnemyAttack attack = e.GetComponent<EnemyAttack>();
        // 200 percent of power 20 gives an attack power of 40.
        Until(() => attack.attackPower == 40);
        // 500 percent of speed 0.1 is 0.5. The check uses 4 decimal places because float
        // multiplication rounds.
        Assert.Equal(0.5f, e.GetComponent<NavMeshAgent>().speed, 4);
        // The tint goes on the body's shared material.
        Assert.Equal(Color.red, e.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.color);
        Host.Run(3.1f);
        // After the 3 second duration, attack, speed and colour all go back to the values before
        // enrage.
        Assert.Equal(20, attack.attackPower);
        Assert.Equal(0.1f, e.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(Color.white, e.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.color);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E11_ExplosionAroundTheEnemyHitsHeroesInItsRadius()
    {
        World.New();
        GameObject hero = Hero(At(6));
        Enemy(Ab<EnemyAbilityExplosion>("explosionEffekt", Fx("Boom", typeof(ParticleSystem)), "percentDamageMultiplier", 1.5f, "damageRadius", 5f));
        // Once the effect clone exists, the damage has been dealt: 1.5 times 20 is 30, leaving 70.
        Until(() => Count("Boom(Clone)") > 0);
        Assert.Equal(70, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E12_HealAuraHealsTheCasterAndNearbyEnemiesEverySecond()
    {
        World.New();
        Hero(At(6));
        EnemyHealth caster = Enemy(Ab<EnemyAbilityHealAura>("healAura", Fx("Aura", typeof(ParticleSystem)),
            "percentageHealOfPower", 0.5f, "healEverySecond", 1f, "healRadius", 5f)).GetComponent<EnemyHealth>();
        // The ally stands at (3, 0, 0), 3 units from the caster, which is inside the heal radius
        // of 5. The ally has no ability.
        EnemyHealth ally = Enemy(null, At(0, 3)).GetComponent<EnemyHealth>();
        ally.gameObject.AddComponent<BoxCollider>();   // a second collider: still one heal
        Host.Step();
        // The ally drops to 50 so that its heal can be seen.
        ally.TakeDamage(50);
        Until(() => ally.currentHealth > 50);
        // One tick heals 0.5 times power 20, which is 10. The caster is expected at 110, so the
        // heal is not held at its starting 100. The ally goes from 50 to 60.
        Assert.Equal(new[] { 110, 60 }, new[] { caster.currentHealth, ally.currentHealth });
        Host.Run(1f);
        // One second later each gets one more heal of 10, not two, even though the ally has two
        // colliders.
        Assert.Equal(new[] { 120, 70 }, new[] { caster.currentHealth, ally.currentHealth });
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E13_MeteorStrikesWhereTheHeroStoodForPowerTimesFactor()
    {
        World.New();
        GameObject hero = Hero(At(6));
        Enemy(Ab<EnemyAbilityMeteor>("explosionEffekt", Fx("Boom", typeof(ParticleSystem)), "damageMultiplier", 2f, "explosionRadius", 3f));
        Until(() => Count("Boom(Clone)") > 0);
        // 2 times power 20 is 40 damage, leaving 60.
        Assert.Equal(60, Hp(hero));
        // The one particle system sits where the hero stood when the meteor was cast.
        Assert.Equal(At(6), Object.FindObjectsOfType<ParticleSystem>().Single().transform.position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E14_ShockAttackStunsAndDamagesTheHeroForItsDuration()
    {
        World.New();
        GameObject hero = Hero(At(6));
        Enemy(Ab<EnemyAbilityShockAttack>("shockEffekt", Fx("Shock", typeof(ParticleSystem)), "shockRadius", 3f, "shockDuration", 2f, "damageMultiplier", 1f));
        Until(() => Hp(hero) < 100);
        // A damage multiplier of 1 times 20 is 20, leaving 80.
        Assert.Equal(80, Hp(hero));
        AssertStunned(hero, true);
        // The 2 second stun has ended within 2.1 seconds.
        Host.Run(2.1f);
        AssertStunned(hero, false);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E15_SpawnEnemysSummonsSetUpEnemiesAroundTheHeroThatTargetAHero()
    {
        World.New();
        GameObject hero = Hero(At(6));
        // The caster is level 7. The prefab passed in is built unleveled and stays out of the
        // scene.
        Enemy(Ab<EnemyAbilitySpawnEnemys>("enemyToSpawn", Enemy(null, prefab: true), "enemyCount", 2, "spawnRadius", 3f), level: 7);
        // Three EnemyAI means the caster plus the two summons, since the hero has none.
        Until(() => Object.FindObjectsOfType<EnemyAI>().Length == 3);
        foreach (EnemyAI s in Object.FindObjectsOfType<EnemyAI>().Where(a => a.name == "Enemy(Clone)"))
        {
            Assert.Same(hero, s.selectedTarget);
            // The summons are checked to lie within spawnRadius 3 of the hero at (0, 0, 6) on each
            // axis.
            Assert.InRange(s.transform.position.x, -3f, 3f);
            Assert.InRange(s.transform.position.z, 3f, 9f);
            Assert.Equal(2, s.GetComponent<EnemyCharacter>().GetEnemyClass().level);
        }
        // The cast marker is removed once the summoning is done.
        Assert.Equal(0, Count("Mark(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E16_StunStopsTheHeroForItsDurationWithoutDamage()
    {
        World.New();
        GameObject hero = Hero(At(6));
        Enemy(Ab<EnemyAbilityStun>("stunEffekt", Fx("Zap", typeof(ParticleSystem)), "stunRadius", 3f, "stunDuration", 2f));
        Until(() => hero.GetComponent<SetMovementSpeed>().IsPlayerStunned());
        AssertStunned(hero, true);
        // The stun must not change health.
        Assert.Equal(100, Hp(hero));
        Host.Run(2.1f);
        AssertStunned(hero, false);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E17_TeleportPutsTheEnemyNextToTheHero()
    {
        World.New();
        // The hero starts at (10, 0, 6), away from the enemy's straight line.
        GameObject hero = Hero(At(6, 10));
        GameObject e = Enemy(Ab<EnemyAbilityTeleport>("teleportRange", 2f));
        Until(() => Vector3.Distance(e.transform.position, hero.transform.position) < 3f);
        Vector3 d = e.transform.position - hero.transform.position;
        // The enemy lands within teleportRange 2 of the hero on x and z, at the same height.
        Assert.True(Math.Abs(d.x) <= 2f && Math.Abs(d.z) <= 2f && d.y == 0f);
        Assert.Equal(0, Count("Mark(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E18_WhirlwindSpinsOntoTheHeroDamagingEverySecond()
    {
        World.New();
        GameObject hero = Hero(At(6));
        GameObject e = Enemy(Ab<EnemyAbilityWhirlwind>("spinDuration", 2.5f, "spinAnimationSpeed", 2f, "spinMoveSpeed", 5f,
            "damageMulitplier", 0.5f, "damageRadius", 10f));
        // The Animator flag marks the start of the spin.
        Until(() => e.GetComponent<Animator>().GetBool("BossCastState"));
        Host.Run(3f);
        // Each second deals 0.5 times 20, which is 10. Three ticks leave 70.
        Assert.Equal(70, Hp(hero));
        // The spin ends within 0.21 of the hero's spot, and the hero does not move.
        Assert.True(Vector3.Distance(e.transform.position, At(6)) <= 0.21f);
        Assert.False(e.GetComponent<Animator>().GetBool("BossCastState"));
        // After the spin the speed returns to 0.1.
        Assert.Equal(0.1f, e.GetComponent<NavMeshAgent>().speed);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E19_BossFireBreathDamagesTheHeroInFrontEverySecond()
    {
        World.New();
        // The hero stands at (3, 0, 6), off the enemy's forward axis.
        GameObject hero = Hero(At(6, 3));
        GameObject boss = Enemy(null);
        // The Mouth child of the boss is the damage origin. Boss abilities start from their own
        // Start and Update.
        boss.With<BossAbilityFireBreath>("breathEffekt", Fx("Breath", typeof(ParticleSystem)), "breathDuration", 2.5f, "timeBetweenCasts", 1f,
            "castTime", 1f, "damageDealerTransform", World.Obj("Mouth", boss).transform, "highlighter", Fx("Mark"));
        float t = Until(() => Hp(hero) < 100);
        // The first damage is expected between 13 and 13.1 seconds on the clock. Until returns
        // that clock time.
        Assert.InRange(t, 13f, 13.1f);
        Host.Run(3f);
        // Three more seconds bring the total damage to 30, leaving 70.
        Assert.Equal(70, Hp(hero));
        Assert.Equal(0, Count("Breath(Clone)"));
        Assert.False(boss.GetComponent<EnemyAI>().IsEnemyCasting());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E20_BossRandomSpawnPlacesItsPrefabsAroundTheBoss()
    {
        World.New();
        Hero(At(6));
        GameObject boss = Enemy(null);
        AudioClip clip = new AudioClip();
        // The clip is stored as abilitySound and checked against what the boss AudioSource played.
        boss.With<BossAbilityRandomSpawn>("PrefabToSpawn", Fx("Fire", typeof(ParticleSystem)), "timeBetweenCasts", 2f, "spawnRange", 4f,
            "castTime", 1f, "spawnCount", 3, "highlighter", Fx("Mark"), "abilitySound", clip);
        Until(() => Count("Fire(Clone)") == 3);
        Vector3 b = boss.transform.position;
        foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>())
        {
            // Each spawn lies within spawnRange 4 of the boss on x and z, at height 0.1, and is
            // still playing.
            Assert.True(Math.Abs(p.transform.position.x - b.x) <= 4f && Math.Abs(p.transform.position.z - b.z) <= 4f);
            Assert.Equal(0.1f, p.transform.position.y);
            Assert.True(p.IsAlive(true));
        }
        // The boss sound was played exactly once, with this clip.
        Assert.Equal(new[] { clip }, Host.Played(boss.GetComponent<AudioSource>()));
        Assert.Equal(0, Count("Mark(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E21_BossSpawnDragonFliesADragonOverTheHeroBreathingFire()
    {
        World.New();
        GameObject hero = Hero(At(6));
        // The dragon prefab is built by hand. Its Jaw child's FireBreathDealDamage uses the Jaw
        // transform itself, which is child 0, as its damage origin.
        GameObject dragon = World.Obj("Dragon", prefab: true);
        dragon.With<Animator>();
        dragon.With<LerpToPosition>();
        World.Obj("Jaw", dragon).With<FireBreathDealDamage>("damageDealerTransform", dragon.transform.GetChild(0));
        GameObject boss = Enemy(null);
        boss.With<BossAbilitySpawnDragon>("dragonPrefab", dragon, "timeBetweenCasts", 25f, "castTime", 1f, "highlighter", Fx("Mark"));
        // The wait limit is raised to 60 seconds for this test.
        Until(() => Count("Dragon(Clone)") == 1, 60f);
        Transform d = Object.FindObjectsOfType<LerpToPosition>().Single().transform;
        Assert.Equal(4f, d.position.y, 3);
        // The dragon starts 4 units up and 29.5 to 30 units behind the boss in z, on the far side
        // from the hero at z 6.
        Assert.InRange(d.position.z - boss.transform.position.z, -30f, -29.5f);
        Host.Run(5f);
        // After 5 seconds it has passed the hero and dealt 40 damage in all.
        Assert.Equal(60, Hp(hero));
        Assert.True(d.position.z > 6f);
        Host.Run(16f);
        // Within 16 more seconds the dragon is removed, and no damage is added.
        Assert.Equal(0, Count("Dragon(Clone)"));
        Assert.Equal(60, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E22_BossSpawnEnemyTimedSpawnsAnEnemyAtEverySpawnPointEachCooldown()
    {
        World.New();
        GameObject hero = Hero(At(6));
        // There are two spawn points, at (10, 0, 0) and (-10, 0, 0).
        SpawnPoints(2);
        Enemy(null).With<BossAbilitySpawnEnemy>("enemyToSpawn", Enemy(null, prefab: true), "enemyLevel", 3, "timeBetweenCasts", 2f, "castTime", 1f);
        Until(() => Object.FindObjectsOfType<EnemyAI>().Length == 3);
        EnemyAI[] spawned = Object.FindObjectsOfType<EnemyAI>().Where(a => a.name == "Enemy(Clone)").ToArray();
        // This comparison depends on the order in which FindObjectsOfType returns the spawned
        // enemies.
        Assert.Equal(new[] { At(0, 10), At(0, -10) }, spawned.Select(a => a.transform.position));
        Assert.All(spawned, a => Assert.Same(hero, a.selectedTarget));
        Assert.Equal(3, spawned[0].GetComponent<EnemyCharacter>().GetEnemyClass().level);
        Host.Run(2.1f);
        // The next 2 second cooldown adds one enemy per spawn point again: 3 + 2 = 5.
        Assert.Equal(5, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E22_BossSpawnEnemyOnHealthDropSpawnsOnceAt75And50And25Percent()
    {
        World.New();
        Hero(At(6));
        SpawnPoints(2);
        GameObject boss = Enemy(null);
        boss.With<BossAbilitySpawnEnemy>("enemyToSpawn", Enemy(null, prefab: true), "timeBetweenCasts", 1f, "spawnOnHealthDrop", true);
        EnemyHealth health = boss.GetComponent<EnemyHealth>();
        Host.Run(1.1f);
        // The boss has 100 health. A hit of 30 goes below 75 and spawns 2, giving 3. The next hit
        // leaves 60, so nothing spawns. The next reaches 50 and gives 5. The hit of 45 leaves 5,
        // below 25, and gives 7.
        int[] counts = new[] { 30, 10, 10, 45 }.Select(d => { health.TakeDamage(d); return Object.FindObjectsOfType<EnemyAI>().Length; }).ToArray();
        Assert.Equal(new[] { 3, 3, 5, 7 }, counts);
        Host.Run(5f);
        // In health-drop mode nothing spawns on the timer.
        Assert.Equal(7, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E23_BossSpawnEnemysRepeteltyShieldsTheBossWhileWavesSpawn()
    {
        World.New();
        Hero(At(6));
        SpawnPoints(3);
        GameObject boss = Enemy(null);
        // A single enemy prefab is given. There are two waves, and the boss gets a 500 point
        // shield while they spawn.
        boss.With<BossAbilitySpawnEnemysRepetelty>("enemyToSpawn", new[] { Enemy(null, prefab: true) }, "enemyLevel", 1, "minimumEnemys", 2,
            "waveCount", 2, "timeBetweenWaves", 2f, "castTime", 1f, "shieldWhileSpawning", Fx("Shield"), "shieldAmountWhileSpawning", 500,
            "textToShow", new[] { "Minions!" }, "uiToSpawn", Fx("Ui", typeof(Text)), "displayDuration", 3.5f);   // panels overlap
        EnemyHealth health = boss.GetComponent<EnemyHealth>();
        Host.Run(1.1f);
        health.TakeDamage(60);   // past 75 and 50 % in one hit: one sequence, one shield
        health.TakeDamage(100);
        // The check expects 400 after the hit of 100: the 500 shield, not the boss's 40, took the
        // damage.
        Assert.Equal(400, health.currentHealth);
        // Only one shield clone exists, even though two thresholds were passed.
        Assert.Equal(1, Count("Shield(Clone)"));
        Host.Run(1.05f);
        // The first wave brings the count to 3: the boss plus two.
        Assert.Equal(3, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.Equal("Minions!", Object.FindObjectOfType<Text>().text);
        Host.Run(7f);
        // After the second wave the count is 5.
        Assert.Equal(5, Object.FindObjectsOfType<EnemyAI>().Length);
        // With the shield gone, health goes back to the 40 the boss had before it, so damage to
        // the shield does not carry over.
        Assert.Equal(40, health.currentHealth);
        // Shield and UI clones are both removed once the sequence ends.
        Assert.Equal(0, Count("Shield(Clone)") + Count("Ui(Clone)"));
        Assert.False(boss.GetComponent<EnemyAI>().IsEnemyCasting());
        health.TakeDamage(1);   // the 50 % threshold is still open
        // A hit of 1 takes the boss from 40 to 39. That crossing starts a new sequence with a new
        // shield.
        Assert.Equal(1, Count("Shield(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E24_BossSpinningSpinsOntoTheHeroDamagingEverySecond()
    {
        World.New();
        GameObject hero = Hero(At(6));
        GameObject boss = Enemy(null);
        boss.With<BossAbilitySpinning>("timeBetweenCasts", 2f, "castDuration", 1f, "spinDuration", 2.5f, "spinAnimationSpeed", 2f, "spinMoveSpeed", 5f,
            "highlighter", Fx("Mark"), "damageMulitplier", 0.5f, "damageRadius", 10f);
        // The Animator flag marks the start of the spin.
        Until(() => boss.GetComponent<Animator>().GetBool("BossCastState"));
        Host.Run(3f);
        // Three ticks of 0.5 times 20, which is 10 each, leave 70.
        Assert.Equal(70, Hp(hero));
        // The boss ends within 0.01 of the hero's spot.
        Assert.True(Vector3.Distance(boss.transform.position, At(6)) <= 0.01f);
        Assert.False(boss.GetComponent<Animator>().GetBool("BossCastState"));
        Assert.Equal(0.1f, boss.GetComponent<NavMeshAgent>().speed);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E25_BossStunStunsARandomHeroAndChasesIt()
    {
        World.New();
        GameObject hero = Hero(At(6));
        GameObject boss = Enemy(null);
        boss.With<BossStun>("stunEffekt", Fx("Zap", typeof(ParticleSystem)), "stunDuration", 2f, "timeBetweenCasts", 5f, "castTime", 1f, "highlighter", Fx("Mark"));
        Until(() => hero.GetComponent<SetMovementSpeed>().IsPlayerStunned());
        AssertStunned(hero, true);
        // The stunned hero becomes the boss's selected target.
        Assert.Same(hero, boss.GetComponent<EnemyAI>().selectedTarget);
        Host.Run(2.1f);
        AssertStunned(hero, false);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E26_BossTeleportCasterMovesTheBossNextToItsTarget()
    {
        World.New();
        GameObject hero = Hero(At(6, 10));
        GameObject boss = Enemy(null);
        boss.With<BossTeleportCaster>("teleportOffset", 2f, "timeBetweenCasts", 2f, "castTime", 1f, "highlighter", Fx("Mark"));
        // The hero starts at (10, 0, 6), so reaching it takes a real teleport.
        Until(() => Vector3.Distance(boss.transform.position, hero.transform.position) < 3f);
        Vector3 d = boss.transform.position - hero.transform.position;
        Assert.True(Math.Abs(d.x) <= 2f && Math.Abs(d.z) <= 2f);
        Assert.Equal(0, Count("Mark(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rules_DeathDuringTheCastCancelsEveryEffect()
    {
        // Factories are used so that each round builds its assets after World.New has cleared the
        // world.
        Func<EnemyAbility>[] abilities =
        {
            () => Ab<EnemyAbilityMeteor>("explosionEffekt", Fx("Boom", typeof(ParticleSystem)), "damageMultiplier", 1f, "explosionRadius", 3f),
            () => Ab<EnemyAbilityShockAttack>("shockEffekt", Fx("Boom", typeof(ParticleSystem)), "shockRadius", 3f, "shockDuration", 2f, "damageMultiplier", 1f),
            () => Ab<EnemyAbilityStun>("stunEffekt", Fx("Boom", typeof(ParticleSystem)), "stunRadius", 3f, "stunDuration", 2f),
            () => Ab<EnemyAbilityExplosion>("explosionEffekt", Fx("Boom", typeof(ParticleSystem)), "percentDamageMultiplier", 1f, "damageRadius", 9f),
            () => Ab<EnemySpawnDotAbility>("dotEffekt", Fx("Boom", typeof(ParticleSystem), typeof(EnemyDotDamager)), "damageMultiplier", 1f, "explosionRadius", 3f, "duration", 2f),
            () => Ab<EnemySpawnDotAbility>("dotEffekt", Fx("Boom", typeof(ParticleSystem), typeof(EnemyDotDamager)), "damageMultiplier", 1f, "explosionRadius", 3f, "duration", 2f, "allHerosTarget", true),
            () => Ab<EnemyAbilitySpawnEnemys>("enemyToSpawn", Enemy(null, prefab: true), "enemyCount", 2, "spawnRadius", 3f),
            () => Ab<EnemyAbilityWhirlwind>("spinDuration", 3f, "spinMoveSpeed", 5f, "damageMulitplier", 1f, "damageRadius", 10f, "castTime", 0.01f),
        };
        foreach (Func<EnemyAbility> ability in abilities)
        {
            World.New();
            GameObject hero = Hero(At(6));
            GameObject e = Enemy(ability());
            // The enemy is killed two frames into the cast, before the cast delay ends.
            Until(() => e.GetComponent<EnemyAI>().IsEnemyCasting());
            Host.Step(2);
            int hp = Hp(hero);
            // 1000 damage is well over the 100 health.
            e.GetComponent<EnemyHealth>().TakeDamage(1000);
            Host.Run(4f);
            Assert.Equal(hp, Hp(hero));
            Assert.False(hero.GetComponent<SetMovementSpeed>().IsPlayerStunned());
            // Nothing may remain: no marker, no effect, no summon, and no caster, which is named
            // Enemy.
            Assert.Equal(0, Count("Mark(Clone)") + Count("Boom(Clone)") + Count("Enemy") + Count("Enemy(Clone)"));
            Assert.Empty(Host.errors);
        }
    }

    [Fact]
    public void Rules_BossDeathDuringTheCastCancelsIt()
    {
        // Each action adds one boss ability to a boss that is already placed.
        Action<GameObject>[] abilities =
        {
            b => b.With<BossAbilityRandomSpawn>("PrefabToSpawn", Fx("Boom", typeof(ParticleSystem)), "timeBetweenCasts", 2f, "castTime", 1f, "spawnCount", 2, "highlighter", Fx("Mark")),
            b => b.With<BossAbilitySpawnDragon>("dragonPrefab", Fx("Boom"), "timeBetweenCasts", 2f, "castTime", 1f, "highlighter", Fx("Mark")),
            b => b.With<BossStun>("stunEffekt", Fx("Boom", typeof(ParticleSystem)), "stunDuration", 2f, "timeBetweenCasts", 2f, "castTime", 1f, "highlighter", Fx("Mark")),
            b => b.With<BossTeleportCaster>("teleportOffset", 2f, "timeBetweenCasts", 2f, "castTime", 1f, "highlighter", Fx("Mark")),
            b => b.With<BossAbilitySpinning>("timeBetweenCasts", 2f, "castDuration", 0.01f, "spinDuration", 2f, "spinMoveSpeed", 5f, "highlighter", Fx("Mark"), "damageMulitplier", 1f, "damageRadius", 10f),
        };
        foreach (Action<GameObject> add in abilities)
        {
            World.New();
            GameObject hero = Hero(At(6)), boss = Enemy(null);
            add(boss);
            Until(() => boss.GetComponent<EnemyAI>().IsEnemyCasting());
            Host.Step(2);
            int hp = Hp(hero);
            boss.GetComponent<EnemyHealth>().TakeDamage(1000);
            // For 75 frames after death, each frame may move the boss less than 0.2 units.
            for (int i = 0; i < 75; i++)   // no teleport jump
            {
                Vector3 p = boss.transform.position;
                Host.Step();
                Assert.True(Vector3.Distance(p, boss.transform.position) < 0.2f);
            }
            // The cast animation flag is cleared at death.
            Assert.False(boss.GetComponent<Animator>().GetBool("BossCastState"));
            Host.Run(1.5f);
            // After 1.5 more seconds nothing may remain: no marker, no spawned effect and no boss.
            Assert.Equal(0, Count("Mark(Clone)") + Count("Boom(Clone)") + Count("Enemy"));
            Assert.Equal(hp, Hp(hero));
            Assert.False(hero.GetComponent<SetMovementSpeed>().IsPlayerStunned());
            Assert.Empty(Host.errors);
        }
    }

    // ---- scene helpers ----

    static Vector3 At(float z, float x = 0f) => new Vector3(x, 0f, z);

    static int Hp(GameObject hero) => hero.GetComponent<PlayerStats>().currentHealth;

    /// <summary>
    /// The check matches exact names, so prefab copies are counted under the "(Clone)" suffix Unity
    /// gives instantiated objects.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    // Steps frames until done (from the next frame on) or the clock passes max; returns the time it came true.
    static float Until(Func<bool> done, float max = 40f)
    {
        // The do-while always steps at least once, even if the condition is already true.
        // Time.time is compared with max directly, so max is a clock reading, not a duration.
        do Host.Step(); while (!done() && Time.time < max);
        // The condition is checked again here, so reaching max without it fails the test.
        Assert.True(done());
        return Time.time;
    }

    static void AssertStunned(GameObject hero, bool stunned)
    {
        // A stun must show in four places at once: the SetMovementSpeed flag, the "Stun" Animator
        // bool, the StunPlayer component and zero agent speed. All of them must clear together.
        Assert.Equal(stunned, hero.GetComponent<SetMovementSpeed>().IsPlayerStunned());
        Assert.Equal(stunned, hero.GetComponent<Animator>().GetBool("Stun"));
        Assert.Equal(stunned, hero.GetComponent<StunPlayer>() != null);
        // Speed is checked only while stunned.
        if (stunned) Assert.Equal(0f, hero.GetComponent<NavMeshAgent>().speed);
    }

    static GameObject Fx(string name, params Type[] types)
    {
        GameObject g = World.Obj(name, prefab: true);
        foreach (Type t in types) g.AddComponent(t);
        // Ability scripts call Play() on their effects themselves, so particles must not start
        // early.
        if (g.GetComponent<ParticleSystem>() != null) g.GetComponent<ParticleSystem>().playOnAwake = false;   // the scripts Play() their effects
        return g;
    }

    static void SpawnPoints(int n)
    {
        // At takes z first, so these are (10, 0, 0), (-10, 0, 0) and (0, 0, -10). An n above 3
        // runs past the array.
        Vector3[] at = { At(0, 10), At(0, -10), At(-10) };
        for (int i = 0; i < n; i++) World.Go(World.Obj("Spawn", position: at[i]).With<BossAbilitySpawnPosition>().gameObject);
    }

    // An ability asset with a 1 s cast, a 30 s cooldown, a 30 unit range and a marker, then the given fields.
    static T Ab<T>(params object[] fields) where T : EnemyAbility
    {
        // The defaults are set first, so a later pair such as castTime can override them.
        T a = World.Asset<T>("castTime", 1f, "range", 30f, "baseCoolDown", 30f, "animationSpeedMulitplier", 1f, "highLighter", Fx("Mark"));
        // The fields come as name and value pairs. Even positions are names, and each is followed
        // by its value.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(a, (string)fields[i], fields[i + 1]);
        return a;
    }

    // A hero with 100 health, no armour, level 0.
    static GameObject Hero(Vector3 at)
    {
        // The "Player" tag and the position are set when the object is made.
        GameObject h = World.Obj("Hero", tag: "Player", position: at);
        h.With<Rigidbody>("isKinematic", true);
        h.With<CapsuleCollider>();
        h.With<Animator>();
        h.With<NavMeshAgent>();
        // The character data has an empty ability list.
        h.With<Player>("characterData", World.Asset<CharakterData>("characterAbilities", new PlayerAbility[0]));
        h.With<EquipmentManager>("defaultWear", new Equipment[0]);
        // Only maxHealth has a value. Power, armour and the speed, attack speed and leech
        // modifiers are default Stats. The health bar is the Image that With adds.
        h.With<PlayerStats>("maxHealth", new Stat { baseValue = 100 }, "power", new Stat(), "armor", new Stat(), "movementSpeedModifier", new Stat(),
            "attackSpeedModifier", new Stat(), "lifeLeech", new Stat(), "healthImage", h.With<Image>());
        h.With<SetMovementSpeed>();
        // The hero enters the scene only after every component has its fields.
        World.Go(h);
        return h;
    }

    // A melee enemy (power 20, reach 1, speed 0.1, 100 health) set up as the spawners do, that always
    // has the given ability; or its prefab.
    static GameObject Enemy(EnemyAbility ability, Vector3 at = default, bool prefab = false, int level = 0)
    {
        // A prefab is made the same way but flagged, and it is returned before it enters the
        // scene.
        GameObject e = World.Obj("Enemy", tag: "Enemy", position: at, prefab: prefab);
        e.With<Rigidbody>();
        e.With<CapsuleCollider>();
        e.With<Animator>();
        e.With<NavMeshAgent>();
        e.With<AudioSource>("playOnAwake", false);
        // The Bar child holds the Canvas and Image. The Body child's material starts new, and E10
        // checks that it returns to white.
        World.Obj("Bar", e).With<Canvas>().gameObject.With<Image>();
        World.Obj("Body", e).With<SkinnedMeshRenderer>("sharedMaterial", new Material());
        // The class gets one ability, or none, and hasAlwaysAbility is true only when an ability
        // is given.
        e.With<EnemyCharacter>("enemyClass", World.Asset<MeeleClass>("basePower", 20f, "attackRange", 1f, "timeBetweenAttacks", 1f,
            "moveSpeed", 0.1f, "animatorOverride", new[] { new AnimatorOverrideController() },
            "abilitys", ability == null ? new EnemyAbility[0] : new[] { ability }, "hasAlwaysAbility", ability != null));
        // Prefabs skip entering the scene, level setup and component setup, so spawners handle
        // those for their clones.
        if (prefab) return e;
        World.Go(e);
        // The level is set before AddCompononetsFromEnemy.
        e.GetComponent<EnemyCharacter>().SetLevel(level);
        e.GetComponent<EnemyCharacter>().AddCompononetsFromEnemy();
        return e;
    }
}
