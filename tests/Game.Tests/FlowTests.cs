/*
 * Scene tests for how a level flows: winning by the last death, a finish box or a boss, win
 * rewards and saving, game over, end-of-level animations and story scenes, the camera, the
 * tutorial's task chain, traps and small effects. Each test calls World.New, which returns the
 * save folder; a later World.New(folder) reopens that folder to check what was saved. Objects come
 * from the Hero, Enemy, Manager and Tutorial helpers and are started with World.Go. Time moves
 * with Host.Step and Host.Run. The checks read animator triggers, played clips, scene contents
 * through Shown and Shows, and Host.errors, which must stay empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests
{
    [Fact]
    public void F1_LastEnemyDeathWinsTheArenaTwoSecondsLater()
    {
        World.New();
        // Enemy level 1; the count on the manager object expects two enemies.
        LevelWinManager m = Manager(1);
        m.gameObject.With<CheckIfEnemysDead>("initalEnemyCount", 2);
        // Each enemy has 10 health, so TakeDamage(10) kills it.
        EnemyHealth a = Enemy(5), b = Enemy(-5);
        World.Go(m.gameObject, Hero(CharakterID.Fire, 0), a.gameObject, b.gameObject);
        Host.Step();
        a.TakeDamage(10);
        // One of two dead: no win after three seconds.
        Host.Run(3f);
        Assert.False(m.GetLevelData().IsLevelWon());
        b.TakeDamage(10);
        // The win comes two seconds after the last death: not yet at 1.9 seconds, won at 2.1
        // seconds.
        Host.Run(1.9f);
        Assert.False(m.GetLevelData().IsLevelWon());
        Host.Run(0.2f);
        Assert.True(m.GetLevelData().IsLevelWon());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F2_HeroEnteringTheFinishBoxWinsOnceTheEnemiesNearItAreDead()
    {
        World.New();
        LevelWinManager m = Manager(1);
        GameObject finish = World.Obj("Finish", position: new Vector3(20, 0, 0));
        finish.With<BoxCollider>("isTrigger", true, "size", new Vector3(4, 4, 4));
        // The finish counts enemies within 10 of it: near at x 25 is 5 away, far at x 60 is 40
        // away.
        finish.With<LevelFinish>("searchRadius", 10f);
        EnemyHealth near = Enemy(25), far = Enemy(60);
        GameObject hero = Hero(CharakterID.Fire, 0);
        World.Go(m.gameObject, finish, near.gameObject, far.gameObject, hero);
        Host.Run(5.1f);
        hero.transform.position = new Vector3(20, 0, 0);
        // In the box while a nearby enemy lives: no win.
        Host.Run(1f);
        Assert.False(m.GetLevelData().IsLevelWon());
        near.TakeDamage(10);
        Host.Run(3f);
        // Once near is dead the win comes within three seconds, though far still lives, and
        // exactly one WinCanvas is made.
        Assert.True(m.GetLevelData().IsLevelWon());
        Assert.False(far.IsEnemyDead());
        Assert.Single(Object.FindObjectsOfType<WinCanvas>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F3_BossDeathDisablesTheOtherEnemiesStopsTheHeroesShootingAndWins()
    {
        World.New();
        LevelWinManager m = Manager(1);
        EnemyHealth boss = Enemy(30), other = Enemy(10);
        // EnemyStartEndingLevel makes this enemy the boss whose death ends the level.
        boss.gameObject.With<EnemyStartEndingLevel>();
        GameObject hero = Hero(CharakterID.Fire, 0), weapon = World.Obj("Weapon", hero);
        weapon.With<AudioSource>("playOnAwake", false);
        // Each shot of the hero's particle weapon raises an AutoAttack trigger on the hero's
        // animator.
        ShootWithParticles gun = hero.With<ShootWithParticles>("weaponParticle", weapon.With<ParticleSystem>("playOnAwake", false));
        World.Go(m.gameObject, boss.gameObject, other.gameObject, hero);
        Host.Run(1.1f);
        // Aimed at other, the hero keeps shooting: at least two shots in three seconds.
        gun.TryToShootAt(other.transform);
        Host.Run(3f);
        Func<int> shots = () => Host.Triggers(hero.GetComponent<Animator>()).Count(t => t == "AutoAttack");
        int before = shots();
        Assert.True(before >= 2);
        // After the boss dies, other is deactivated, the shot count stays where it was, and the
        // level is won with a WinCanvas.
        boss.TakeDamage(10);
        Host.Run(3f);
        Assert.False(other.gameObject.activeSelf);
        Assert.Equal(before, shots());
        Assert.True(m.GetLevelData().IsLevelWon());
        Assert.NotNull(Object.FindObjectOfType<WinCanvas>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F4_WinLevelGivesExpLootAndGoldSavesTheWinPlaysTheWinSoundAndFillsWinCanvas()
    {
        string folder = World.New();
        // Level 3: exp is 20 * 3 + 10 = 70, and gold is 10 plus the bonus for an unhurt team,
        // which gives 12.
        LevelWinManager m = Manager(3);
        GameObject hero = Hero(CharakterID.Fire, 0);
        World.Go(m.gameObject, hero);
        Host.Step();
        // WinLevel is called directly; the canvas appears only after a delay.
        m.WinLevel();
        Host.Run(0.9f);   // the canvas waits half a second of time at half speed
        Assert.Null(Object.FindObjectOfType<WinCanvas>());
        Host.Run(0.2f);
        // Shown reads Gold, Exp, Icon, Item and the now active Bonus, in child order.
        Assert.Equal("12 70 Icon Helmet Bonus", Shown());
        Assert.Equal(12, Inventory.instance.GetGOLD());
        // The loot table's only item, the Helmet, goes into the inventory.
        Assert.Equal("Helmet", Inventory.instance.items.Single().name);
        AudioSource sound = m.GetComponent<AudioSource>();
        // The win sound plays once on the manager's AudioSource, through the Soundeffects mixer
        // group.
        Assert.Equal("Win", Host.Played(sound).Single().name);
        Assert.Equal(1f, sound.pitch);   // at its normal pitch, whatever the volume
        Assert.Equal("Soundeffects", sound.outputAudioMixerGroup.name);
        Assert.Empty(Host.errors);
        // After Quit, PlayerDataFire holds the hero's experience, 70.
        Host.Quit();
        Assert.Equal("70", File.ReadAllText(World.SaveFile("PlayerDataFire")));
        // Reopening the same folder loads a LevelData that is already won.
        World.New(folder);
        Assert.True(World.Asset<LevelData>().IsLevelWon());
    }

    [Fact]
    public void F5_AHeroOrTheObjectiveAtZeroHealthEndsTheGameAndTheObjectiveLogsItsThresholds()
    {
        // One pass with a hero dying, one with the objective falling.
        foreach (bool objectiveFalls in new[] { false, true })
        {
            World.New();
            // The master mixer from Resources, whose volumes are checked after game over.
            AudioMixer mixer = (AudioMixer)Resources.LoadAll("MasterMixer", typeof(AudioMixer))[0];
            LevelWinManager m = Manager(1);
            Canvas abilities = World.Obj("Abilities").With<Canvas>();
            GameObject over = World.Obj("GameOver");
            over.With<GameOverAnimation>("abilityCanvas", abilities, "masterMixer", mixer);
            GameObject goal = World.Obj("Objective");
            goal.With<LevelObjective>();
            ObjectiveStats stats = goal.With<ObjectiveStats>("maxHealth", new Stat { baseValue = 100 }, "healthImage", goal.With<Image>());
            GameObject hero = Hero(CharakterID.Fire, 0);
            // Two heroes: the death of one is enough to end the game.
            World.Go(m.gameObject, abilities.gameObject, over.With<Animator>().gameObject, goal, hero, Hero(CharakterID.Icy, 3));
            Host.Run(1.1f);
            // Console output is captured to read the objective's threshold lines.
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            // Hits of 30, 10, 20 and 40 take the objective from 100 to 70, 60, 40 and 0, crossing
            // 75, 50 and 25 once each: three lines.
            foreach (int hit in objectiveFalls ? new[] { 30, 10, 20, 40 } : new int[0]) stats.TakeDamage(hit);
            // In the hero pass nothing is logged.
            if (!objectiveFalls) hero.GetComponent<PlayerStats>().TakeDamage(100);
            // The console is restored before the asserts, so a failing assert does not leave it
            // redirected.
            Console.SetOut(console);
            Assert.Equal(objectiveFalls ? "75 50 25" : "", string.Join(" ", log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim().Replace("Objective Health Below ", ""))));
            // Game over disables the ability canvas and the win manager at once, while the effects
            // volume is still 0.
            Assert.False(abilities.enabled);
            Assert.False(m.enabled);
            Assert.True(mixer.GetFloat("SoundEffectsVol", out float effects) && effects == 0f);
            // 1.1 seconds later effects are at -80 and music at -20, and the game-over animator
            // has a single GameOver trigger.
            Host.Run(1.1f);
            mixer.GetFloat("MusicVol", out float music);
            mixer.GetFloat("SoundEffectsVol", out effects);
            Assert.Equal((-80f, -20f), (effects, music));
            Assert.Equal("GameOver", Host.Triggers(over.GetComponent<Animator>()).Single());
            Assert.Empty(Host.errors);
        }
    }

    [Fact]
    public void F6_LevelWonShakesAndMovesTheCameraOpensTheGateAndStartsTheEndAnimations()
    {
        World.New();
        // The end animation lasts a fixed 3 seconds before the win canvas.
        LevelWinManager m = Manager(1, "hasEndAnimation", true, "useFixedDuration", true, "animationDuration", 3f);
        GameObject rig = World.Obj("Rig", position: new Vector3(0, 0, 5)), cam = World.Obj("Camera", rig, "MainCamera", new Vector3(0, 10, 0));   // the camera sits in a rig
        Camera camera = cam.With<Camera>();
        CameraControl control = cam.With<CameraControl>();
        // The shake starts when the level ends and lasts 0.5 seconds at magnitude 1.
        cam.With<CameraShake>("startOnEndLevel", true, "duration", 0.5f, "magnitude", 1f);
        GameObject abilities = World.Obj("Abilities"), gate = World.Obj("Gate"), map = World.Obj("Map"), flag = World.Obj("Flag"), director = World.Obj("Director");
        // The camera moves toward (10, 20, 0) one second after the end, and the ability canvas is
        // hidden.
        director.With<SetCameraPosition>("cameraPosition", new Vector3(10, 20, 0), "delayWhenOnEnd", 1f, "abiityCanvas", abilities);
        director.With<GateMover>("gate", gate.With<Animator>().gameObject);
        // The map falls one second after the win.
        director.With<StartAnimationOf>("initalWaitTime", 1, "thingToAnimate", map.With<Animator>().gameObject, "animationTrigger", "Fall");
        // The flag waves once on Start and once at game end, two Wave triggers in all.
        flag.With<TriggerAnimation>("triggerString", "Wave", "startOnStart", true, "startOnGameEnd", true);
        World.Go(m.gameObject, rig, abilities, gate, map, flag, director);
        Host.Run(2f);
        // WinLevel at once opens the gate, waves the flag and turns off camera control and
        // abilities.
        m.WinLevel();
        Assert.Equal("GateUp", Host.Triggers(gate.GetComponent<Animator>()).Single());
        Assert.Equal(new[] { "Wave", "Wave" }, Host.Triggers(flag.GetComponent<Animator>()));
        Assert.False(control.enabled || abilities.activeSelf);
        // 0.2 seconds in, the shake has moved the camera; at 0.7 seconds it is back at (0, 10, 0).
        Host.Run(0.2f);
        Assert.NotEqual(new Vector3(0, 10, 0), cam.transform.position);
        Assert.True(Mathf.Abs(cam.transform.position.x) <= 1f && Mathf.Abs(cam.transform.position.y) <= 1f);
        Host.Run(0.5f);
        Near(new Vector3(0, 10, 0), cam.transform.position);
        Assert.Empty(Host.Triggers(map.GetComponent<Animator>()));
        // By 1.1 seconds the map has its Fall trigger.
        Host.Run(0.4f);
        Assert.Equal("Fall", Host.Triggers(map.GetComponent<Animator>()).Single());
        // The win canvas waits for the end animation: absent at 3.9 seconds, present at 4.2, when
        // the camera is past x 9 and zoomed out beyond 13.
        Host.Run(2.8f);
        Assert.Null(Object.FindObjectOfType<WinCanvas>());
        Host.Run(0.3f);
        Assert.NotNull(Object.FindObjectOfType<WinCanvas>());
        Assert.True(cam.transform.position.x > 9f && camera.orthographicSize > 13f);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F6_StoryWalksTheHeroesPlaysTheEffectAndEndsTheGameOnceTheObjectIsGone()
    {
        World.New();
        LevelWinManager m = Manager(1, "hasEndAnimation", true);
        // Two heroes, and a controls object with the highlighter, canvas, character list and both
        // movement components.
        GameObject a = Hero(CharakterID.Fire, 0), b = Hero(CharakterID.Icy, 2), controls = World.Obj("Controls");
        controls.With<HighLighter>();
        controls.With<Canvas>();
        controls.With<AllCharakterDataHolder>("allChars", new[] { a, b }.Select(h => h.GetComponent<Player>().GetCharakterData()));
        PlayerMovementManager move = controls.With<PlayerMovementManager>();
        PlayerMovementDoubleTab tab = controls.With<PlayerMovementDoubleTab>();
        GameObject crystal = World.Obj("Crystal"), fx = World.Obj("Fx"), story = World.Obj("Story");
        // A 3-second burst that does not play on awake.
        ParticleSystem burst = fx.With<ParticleSystem>("playOnAwake", false, "duration", 3f);
        // Hero 0 walks to (0, 0, 10) and hero 1 to (2, 0, 10); fx is the effect, and the crystal
        // is the object to disable.
        story.With<StoryPlayerMover>("playerTargetTransform", new[] { Spot(0, 10), Spot(2, 10) }, "particleGameObject", fx, "objectToDisable", crystal);
        // The game ends once the crystal is inactive.
        story.With<StoryEndGameIfGameObjectDisabled>("objectToCheck", crystal);
        story.With<StorySpawnUIPrefab>("uiToSpawn", World.Obj("Thanks", prefab: true));
        World.Go(m.gameObject, a, b, controls, crystal, fx, story);
        Host.Step();
        // WinLevel starts the story, and both movement components turn off.
        m.WinLevel();
        Assert.False(move.enabled || tab.enabled);
        // By 2.1 seconds Thanks is shown, the crystal is still active and the burst is not
        // playing.
        Host.Run(2.1f);
        Assert.True(Shows("Thanks") && crystal.activeSelf && !burst.IsAlive(true));
        // By 3.6 seconds the burst plays and the crystal is gone, but no win canvas yet.
        Host.Run(1.5f);
        Assert.True(burst.IsAlive(true));
        Assert.False(crystal.activeSelf);
        Assert.Null(Object.FindObjectOfType<WinCanvas>());
        // By 9.6 seconds the second hero is at its spot, with one win canvas and one win sound,
        // and Thanks is gone.
        Host.Run(6f);
        Near(new Vector3(2, 0, 10), b.transform.position);
        Assert.Single(Object.FindObjectsOfType<WinCanvas>());
        Assert.Single(Host.Played(m.GetComponent<AudioSource>()));
        Assert.False(Shows("Thanks"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F6_KingWalksOutSpeaksAndLeavesThroughThePortalAndTheLastHintEndsTheGame()
    {
        World.New();
        LevelWinManager m = Manager(1, "hasEndAnimation", true);
        // King and speech are prefabs; the king's agent moves at speed 5.
        GameObject hero = Hero(CharakterID.Fire, 0), king = World.Obj("King", prefab: true), speech = World.Obj("Speech", prefab: true);
        king.With<NavMeshAgent>("speed", 5f);
        king.With<Animator>();
        World.Obj("Bubble", speech).With<Animator>();
        GameObject portal = World.Obj("Portal"), abilities = World.Obj("Abilities"), throne = World.Obj("Throne", position: new Vector3(0, 0, -10));
        // SpawnKing sends the king to (10, 0, 0), shows the speech and is given the abilities to
        // hide.
        SpawnKing spawner = throne.With<SpawnKing>("characterPrefab", king, "target", Spot(10, 0), "speachPrefab", speech, "abilityCanvasToDisable", abilities);
        // After a 4-second delay a portal opens, and the king is moved toward (10, 0, 20).
        throne.With<SpawnPortalAndMoveEndboss>("initalDelay", 4f, "targetTransform", Spot(10, 20), "portal", portal.With<ParticleSystem>("playOnAwake", false));
        GameObject note = World.Obj("Note", prefab: true), hint = World.Obj("Hint", position: new Vector3(3, 0, 0));
        World.Obj("Line", note).With<Text>();
        // The hint shows "The end" during the end animation, stops the heroes and lasts 8 seconds;
        // as the last animation it ends the game.
        hint.With<StorySpawnUi>("textToShow", "The end", "uiToSpawn", note, "activateOnEndAnimation", true, "isLastAnimation", true,
            "stopPlayers", true, "displayDuration", 8f);
        World.Go(m.gameObject, hero, portal, abilities, throne, hint);
        // Before the win no note is shown.
        Host.Run(1f);
        Assert.False(Shows("Note"));
        m.WinLevel();
        Host.Step();
        // One step after the win: abilities hidden, note text set, and the hero stopped and facing
        // +x, toward the hint at (3, 0, 0).
        Assert.False(abilities.activeSelf);
        Assert.Equal("The end", Object.FindObjectOfType<Text>().text);
        Assert.True(hero.GetComponent<NavMeshAgent>().isStopped);
        Near(Vector3.right, hero.transform.forward);
        // By 3 seconds the speech bubble has KingsSpeach.
        Host.Run(3f);
        Animator bubble = Object.FindObjectsOfType<Animator>().Single(x => x.name == "Bubble");
        Assert.Equal("KingsSpeach", Host.Triggers(bubble).Single());
        // At 4.1 seconds, past the 4-second delay, the king casts and the portal plays.
        Host.Run(1.1f);
        Assert.Equal("Cast", Host.Triggers(spawner.GetKing().GetComponent<Animator>()).Single());
        Assert.True(portal.GetComponent<ParticleSystem>().IsAlive(false));
        // By 7.9 seconds the king is destroyed, but the game has not ended.
        Host.Run(3.8f);
        Assert.True(spawner.GetKing() == null);
        Assert.Null(Object.FindObjectOfType<WinCanvas>());
        // At 9.2 seconds, past the hint's 8 seconds, the note is gone and the win canvas shows.
        Host.Run(1.3f);
        Assert.False(Shows("Note"));
        Assert.NotNull(Object.FindObjectOfType<WinCanvas>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F7_CameraFollowsTheHeroesAverageAndZoomsToFitThem()
    {
        World.New();
        // Heroes at (-6, 0, 0) and (6, 0, 4), with the rig 20 up.
        GameObject a = Hero(CharakterID.Fire, -6), b = Hero(CharakterID.Icy, 6, 4), rig = World.Obj("Rig", position: new Vector3(0, 20, 0));
        rig.transform.rotation = Quaternion.Euler(90, 0, 0);   // looks down: the screen's up is the world's z
        CameraControl control = rig.With<CameraControl>("offsetPosition", new Vector3(0, 5, 0));   // a height offset: the rig keeps its height
        Camera camera = World.Obj("Camera", rig, "MainCamera").With<Camera>();
        World.Go(a, b, rig);
        Host.Step();
        // The rig moves to the heroes' average (0, 0, 2) at its own height 20.
        control.SetStartPositionAndSize();
        Near(new Vector3(0, 20, 2), rig.transform.position);
        Assert.Equal(6f / camera.aspect + 4f, camera.orthographicSize, 3);   // half the width apart plus the edge buffer
        // With b at (30, 0, 4) the average moves to (12, 0, 2).
        b.transform.position = new Vector3(30, 0, 4);
        Host.Run(3f);
        Near(new Vector3(12, 20, 2), rig.transform.position, 0.05f);
        Assert.Equal(12f, camera.orthographicSize, 1);   // capped at the largest size
        // An inactive hero is left out: the rig follows a alone to (-6, 20, 0).
        b.SetActive(false);
        Host.Run(3f);
        Near(new Vector3(-6, 20, 0), rig.transform.position, 0.05f);
        Assert.Equal(6.5f, camera.orthographicSize, 1);   // kept at the smallest size
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F8_TutorialTasksRunToTheLastWhichSavesTheLevelAndLoadsTheMenu()
    {
        string folder = World.New();
        // Scene 0 is registered, so the menu load at the end can happen.
        Host.RegisterScene(0, () => { });
        GameObject hero = Hero(CharakterID.Fire, 0), info = World.Obj("Info"), arrow = World.Obj("Arrow"), marker = World.Obj("Marker", prefab: true);
        info.With<AbilityInfoScreen>();
        marker.With<Canvas>();
        arrow.With<MoveToHighlighter>("speed", 20f, "moveHighlighter", marker, "charToMoveID", CharakterID.Fire);
        // The tutorial's enemy is a prefab with 10 health.
        GameObject fx = World.Obj("Ring", prefab: true), enemy = Enemy(0, true).gameObject;
        Transform goal = Spot(20, 0), arena = Spot(0, 20);
        // Four tasks in order: a text box, a move to (20, 0, 0), a fight in the arena at (0, 0,
        // 20), and the last task, an ability task.
        Tutorial(out TaskHandler handler, out Button next, out AbilityCoolDown skill,
            Stage<TextBoxTask>(),
            Stage<MoveTask>("targetTransform", goal, "particleEffekt", fx, "moveHighlighter", arrow),
            Stage<FightTask>("enemy", enemy, "enemyHealthAtTask", 5, "enemySpawn", arena, "moveHighlighter", arrow),
            Stage<AbilityTask>("enemy", enemy, "enemyHealthAtTask", 5, "enemySpawns", new[] { arena }, "LastTask", true));
        World.Go(hero, info, arrow, next.gameObject, handler.AbilityCanvas.gameObject, handler.gameObject);
        // After 0.6 seconds the info screen and the ability canvas are hidden, and only Box0
        // shows.
        Host.Run(0.6f);
        Assert.False(info.activeSelf || handler.AbilityCanvas.enabled);
        Assert.Equal("Box0", Boxes(handler));
        // The click is taken and starts the move task: ring and marker are shown and the continue
        // button is hidden.
        Assert.True(Host.Click(next));
        Assert.Equal("Box1", Boxes(handler));
        Assert.True(Shows("Ring") && Shows("Marker") && !next.gameObject.activeSelf);
        // Reaching the goal ends the move task: the ring goes, and the fight spawns an enemy set
        // to 5 health.
        hero.transform.position = goal.position;
        Host.Step();
        Assert.False(Shows("Ring"));
        Assert.Equal("Box2", Boxes(handler));
        Assert.Equal(5, Object.FindObjectOfType<EnemyHealth>().currentHealth);
        // Killing it leads within 2.1 seconds to the ability task, which enables the ability
        // canvas and button and makes the highlighter glow.
        Object.FindObjectOfType<EnemyHealth>().TakeDamage(5);
        Host.Run(2.1f);
        Assert.Equal("Box3", Boxes(handler));
        Assert.True(handler.AbilityCanvas.enabled && skill.gameObject.activeSelf && !Shows("Marker"));
        Assert.Equal("Glow", Host.Triggers(skill.GetComponentInChildren<Animator>()).Single());
        // The last kill brings up the loading screen and hides the skill; the menu scene loads 0.5
        // seconds later.
        Object.FindObjectOfType<EnemyHealth>().TakeDamage(5);
        Host.Run(2.1f);
        Assert.True(Shows("Loading") && !skill.gameObject.activeSelf && Host.loadedScene == -1);
        Host.Run(0.5f);
        Assert.Equal(0, Host.loadedScene);
        Assert.Empty(Host.errors);
        // The tutorial's LevelData was saved as won.
        World.New(folder);
        Assert.True(World.Asset<LevelData>().IsLevelWon());
    }

    [Fact]
    public void F9_SawHurtsOncePerEntryTheHintShowsOnceAndTheBridgeCutscenePlays()
    {
        World.New();
        GameObject hero = Hero(CharakterID.Fire, 0), buddy = Hero(CharakterID.Icy, -30);
        // A trigger sphere of radius 3 on the hero, which the saw must not count.
        hero.With<SphereCollider>("isTrigger", true, "radius", 3f);   // its detection range
        GameObject saw = World.Obj("Saw", position: new Vector3(10, 0, 0)), axe = World.Obj("Axe", position: new Vector3(40, 0, 0));
        saw.With<BoxCollider>("isTrigger", true);
        // The saw does 15 per entry.
        saw.With<SawTrapDamage>("damage", 15f);
        // The axe hint appears within 3 of the axe, stays 2 seconds and stops the heroes.
        axe.With<SpawnUIwhenPlayerNear>("spawnRadius", 3f, "displayDuration", 2f, "uiToSpawn", World.Obj("AxeHint", prefab: true), "stopPlayers", true);
        GameObject cam = World.Obj("Camera", tag: "MainCamera"), bridge = World.Obj("Bridge");
        cam.With<Camera>();
        CameraControl control = cam.With<CameraControl>();
        // The bridge shows Look first and Run second.
        bridge.With<BridgeAnimation>("uiToSpawn", World.Obj("Look", prefab: true), "uiToSpawnSecond", World.Obj("Run", prefab: true));
        World.Go(hero, buddy, saw, axe, cam, bridge.With<Animator>().gameObject);
        PlayerStats health = hero.GetComponent<PlayerStats>();
        // Positions 10, 10, 0, 10: enter, stay, leave, enter again.
        foreach (float x in new[] { 10f, 10f, 0f, 10f }) { hero.transform.position = new Vector3(x, 0, 0); Host.Step(); }
        Assert.Equal(70, health.currentHealth);   // two entries, the range trigger never counts
        // Camera control is off and the bridge's Look is not shown yet.
        Assert.False(control.enabled || Shows("Look"));
        // 2 from the axe, the hero brings up the hint and the bridge cutscene's Look.
        hero.transform.position = new Vector3(38, 0, 0);
        Host.Run(1.5f);
        Assert.True(Shows("AxeHint") && Shows("Look"));
        // The other hero is stopped and turned to face +x.
        Assert.True(buddy.GetComponent<NavMeshAgent>().isStopped);
        Near(Vector3.right, buddy.transform.forward);
        // After 3.6 seconds the hint is gone and the bridge has its Destroy trigger.
        Host.Run(2.1f);
        Assert.False(Shows("AxeHint"));
        Assert.Equal("Destroy", Host.Triggers(bridge.GetComponent<Animator>()).Single());
        // At 5.6 seconds camera control is back and Run has replaced Look; by 9.6 seconds Run is
        // gone too.
        Host.Run(2f);
        Assert.True(control.enabled && Shows("Run") && !Shows("Look"));
        Host.Run(4f);
        Assert.False(Shows("Run") || Shows("AxeHint"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void F10_EffectsEndThemselvesRotateFadeAnimateAndShowTheUnlockedModels()
    {
        World.New();
        File.WriteAllText(World.SaveFile("PlayerDataFire"), "100");   // hero level 2
        GameObject burst = World.Obj("Burst"), pooled = World.Obj("Pooled"), spin = World.Obj("Spin"), banner = World.Obj("Banner"), boss = World.Obj("Boss");
        burst.With<ParticleSystem>("duration", 1f);
        pooled.With<ParticleSystem>("duration", 1f);
        // burst destroys itself after its 1-second duration, while pooled is only deactivated.
        burst.With<CFX_AutoDestructShuriken>();
        pooled.With<CFX_AutoDestructShuriken>("OnlyDeactivate", true);
        // 90 degrees a second about y.
        spin.With<CFX_AutoRotate>("rotation", new Vector3(0, 90, 0));
        Image image = banner.With<Image>();
        Text label = World.Obj("Label", banner).With<Text>();
        // After a one-second wait the banner image lerps toward red.
        banner.With<ImageColorLerpTo>("lerpSpeed", 1f, "colorToLerpTo", Color.red, "initialWaitTime", 1f);
        Animator anim = boss.With<Animator>();
        // The boss animation speed stays 0 for one second and then becomes 0.3.
        boss.With<PlayEnemyAnimation>("waitTimeUntilSlowAnimation", 1f, "animatonSpeedMulti", 0.3f, "animationString", "Rise");
        GameObject hero = Hero(CharakterID.Fire, 0), cape = World.Obj("Cape", hero), crown = World.Obj("Crown", hero), plain = World.Obj("Plain", hero);
        cape.SetActive(false);
        crown.SetActive(false);
        // Unlock levels 2 and 3: at level 2 the cape shows and plain hides, while the crown stays
        // hidden and has nothing to hide.
        hero.With<PlayerVisualUpgrade>("levelToUnlock", new[] { 2, 3 }, "modelToUnlock", new[] { cape, crown }, "modelToHide", new[] { plain, null });
        World.Go(burst, pooled, spin, banner, boss, hero);
        Host.Step();
        Assert.Equal("Rise", Host.Triggers(anim).Single());
        Assert.True(cape.activeSelf && !plain.activeSelf && !crown.activeSelf);
        Host.Run(0.9f);
        Assert.Equal(0f, anim.GetFloat("BossCastSpeedMultiplier"));
        Assert.Equal(Color.white, image.color);
        Host.Run(0.7f);
        Assert.Equal(0.3f, anim.GetFloat("BossCastSpeedMultiplier"));
        Assert.Equal(90f * Time.time, spin.transform.eulerAngles.y, 0);   // 90 degrees a second
        Assert.True(image.color.g < 0.9f && label.color.g < image.color.g / 2f && image.color.r == 1f);
        // burst is destroyed; pooled still exists but is inactive.
        Assert.True(!burst && pooled && !pooled.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rule_ExpIsTwentyPerEnemyLevelPlusTenUpToFiveAHurtTeamGetsNoBonusAndNoLootLeavesTheItemEmpty()
    {
        // Level 5, hurt: 20 * 5 + 10 = 110 exp and 10 gold, no Bonus. Level 6, unhurt: 20 * 6 =
        // 120 with no +10 above level 5, 12 gold, Bonus shown, and an empty item name from the
        // empty loot table.
        foreach (var (level, hurt, canvas) in new[] { (5, true, "10 110 Icon Helmet"), (6, false, "12 120 Icon  Bonus") })
        {
            World.New();
            LevelWinManager m = Manager(level);
            if (!hurt) m.GetLevelData().lootTable = new Equipment[0];
            GameObject hero = Hero(CharakterID.Fire, 0);
            World.Go(m.gameObject, hero);
            Host.Step();
            // One point of damage is enough to lose the bonus.
            if (hurt) hero.GetComponent<PlayerStats>().TakeDamage(1);
            m.WinLevel();
            Host.Run(1.1f);
            Assert.Equal(canvas, Shown());
            Assert.Equal(hurt ? 10 : 12, Inventory.instance.GetGOLD());
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rule_OneTimeEndAnimationPlaysOnlyOnTheFirstWin()
    {
        string folder = null;
        foreach (bool firstWin in new[] { true, false })
        {
            // The second pass reopens the first folder, where the level is saved as won.
            folder = World.New(folder);
            LevelWinManager m = Manager(1, "hasEndAnimation", true, "onlyOneTime", true);
            World.Go(m.gameObject);
            int played = 0;
            // levelWon counts the starts of the end animation.
            m.levelWon += () => played++;
            Host.Step();
            m.WinLevel();
            Host.Run(1.1f);
            // First win: the animation plays and the canvas waits. Second win: no animation, and
            // the canvas shows.
            Assert.Equal(firstWin ? 1 : 0, played);
            Assert.Equal(!firstWin, Object.FindObjectOfType<WinCanvas>() != null);
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rule_WinSlowsTimeToHalfAndLeavingTheLevelRestoresIt()
    {
        World.New();
        Host.RegisterScene(0, () => { });
        LevelWinManager m = Manager(1);
        World.Go(m.gameObject);
        Host.Step();
        m.WinLevel();
        Host.Step();
        // A win halves Time.timeScale.
        Assert.Equal(0.5f, Time.timeScale);
        // Loading scene 0 sets it back to 1.
        SceneManager.LoadScene(0);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Rule_TasksRunOneAtATimeInChildOrder()
    {
        World.New();
        Host.RegisterScene(0, () => { });
        // The hero starts at (20, 0, 0), which is the move target itself.
        GameObject hero = Hero(CharakterID.Fire, 20), enemy = Enemy(0, true).gameObject;
        Tutorial(out TaskHandler handler, out Button next, out AbilityCoolDown skill, Stage<TextBoxTask>(),
            Stage<MoveTask>("targetTransform", Spot(20, 0), "particleEffekt", World.Obj("Ring", prefab: true)), Stage<TextBoxTask>(),
            Stage<AbilityTask>("enemy", enemy, "enemyHealthAtTask", 5, "enemySpawns", new[] { Spot(0, 20) }, "LastTask", true));
        skill.transform.GetChild(0).gameObject.SetActive(false);   // an ability button without a highlighter
        World.Go(hero, next.gameObject, handler.AbilityCanvas.gameObject, handler.gameObject);
        Host.Run(1f);
        Assert.Equal("Box0", Boxes(handler));   // the hero already stands on the move target
        Host.Click(next);
        Assert.Equal("Box1", Boxes(handler));
        // The move task ends on its first check, since the hero is already there; then the second
        // text box shows with the continue button.
        Host.Step();
        Assert.Equal("Box2", Boxes(handler));
        Assert.True(next.gameObject.activeSelf);
        Host.Click(next);
        Assert.Equal("Box3", Boxes(handler));
        // Killing the enemy in the last task ends the chain: no box, the skill hidden, and the
        // menu loaded 0.6 seconds later.
        Object.FindObjectOfType<EnemyHealth>().TakeDamage(5);
        Host.Run(2.1f);
        Assert.True(Boxes(handler) == "" && !skill.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.Equal(0, Host.loadedScene);
        Assert.Empty(Host.errors);
    }

    // A hero as a level holds it: stats, equipment with every slot filled, agent, body and collider.
    private static GameObject Hero(CharakterID id, float x, float z = 0f)
    {
        // Named after its id, tagged Player, at (x, 0, z).
        GameObject h = World.Obj(id.ToString(), tag: "Player", position: new Vector3(x, 0, z));
        h.With<Player>("characterData", World.Asset<CharakterData>("charID", id, "characterAbilities", new PlayerAbility[0]));
        // One Equipment per EquipmentSlot value, kept out of the inventory, so every slot is
        // filled.
        h.With<EquipmentManager>("defaultWear", Enum.GetValues<EquipmentSlot>().Select(s => World.Asset<Equipment>("equipSlot", s, "showInInventory", false)));
        PlayerStats stats = h.With<PlayerStats>("healthImage", World.Obj("Bar", h).With<Image>());
        // Host.Set fills each stat field by name: maxHealth 100, the rest 0.
        foreach (string s in new[] { "maxHealth", "power", "armor", "movementSpeedModifier", "attackSpeedModifier", "lifeLeech" })
            Host.Set(stats, s, new Stat { baseValue = s == "maxHealth" ? 100 : 0 });
        h.With<Animator>();
        h.With<NavMeshAgent>();
        h.With<SetMovementSpeed>();
        h.With<Rigidbody>();
        h.With<CapsuleCollider>();
        return h;
    }

    private static EnemyHealth Enemy(float x, bool prefab = false)
    {
        // Tagged Enemy, with a Bar child holding a canvas and an image.
        GameObject e = World.Obj("Enemy", tag: "Enemy", position: new Vector3(x, 0, 0), prefab: prefab), bar = World.Obj("Bar", e);
        e.With<Animator>();
        e.With<Rigidbody>();
        e.With<CapsuleCollider>();
        bar.With<Canvas>();
        bar.With<Image>();
        // 10 health, so TakeDamage(10) or two TakeDamage(5) kill it.
        return e.With<EnemyHealth>("currentHealth", 10);
    }

    // The level's manager object: the inventory and LevelWinManager with its level data (one helmet as loot, 10 gold) and win canvas.
    private static LevelWinManager Manager(int enemyLevel, params object[] fields)
    {
        // WinCanvas is built as a prefab and passed to the manager as winCanvasPrefab.
        GameObject g = World.Obj("Game"), canvas = World.Obj("WinCanvas", prefab: true);
        g.With<Inventory>();
        // T adds a Text child to the canvas; Off adds a child that starts inactive.
        Text T(string n) => World.Obj(n, canvas).With<Text>();
        GameObject Off(string n) { GameObject o = World.Obj(n, canvas); o.SetActive(false); return o; }
        canvas.With<WinCanvas>("goldText", T("Gold"), "expText", T("Exp"), "equipmentImage", World.Obj("Icon", canvas).With<Image>(),
            "equipmentName", T("Item"), "inventoryFull", Off("Full"), "noDamageTakeBonus", Off("Bonus"));
        // goldAward 10 and one Helmet as loot.
        LevelData data = World.Asset<LevelData>("enemyLevel", enemyLevel, "goldAward", 10, "lootTable", new[] { World.Asset<Equipment>("name", "Helmet") });
        // The caller's extra name-value pairs follow the fixed ones.
        return g.With<LevelWinManager>(new object[] { "levelData", data, "winCanvasPrefab", canvas }.Concat(fields).ToArray());
    }

    // The shown win canvas read as its visible children: texts by their text, others by name.
    private static string Shown()
    {
        // GetComponentsInChildren includes the root and skips inactive children, so Skip(1) drops
        // the canvas itself and a hidden Full or Bonus does not appear.
        Transform[] parts = Object.FindObjectOfType<WinCanvas>().GetComponentsInChildren<Transform>();
        // Texts give their text, and other parts, such as Icon, give their name.
        return string.Join(" ", parts.Skip(1).Select(t => t.GetComponent<Text>()?.text ?? t.name));
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, and the prefix match also counts objects whose
    /// names extend the given one.
    /// </summary>
    private static bool Shows(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith(name)); }

    private static Transform Spot(float x, float z)
    {
        GameObject spot = World.Obj("Spot", position: new Vector3(x, 0, z));
        spot.SetActive(true);
        return spot.transform;
    }

    /// <summary>
    /// Fails with the actual position as the message when it is as far as within or farther.
    /// </summary>
    private static void Near(Vector3 want, Vector3 got, float within = 0.01f) { Assert.True((want - got).magnitude < within, got.ToString()); }

    /// <summary>
    /// A task stage: its component type and its field name-value pairs.
    /// </summary>
    private static object[] Stage<T>(params object[] fields) where T : Task { return new object[] { typeof(T), fields }; }

    // The tutorial: TaskHandler over child tasks, each with its text box, the continue button wired to
    // GoToNextTask as in the scene, and an ability canvas with one ability button and its highlighter.
    private static void Tutorial(out TaskHandler handler, out Button next, out AbilityCoolDown skill, params object[][] tasks)
    {
        // The skill button sits on the Abilities canvas, with the Glow highlighter as its child.
        GameObject root = World.Obj("Tutorial"), canvas = World.Obj("Abilities"), button = World.Obj("Skill", canvas), glow = World.Obj("Glow", button);
        next = World.Obj("Continue").With<Button>();
        skill = button.With<AbilityCoolDown>("darkMask", button.With<Image>(), "coolDownTextDisplay", button.With<Text>(), "abilityButton", button.With<Button>());
        glow.With<AbilityHighlighterIntroLevel>("anim", glow.With<Animator>(), "animStartString", "Glow");
        for (int i = 0; i < tasks.Length; i++)
        {
            GameObject step = World.Obj("Task" + i, root), box = World.Obj("Box" + i, step);
            box.SetActive(false);
            // Each task is a child of root in the given order, with its text box on an inactive
            // child named Box and its index.
            Task task = (Task)step.AddComponent((Type)tasks[i][0]);
            object[] fields = (object[])tasks[i][1];
            // Fields come in pairs: name at the even index, value at the odd one.
            for (int f = 0; f < fields.Length; f += 2) Host.Set(task, (string)fields[f], fields[f + 1]);
            task.textBox = box.AddComponent<TextBox>();
            // An AbilityTask also gets the skill as its cooldown button.
            if (task is AbilityTask) Host.Set(task, "coolDownButton", skill);
        }
        // SceneLoadManager sits on the root beside TaskHandler.
        root.With<SceneLoadManager>();
        handler = root.With<TaskHandler>("continueButton", next, "AbilityCanvas", canvas.With<Canvas>(), "levelData", World.Asset<LevelData>(),
            "loadingScreen", World.Obj("Loading", prefab: true));
        // The continue button calls GoToNextTask.
        next.onClick.AddListener(handler.GoToNextTask);
    }

    private static string Boxes(TaskHandler handler)
    {
        // Only active text boxes are listed, since inactive children are skipped.
        return string.Join(" ", handler.GetComponentsInChildren<TextBox>().Select(b => b.name));
    }
}
