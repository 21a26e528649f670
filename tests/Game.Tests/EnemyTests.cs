/*
 * Scene tests for the enemy side: each test builds a fresh level with heroes tagged Player, puts
 * enemies under an EnemySetupOnStart group and advances time. Host.Step takes a count and Host.Run
 * takes seconds. The tests then check health, targets, animator triggers and played clips against
 * numbers derived from the class asset Cls builds. Level always runs first and creates the world,
 * so every enemy made afterwards scales by that level's enemyLevel. Enemy builds the parts an
 * enemy prefab carries, and Placed wraps one enemy in its own group and starts it. Each test ends
 * by requiring Host.errors to be empty, so any logged error fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void E1_SetupOnStartGivesEachClassItsLevelScaledAttackHealthSpeedAndAnimator()
    {
        // Enemy level 4 and a single hero 60 away, far enough that none of the enemies hurts it
        // during the two steps.
        Level(4, new Vector3(0, 0, 60));
        GameObject g = Group();
        // One enemy of each class in one group, so a single EnemySetupOnStart sets up all three.
        GameObject[] e = {
            Enemy(Cls<MeeleClass>(), new Vector3(-4, 0, 0), g),
            Enemy(Cls<RangedClass>("projectile", Bolt(), "projectileForce", 900f), Vector3.zero, g),
            Enemy(Cls<CasterClass>("particleSystem", Spell(), "damageMultiplier", 1.5f), new Vector3(4, 0, 0), g) };
        // Starting the group starts its three children with it; two steps later the setup has run.
        World.Go(g);
        Host.Step(2);
        foreach (GameObject x in e)
        {
            // Level 4: health 0.5*16 + 10*4 + 100 = 148, damage 10 + 2*4 = 18.
            Assert.Equal(148, x.GetComponent<EnemyHealth>().currentHealth);
            Assert.Equal(18, x.GetComponent<EnemyAttack>().attackPower);
            Assert.Equal(2f, x.GetComponent<EnemyAttack>().attackRange);
            Assert.Equal(2f, x.GetComponent<NavMeshAgent>().speed);
            // The animator gets entry 0 of the class's override array, the controller Ctrl built
            // for this class.
            Assert.Same(x.GetComponent<EnemyCharacter>().GetEnemyClass().GetAnimatorOverrideController()[0], x.GetComponent<Animator>().runtimeAnimatorController);
            Assert.NotNull(x.GetComponent<EnemyAI>());
        }
        // The class's projectileForce reaches the EnemyRangedAttack the setup gives the ranged
        // enemy.
        Assert.Equal(900f, e[1].GetComponent<EnemyRangedAttack>().projectileForce);
        // Caster damage is the level-scaled attack times the class multiplier: 18 * 1.5 = 27,
        // found on the EnemyParticleDamage inside the spawned spell.
        Assert.Equal(27, e[2].GetComponentInChildren<EnemyParticleDamage>().damage);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E1_AbilityRollGivesTheFirstWhenAlwaysElseLevelPlusBonusPercentChance()
    {
        Level(25, new Vector3(0, 0, 60));
        // Two separate ability assets, so Assert.Same and Contains can tell which one an enemy
        // rolled.
        EnemyAbility[] ab = { World.Asset<EnemyAbility>(), World.Asset<EnemyAbility>() };
        GameObject g = Group();
        // Always: the first one, whatever the roll; level 25 + 75 = 100 %: one of them; 25 - 26 < 0 %: none.
        EnemyCharacter[] e = new[] { (true, -26), (false, -26), (false, 75), (false, 75), (false, 75), (false, 75) }.Select((x, i) =>
            Enemy(Cls<MeeleClass>("abilitys", ab, "hasAlwaysAbility", x.Item1, "increaseChanceToHaveAbiltiy", x.Item2), new Vector3(i * 3, 0, 0), g)
            .GetComponent<EnemyCharacter>()).ToArray();
        World.Go(g);
        Host.Step();
        // EnemyAI.ability holds the rolled ability, or null when the roll gave none.
        EnemyAbility[] got = e.Select(x => x.GetComponent<EnemyAI>().ability).ToArray();
        Assert.Same(ab[0], got[0]);
        Assert.Null(got[1]);
        Assert.All(got.Skip(2), a => Assert.Contains(a, ab));
        // Across the four certain rolls the second ability appears at least once, so the pick is
        // not pinned to the first entry.
        Assert.Contains(ab[1], got);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E2_EnemyTakesHeroInChaseRangeChasesItAndAttacksInRange()
    {
        // At enemy level 0 the attack is the base power 10, so one hit takes the hero from 100 to
        // 90.
        GameObject hero = Level(0, new Vector3(0, 0, 10))[0];
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        // Three steps let the setup run and the AI take the hero 10 away as its target.
        Host.Step(3);
        Assert.Same(hero, e.GetComponent<EnemyAI>().selectedTarget);
        // At move speed 2, one second closes the 10-unit gap to 8.
        Host.Run(1f);
        Assert.Equal(8f, Dist(e, hero), 1);
        // 3.5 more seconds would cover 7 units, but the enemy stops at its attack range of 2 and
        // lands exactly one hit.
        Host.Run(3.5f);
        Assert.Equal(2f, Dist(e, hero), 1);
        Assert.Contains("Attack", Host.Triggers(e.GetComponent<Animator>()));
        Assert.Equal(90, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E2_DamagePullsTheEnemyAndItsNeighboursOntoHeroesAndAggroTakesAHeroThatComesClose()
    {
        // Heroes 30 away on either side, far enough that no enemy targets them on its own.
        GameObject[] heroes = Level(0, new Vector3(0, 0, -30), new Vector3(0, 0, 30));
        GameObject g = Group();
        // Enemies at x 0, 8 and -20 in child order, so ai[0] is the one at 0, ai[1] the one 8 away
        // and ai[2] the one 20 away.
        foreach (int x in new[] { 0, 8, -20 }) Enemy(Cls<RangedClass>("projectile", Bolt(), "attackRange", 1f), new Vector3(x, 0, 0), g);
        World.Go(g);
        Host.Step(3);
        EnemyAI[] ai = g.GetComponentsInChildren<EnemyAI>();
        Assert.All(ai, a => Assert.Null(a.selectedTarget));
        // A single point of damage is enough to wake the hit enemy and pull its near neighbours.
        ai[0].GetComponent<EnemyHealth>().TakeDamage(1);
        // Within 12 of the hit one: a random hero each; the one 20 away stays idle.
        Assert.Contains(ai[0].selectedTarget, heroes);
        Assert.Contains(ai[1].selectedTarget, heroes);
        Assert.Null(ai[2].selectedTarget);
        // other is whichever hero the hit enemy did not pick, so a switch of target can be seen.
        GameObject other = heroes.First(h => h != ai[0].selectedTarget);
        // Placing that hero 4 from the enemy brings it inside aggro reach; one step later the
        // enemy's target is that hero.
        other.transform.position = ai[0].transform.position + new Vector3(4, 0, 0);
        Host.Step();
        Assert.Same(other, ai[0].selectedTarget);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E2_AnInvisibleTargetConfusesTheEnemyUntilItReappears()
    {
        // The hero stands 1.5 away, inside the melee range 2, so the enemy attacks without
        // walking.
        GameObject hero = Level(0, new Vector3(0, 0, 1.5f))[0];
        hero.With<NavMeshAgent>(); hero.With<Animator>(); hero.With<SetMovementSpeed>();
        // The invisibility caster is a child of the hero and lasts 2 seconds.
        PlayerAbilityInvisibleCaster invis = World.Obj("Invis", hero).With<PlayerAbilityInvisibleCaster>("invisMaterial", new Material(),
            "invisDuration", 2f, "myAbility", World.Asset<PlayerAbilityInvisible>());
        invis.gameObject.With<AudioSource>();
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        // Five steps give the first swing: 100 - 10 = 90.
        Host.Step(5);
        Assert.Equal(90, Hp(hero));
        invis.TriggerAbility();
        // A spawned enemy aimed at the invisible hero before its Start is confused as well.
        GameObject fresh = Enemy(Cls<MeeleClass>(), new Vector3(0, 0, -10));
        World.Go(fresh);
        // This enemy's setup is run by hand rather than by a group, and SetTarget aims it at the
        // already invisible hero at once.
        fresh.GetComponent<EnemyCharacter>().AddCompononetsFromEnemy();
        fresh.GetComponent<EnemyAI>().SetTarget(hero, true);
        // Within the 2 seconds of invisibility no hit lands, and the agents of both enemies are
        // disabled.
        Host.Run(1.9f);
        Assert.Equal(90, Hp(hero));
        Assert.False(e.GetComponent<NavMeshAgent>().enabled);
        Assert.False(fresh.GetComponent<NavMeshAgent>().enabled);
        // At 2.2 seconds the hero is visible again, and the next swing takes it to 80.
        Host.Run(0.3f);
        Assert.Equal(80, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E2_CastsItsAbility10To20SecondsInAndAgainAfterTheCooldownWhileInRange()
    {
        // The hero 15 away is inside the Enrage range 20.
        GameObject hero = Level(0, new Vector3(0, 0, 15))[0];
        GameObject e = Placed(Enraging(), Vector3.zero);
        Host.Step(2);
        Animator anim = e.GetComponent<Animator>();
        // Casts counts the Cast triggers recorded on the enemy's animator so far.
        int Casts() => Host.Triggers(anim).Count(t => t == "Cast");
        while (Casts() == 0 && Time.time < 25f) Host.Step();
        // The first cast must come between 10 and 20 seconds; the loop stops at 25, so a cast that
        // never comes fails here and the test does not hang.
        Assert.InRange(Time.time, 10f, 20.1f);
        // Cooldown 5: 4.9 seconds after the first cast there is no second one yet, but at 5.1
        // seconds there is.
        Host.Run(4.9f);
        Assert.Equal(1, Casts());
        Host.Run(0.2f);
        Assert.Equal(2, Casts());
        // 100 away is outside the range 20, so no cast follows the next cooldown.
        hero.transform.position = new Vector3(0, 0, 100);
        Host.Run(5.2f);
        Assert.Equal(2, Casts());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E2_ChaseRangeBoundsTargetingAndAMeleeSwingReachesOneBeyondItsRange()
    {
        // 22.5 away the hero is not taken, 21.5 away it is, which puts the chase range between the
        // two.
        GameObject hero = Level(0, new Vector3(0, 0, 22.5f))[0];
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        Host.Step(3);
        Assert.Null(e.GetComponent<EnemyAI>().selectedTarget);
        hero.transform.position = new Vector3(0, 0, 21.5f);
        Host.Step();
        Assert.Same(hero, e.GetComponent<EnemyAI>().selectedTarget);
        // The hero steps back as the swing starts: hit at 2.8 (range 2 + 1), missed at 3.5.
        void SwingWithHeroAt(float d)
        {
            // n is the trigger count before the wait; stepping until it grows means the next swing
            // has just started.
            int n = Host.Triggers(e.GetComponent<Animator>()).Count;
            while (Host.Triggers(e.GetComponent<Animator>()).Count == n) Host.Step();
            // The hero is moved after the swing starts and before its hit lands.
            hero.transform.position = e.transform.position + new Vector3(0, 0, d);
            Host.Step();
        }
        // At 2.8 the swing still connects: 100 - 10 = 90.
        SwingWithHeroAt(2.8f);
        Assert.Equal(90, Hp(hero));
        // At 3.5 it misses, so the health stays 90.
        SwingWithHeroAt(3.5f);
        Assert.Equal(90, Hp(hero));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E3_MeleeAttackEventHitsHeroWithSoundAndSwingsAgainAfterCooldown()
    {
        // The hero is 1.5 away, inside range 2, so the first swing comes without walking.
        GameObject hero = Level(0, new Vector3(0, 0, 1.5f))[0];
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        Host.Step(5);
        Assert.Equal(90, Hp(hero));
        // The hit plays exactly one of the class's hittingPlayerClips on the enemy's AudioSource.
        Assert.Single(Host.Played(e.GetComponent<AudioSource>()));
        // With timeBetweenAttacks 1, a second swing lands within the next second: 90 - 10 = 80,
        // with two Attack triggers in all.
        Host.Run(1f);
        Assert.Equal(80, Hp(hero));
        Assert.Equal(2, Host.Triggers(e.GetComponent<Animator>()).Count(t => t == "Attack"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E4_RangedProjectileFliesIntoHeroAndAWallBlocksTheShot()
    {
        // The hero is 8 away, within the attack range 10 the class gets below.
        GameObject hero = Level(0, new Vector3(0, 0, 8))[0];
        // A wall behind the hero does not block the shot.
        World.Go(Wall(new Vector3(0, 1, 9.5f)));
        GameObject e = Placed(Cls<RangedClass>("projectile", Bolt(), "attackRange", 10f), Vector3.zero);
        // After five steps the bolt is in flight but has not arrived: health is still 100 and a
        // ProjectileDamage exists.
        Host.Step(5);
        Assert.Equal(100, Hp(hero));
        Assert.NotNull(Object.FindObjectOfType<ProjectileDamage>());
        // The bolt in flight does not follow the enemy's moves.
        e.transform.position = new Vector3(3, 0, 0);
        Host.Run(0.5f);
        // The bolt hits for 10, plays one sound on the enemy's AudioSource and no longer exists.
        Assert.Equal(90, Hp(hero));
        Assert.Single(Host.Played(e.GetComponent<AudioSource>()));
        Assert.Null(Object.FindObjectOfType<ProjectileDamage>());

        // Level starts a new world, this time with the wall at z 6, between the enemy and the
        // hero.
        hero = Level(0, new Vector3(0, 0, 8))[0];
        World.Go(Wall(new Vector3(0, 1, 6)));
        e = Placed(Cls<RangedClass>("projectile", Bolt(), "attackRange", 10f), Vector3.zero);
        Host.Run(2f);
        // For two seconds the blocked enemy raises no Attack trigger, and the hero stays at 100.
        Assert.DoesNotContain("Attack", Host.Triggers(e.GetComponent<Animator>()));
        Assert.Equal(100, Hp(hero));
        // In range but blocked, it walks on toward the hero.
        Assert.True(Dist(e, hero) < 5f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E5_ParticleAttackEventPlaysTheSpellThatHitsTheHero()
    {
        GameObject hero = Level(0, new Vector3(0, 0, 8))[0];
        // A wall behind the hero does not block the spell.
        World.Go(Wall(new Vector3(0, 1, 9.5f)));
        // A caster with multiplier 1.5 and range 10 casts from where it stands, 8 away.
        GameObject e = Placed(Cls<CasterClass>("particleSystem", Spell(), "damageMultiplier", 1.5f, "attackRange", 10f), Vector3.zero);
        Host.Step(5);
        // The spell hits for 10 * 1.5 = 15: 100 - 15 = 85.
        Assert.Equal(85, Hp(hero));
        AudioSource spell = e.GetComponentInChildren<EnemyParticleDamage>().GetComponent<AudioSource>();
        // The clip played is the spell's own clip, on the spell's AudioSource, exactly once.
        Assert.Equal(spell.clip, Assert.Single(Host.Played(spell)));
        // For the caster the setup keeps the class move speed 2.
        Assert.Equal(2f, e.GetComponent<NavMeshAgent>().speed);
        // A hero with no health left takes no more hits and hears no more hit sounds.
        hero.GetComponent<PlayerStats>().TakeDamage(85);
        Host.Run(5f);
        Assert.Equal(0, Hp(hero));
        Assert.Single(Host.Played(spell));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E6_EnemyHealthTakesDamageHealsAndDiesSinkingCountedAndDestroyed()
    {
        // The hero is 60 away, so the enemy neither hurts it nor is hurt by it.
        Level(0, new Vector3(0, 0, 60));
        // CheckIfEnemysDead expects one enemy, so this enemy's death should raise onLevelWon.
        CheckIfEnemysDead count = World.Obj("Count").With<CheckIfEnemysDead>("initalEnemyCount", 1);
        int won = 0;
        count.onLevelWon += () => won++;
        World.Go(count.gameObject);
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        Host.Step(2);
        EnemyHealth health = e.GetComponent<EnemyHealth>();
        // The bar Image under the canvas is the enemy's only Image.
        Image bar = e.GetComponentInChildren<Image>();
        // Level 0 health is 100: 30 damage leaves 70, a fill of 0.7, and healing 10 brings it to
        // 0.8.
        health.TakeDamage(30);
        Assert.Equal(0.7f, bar.fillAmount, 3);
        health.Heal(10);
        Assert.Equal(0.8f, bar.fillAmount, 3);
        // 80 more takes health from 80 to 0, which kills the enemy.
        health.TakeDamage(80);
        Assert.True(health.IsEnemyDead());
        Assert.Contains("Die", Host.Triggers(e.GetComponent<Animator>()));
        // At death the collider and the melee attack are turned off at once.
        Assert.False(e.GetComponent<CapsuleCollider>().enabled);
        Assert.False(e.GetComponent<EnemyMeeleAttack>().enabled);
        // One second later the AI is removed and the body has sunk below -0.4.
        Host.Run(1f);
        Assert.Null(e.GetComponent<EnemyAI>());
        Assert.True(e.transform.position.y < -0.4f);
        // By 2.1 seconds the object is destroyed (Unity's == null) and the win counter has fired
        // once.
        Host.Run(1.1f);
        Assert.True(e == null);
        Assert.Equal(1, won);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E6_AShieldTakesTheHitsFirstAndWhatBreaksItIsLost()
    {
        Level(0, new Vector3(0, 0, 60));
        GameObject e = Placed(Cls<MeeleClass>(), Vector3.zero);
        Host.Step(2);
        EnemyHealth h = e.GetComponent<EnemyHealth>();
        Image bar = h.GetComponentInChildren<Image>();
        int damaged = 0;
        h.OnDamaged += () => damaged++;
        // 20 damage first: health goes from 100 to 80 and OnDamaged fires once.
        h.TakeDamage(20);
        // A shield of 50 turns the bar blue and makes it show the shield.
        h.SetShield(50);
        Assert.Equal(Color.blue, bar.color);
        // 30 goes to the shield alone: 20 of 50 is left, a fill of 0.4, and OnDamaged does not
        // fire.
        h.TakeDamage(30);
        Assert.Equal(0.4f, bar.fillAmount, 3);
        Assert.Equal(1, damaged);
        // 70 breaks the 20-point shield and the other 50 is dropped: health stays 80, the bar
        // turns white at 0.8, and OnDamaged fires for this hit.
        h.TakeDamage(70);
        Assert.Equal(80, h.currentHealth);
        Assert.Equal(0.8f, bar.fillAmount, 3);
        Assert.Equal(Color.white, bar.color);
        Assert.Equal(2, damaged);
        Assert.False(h.IsEnemyDead());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E6_DeathIsCountedOnceAndStopsTheCast()
    {
        // The hero is 15 away, inside the Enrage range 20.
        Level(0, new Vector3(0, 0, 15));
        // Two enemies are expected, but only one dies here, so onLevelWon must not fire.
        CheckIfEnemysDead count = World.Obj("Count").With<CheckIfEnemysDead>("initalEnemyCount", 2);
        int won = 0;
        count.onLevelWon += () => won++;
        World.Go(count.gameObject);
        GameObject e = Placed(Enraging(), Vector3.zero);
        // The second enemy is 40 away and is never hurt.
        Placed(Cls<MeeleClass>(), new Vector3(0, 0, 40));
        Host.Step(2);
        EnemyHealth a = e.GetComponent<EnemyHealth>();
        while (!Object.FindObjectOfType<HighLighter>() && Time.time < 25f) Host.Step();
        // The enemy is killed mid-cast, once the HighLighter mark of Enrage exists.
        a.TakeDamage(500);
        a.TakeDamage(500);   // ignored: already dead
        Host.Run(1f);
        // Death removes the cast mark, leaves attack power at the unenraged 10 and removes the AI.
        Assert.Null(Object.FindObjectOfType<HighLighter>());
        Assert.Equal(10, a.GetComponent<EnemyAttack>().attackPower);
        Assert.Null(a.GetComponent<EnemyAI>());
        Assert.False(a.GetComponent<NavMeshAgent>().enabled);
        Host.Run(2f);
        // Two seconds later the level is still not won: the double kill counted once, leaving one
        // enemy.
        Assert.Equal(0, won);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E27_EnemySpawnAndPatrolPathSetUpTheirEnemiesAtTheLevelsEnemyLevel()
    {
        // Enemy level 2 also applies to enemies made by EnemySpawn and PatrolPath.
        Level(2, new Vector3(0, 0, 80));
        GameObject spawn = World.Obj("Spawn"), path = World.Obj("Path");
        // Two spawn points, children of the spawn object, at x 10 and x -10.
        Transform[] points = { World.Obj("P1", spawn, position: new Vector3(10, 0, 0)).transform, World.Obj("P2", spawn, position: new Vector3(-10, 0, 0)).transform };
        // The spawner's enemy is built with prefab true.
        spawn.With<EnemySpawn>("spawnPoints", points, "enemy", Enemy(Cls<MeeleClass>(), default, prefab: true));
        // Waypoints W1 and W2 are children of the path, and the walker starts at W1.
        World.Obj("W1", path, position: new Vector3(0, 0, 20));
        World.Obj("W2", path, position: new Vector3(20, 0, 20));
        GameObject walker = Enemy(Cls<MeeleClass>(), new Vector3(0, 0, 20));
        path.With<PatrolPath>("enemyToPatrol", walker);
        World.Go(spawn, path, walker);
        Host.Step(3);
        // After three steps only the walker exists; the spawner's enemies appear within another
        // 0.1 seconds.
        Assert.Single(Object.FindObjectsOfType<EnemyHealth>());
        Host.Run(0.1f);
        EnemyHealth[] all = Object.FindObjectsOfType<EnemyHealth>();
        // Three in all: the walker plus one enemy per spawn point.
        Assert.Equal(3, all.Length);
        // Level 2: 0.5*4 + 10*2 + 100 = 122.
        Assert.All(all, h => Assert.Equal(122, h.currentHealth));
        // One spawned enemy stands exactly on the second point.
        Assert.Contains(all, h => h.transform.position == points[1].position);
        Host.Run(6f);
        // At W1 it turns to W2 at once, then walks 2 a second.
        Assert.InRange(walker.transform.position.x, 7.5f, 8.5f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E27_ArenaWavesAndATrapSpawnEnemiesThatTargetTheHeroes()
    {
        // Level 1, with both heroes at z -40, far from the arena and the trap.
        GameObject[] heroes = Level(1, new Vector3(0, 0, -40), new Vector3(5, 0, -40));
        GameObject arena = World.Obj("Arena"), trap = World.Obj("Trap", position: new Vector3(0, 0, 40));
        // Waves of 2 and then 3 from three spawn points; EnemySpawnManager runs two waves.
        arena.With<EnemyArenaSpawn>("enemyToSpawn", Enemy(Cls<MeeleClass>(), default, prefab: true), "enemyCountInWave", new[] { 2, 3 },
            "spawnPoints", Enumerable.Range(0, 3).Select(i => World.Obj("P", arena, position: new Vector3(i * 5, 0, 0)).transform));
        arena.With<EnemySpawnManager>("waveCount", 2);
        trap.With<ParticleSystem>("playOnAwake", false);
        trap.With<TrapEnemySpawn>("enemysToSpawn", Enumerable.Range(0, 3).Select(i => Enemy(Cls<MeeleClass>(), default, prefab: true)));
        for (int i = 0; i < 2; i++) World.Obj("S", trap, position: new Vector3(i * 3, 0, 45)).With<TrapSpawnPoint>();
        World.Go(arena, trap);
        // After 1.1 seconds the first wave of 2 stands on two different points.
        Host.Run(1.1f);
        EnemyAI[] wave = Object.FindObjectsOfType<EnemyAI>();
        Assert.Equal(2, wave.Length);
        Assert.NotEqual(wave[0].transform.position, wave[1].transform.position);
        // Two seconds later the second wave of 3 has joined, 5 in all, each aimed at one of the
        // heroes.
        Host.Run(2f);
        Assert.Equal(5, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.All(Object.FindObjectsOfType<EnemyAI>(), a => Assert.Contains(a.selectedTarget, heroes));

        // A hero at z 36, 4 from the trap, sets it off: its particles play and enemies appear on
        // the trap points at z 45.
        heroes[0].transform.position = new Vector3(0, 0, 36);
        Host.Step();
        Assert.True(trap.GetComponent<ParticleSystem>().IsAlive(false));
        EnemyAI[] trapped = Object.FindObjectsOfType<EnemyAI>().Where(a => a.transform.position.z == 45).ToArray();
        // The trap rolls how many it spawns: 1 or 2 here, with two points.
        Assert.InRange(trapped.Length, 1, 2);
        Assert.All(trapped, a => Assert.Contains(a.selectedTarget, heroes));
        Assert.Empty(Host.errors);

        // 4 prefabs, 2 points: the seeded roll of 3 enemies fills both points and stops.
        Level(1, new Vector3(0, 0, 40));
        trap = World.Obj("Trap", position: new Vector3(0, 0, 40));
        trap.With<TrapEnemySpawn>("enemysToSpawn", Enumerable.Range(0, 4).Select(i => Enemy(Cls<MeeleClass>(), default, prefab: true)));
        for (int i = 0; i < 2; i++) World.Obj("S", trap, position: new Vector3(i * 3, 0, 45)).With<TrapSpawnPoint>();
        World.Go(trap);
        Host.Step(2);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void E27_BossDeathFliesTheBossAwayAndSpawnsTheNextBossBesideTheCamera()
    {
        // The hero is at z -30.
        GameObject hero = Level(0, new Vector3(0, 0, -30))[0];
        // A 200 by 200 ground collider tagged Ground.
        GameObject ground = World.Obj("Ground", tag: "Ground", position: new Vector3(0, -0.5f, 0));
        ground.With<BoxCollider>("size", new Vector3(200, 1, 200));
        GameObject cam = World.Obj("Camera", tag: "MainCamera", position: new Vector3(0, 10, 0));
        cam.With<Camera>(); cam.With<CameraControl>();
        AnimatorOverrideController flying = new AnimatorOverrideController();
        // Sink speed 0 and destruction only after 30 seconds keep the dead boss in the scene so it
        // can fly.
        GameObject g = Group(), boss = Enemy(Cls<MeeleClass>("sinkSpeed", 0f, "destroyAfter", 30f), Vector3.zero, g);
        // OnDeathFlyAway swaps in the flying controller, and LerpToPosition is on the boss for the
        // flight.
        boss.With<OnDeathFlyAway>("flyingAnimatorController", flying); boss.With<LerpToPosition>();
        GameObject spawner = World.Obj("BossSpawn");
        // The next boss prefab and a spawn point under the spawner.
        spawner.With<OnBossDeathSpawn>("prefabToSpawn", Enemy(Cls<MeeleClass>(), default, prefab: true), "spawnPoint", World.Obj("Point", spawner).transform);
        World.Go(ground, cam, g, spawner);
        Host.Run(1.1f);
        // 500 damage kills the level-0 boss and its 100 health.
        boss.GetComponent<EnemyHealth>().TakeDamage(500);
        Host.Step();
        Assert.Same(flying, boss.GetComponent<Animator>().runtimeAnimatorController);
        EnemyAI next = Assert.Single(Object.FindObjectsOfType<EnemyAI>());
        // The camera's target (the hero) at height 1, 20 to the side, on the ground's navmesh.
        Assert.True(Vector3.Distance(new Vector3(20, 1, -30), next.transform.position) < 0.1f);
        Assert.Same(hero, next.selectedTarget);
        Host.Run(3f);
        // 2 s after death it lifts off from where it died toward 10 up and 200 ahead (+z) over 20 s.
        Assert.True(Vector3.Distance(new Vector3(0, 0.5f, 10), boss.transform.position) < 0.5f);
        Assert.Empty(Host.errors);
    }

    // ---- scene helpers ----

    static int Hp(GameObject hero) => hero.GetComponent<PlayerStats>().currentHealth;

    static float Dist(GameObject a, GameObject b) => Vector3.Distance(a.transform.position, b.transform.position);

    // An override of a base controller whose attack clip calls AttackEvent.
    static AnimatorOverrideController Ctrl()
    {
        // Each call builds a new base controller and override, so each class asset gets its own
        // controller.
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.AddEvent("Attack", "AttackEvent");
        return new AnimatorOverrideController(c);
    }

    // An enemy class asset: base power 10 (+2 a level), health 100 (+10 and +0.5 squared a level), range 2.
    static T Cls<T>(params object[] more) where T : EnemyClass => World.Asset<T>(new object[] {
        "basePower", 10f, "powerPerLevel", 2f, "attackRange", 2f, "timeBetweenAttacks", 1f, "moveSpeed", 2f,
        "healtPerLevel", 10f, "quadraticHealthPerLevel", 0.5f, "animatorOverride", new[] { Ctrl() },
        "abilitys", new EnemyAbility[0], "hittingPlayerClips", new[] { new AudioClip() } }.Concat(more).ToArray());

    // A level: LevelWinManager with its LevelData and the heroes tagged Player.
    static GameObject[] Level(int enemyLevel, params Vector3[] heroes)
    {
        // World.New starts an empty world, so every Level call drops the previous scene, as the
        // second half of E4 needs.
        World.New();
        GameObject level = World.Obj("Level");
        // The enemies scale by the enemyLevel in this LevelData.
        level.With<LevelWinManager>("levelData", World.Asset<LevelData>("enemyLevel", enemyLevel));
        // Select passes each position with its index, so the heroes get ids 0, 1 and so on, in
        // order.
        GameObject[] h = heroes.Select(Hero).ToArray();
        World.Go(h.Append(level).ToArray());
        return h;
    }

    static GameObject Hero(Vector3 at, int id)
    {
        GameObject h = World.Obj("Hero" + id, tag: "Player", position: at);
        h.With<Rigidbody>("isKinematic", true);
        h.With<CapsuleCollider>("center", Vector3.up);
        // The index is cast to CharakterID for the hero's data.
        h.With<Player>("characterData", World.Asset<CharakterData>("charID", (CharakterID)id, "characterAbilities", new PlayerAbility[0]));
        h.With<EquipmentManager>("defaultWear", new Equipment[0]);
        // maxHealth 100 is the 100 all hit numbers start from; the other stats are empty.
        h.With<PlayerStats>("maxHealth", new Stat { baseValue = 100 }, "power", new Stat(), "armor", new Stat(), "movementSpeedModifier", new Stat(), "healthImage", World.Obj("Bar", h).With<Image>());
        return h;
    }

    /// <summary>
    /// Each call makes a new group with its own EnemySetupOnStart.
    /// </summary>
    static GameObject Group() => World.Obj("Enemies").With<EnemySetupOnStart>().gameObject;

    // One enemy set up by EnemySetupOnStart.
    static GameObject Placed(EnemyClass c, Vector3 at)
    {
        // The enemy is created under the group before World.Go starts the group.
        GameObject g = Group(), e = Enemy(c, at, g);
        World.Go(g);
        return e;
    }

    // An enemy as its prefab holds it: health bar canvas, weapon marker at chest height, mesh.
    static GameObject Enemy(EnemyClass c, Vector3 at, GameObject parent = null, bool prefab = false)
    {
        // Arguments: name, parent, tag Enemy, position, and whether it is built as a prefab.
        GameObject e = World.Obj("Enemy", parent, "Enemy", at, prefab);
        e.With<EnemyCharacter>("enemyClass", c);
        e.With<Animator>(); e.With<NavMeshAgent>(); e.With<Rigidbody>(); e.With<AudioSource>();
        e.With<CapsuleCollider>("center", Vector3.up);
        // The Bar Image under a Canvas child is the only Image on the enemy, and the health tests
        // read it.
        World.Obj("Bar", World.Obj("Canvas", e).With<Canvas>().gameObject).With<Image>();
        World.Obj("Muzzle", e).With<WeaponMarker>().transform.localPosition = Vector3.up;
        World.Obj("Mesh", e).With<SkinnedMeshRenderer>("sharedMaterial", new Material());
        return e;
    }

    // A melee class that always has Enrage: cast 0.5 s, double damage for 1 s, cooldown 5 s, range 20.
    static MeeleClass Enraging()
    {
        // The highlighter mark is a prefab; tests look for its instance to tell that Enrage is
        // being cast.
        GameObject mark = World.Obj("Mark", prefab: true);
        mark.With<HighLighter>();
        return Cls<MeeleClass>("hasAlwaysAbility", true, "abilitys", new[] { World.Asset<EnemyAbilityEnrage>("highLighter", mark, "castTime", 0.5f,
            "range", 20f, "baseCoolDown", 5f, "enrageDuration", 1f, "percentDamageMultiplier", 200f, "percentOfTotalMovementSpeed", 100f) });
    }

    static GameObject Bolt()
    {
        // A trigger sphere of radius 0.2 with a Rigidbody, carrying ProjectileDamage.
        GameObject p = World.Obj("Bolt", prefab: true);
        p.With<Rigidbody>(); p.With<SphereCollider>("isTrigger", true, "radius", 0.2f); p.With<ProjectileDamage>();
        return p;
    }

    static GameObject Wall(Vector3 at)
    {
        // Tagged Wall, 4 wide, 2 high and 0.5 thick.
        GameObject w = World.Obj("Wall", tag: "Wall", position: at);
        w.With<BoxCollider>("size", new Vector3(4, 2, 0.5f));
        return w;
    }

    static GameObject Spell()
    {
        // The spell prefab's particles do not play on awake.
        GameObject p = World.Obj("Spell", prefab: true);
        p.With<ParticleSystem>("playOnAwake", false); p.With<EnemyParticleDamage>(); p.With<AudioSource>();
        return p;
    }
}
