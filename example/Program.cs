// Plays Unity's part for one arena level: builds the prefabs, assets and scene as a Unity project holds them,
// runs frames, gives a player's touches and prints what the game's scripts report.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using static System.Console;

public static class Program
{
    /// <summary>
    /// Builds everything inactive, activates the scene in one fixed order, runs one second of
    /// frames, gives each hero an attack order, then steps until a WinCanvas exists or 3000 frames
    /// pass, and quits so the scripts save.
    /// </summary>
    public static void Main(string[] args)
    {
        // The optional first command-line argument goes to Host.Reset; this runs before the next
        // line reads Application.persistentDataPath.
        Host.Reset(args.Length > 0 ? args[0] : null);
        WriteLine($"persistentDataPath: {Application.persistentDataPath} (the save files go into it)");

        // Assets: one item per equipment slot as default wear, the loot, the level, one enemy class.
        Equipment[] wear = Enum.GetValues<EquipmentSlot>().Select((s, i) => Asset<Equipment>("equipSlot", s, "name", "Plain " + s,
            "itemID", 100 + i, "showInInventory", false)).ToArray();
        Equipment helmet = Asset<Equipment>("equipSlot", EquipmentSlot.Head, "name", "Iron Helmet", "itemID", 7, "armorModifier", 2);
        // The loot table holds only the helmet, so the loot the win canvas names can only be that
        // helmet.
        LevelData level = Asset<LevelData>("levelToLoad", 2, "enemyLevel", 1, "lootTable", new[] { helmet }, "goldAward", 10);
        AnimatorOverrideController swing = new AnimatorOverrideController();
        // When an animator using this controller sets the "Attack" trigger, Animator.StepAll sends
        // AttackEvent to that object's scripts on a later frame, because an event is due only once
        // its frame is below Time.frameCount.
        swing.AddEvent("Attack", "AttackEvent");
        MeeleClass meele = Asset<MeeleClass>("basePower", 8f, "powerPerLevel", 2f, "attackRange", 2f, "timeBetweenAttacks", 1.5f,
            "moveSpeed", 2f, "startingHealth", 250, "healtPerLevel", 10f, "animatorOverride", new[] { swing },
            "abilitys", new EnemyAbility[0], "hittingPlayerClips", new[] { new AudioClip() });

        // Prefabs: two heroes, the move/attack marker, the enemy, the win canvas.
        CharakterData icy = Hero(CharakterID.Icy, "Icy", wear), fire = Hero(CharakterID.Fire, "Fire", wear);
        GameObject enemy = Obj("Skeleton", tag: "Enemy", prefab: true);
        // playOnAwake is false so activating a spawned enemy records no play on its AudioSource.
        Body(enemy).gameObject.With<AudioSource>("playOnAwake", false).gameObject.With<EnemyCharacter>("enemyClass", meele);
        Obj("HealthBar", enemy).With<Canvas>().gameObject.With<Image>();
        GameObject win = Obj("WinCanvas", prefab: true);
        GameObject full = Obj("InventoryFull", win), bonus = Obj("NoDamageBonus", win);
        // Both notices start inactive inside the prefab, so a WinCanvas instance shows them only
        // through its own code.
        full.SetActive(false); bonus.SetActive(false);
        win.With<WinCanvas>("goldText", Obj("Gold", win).With<Text>(), "expText", Obj("Exp", win).With<Text>(),
            "equipmentImage", Obj("Item", win).With<Image>(), "equipmentName", Obj("ItemName", win).With<Text>(),
            "inventoryFull", full, "noDamageTakeBonus", bonus);

        // The level scene, filled while inactive, then activated in order as a loaded scene is.
        string[] lists = { "allHeads", "allShoulders", "allChests", "allFeet", "allWeapons", "allShields" };   // in EquipmentSlot order
        // Each list at index i gets the items whose (int)equipSlot equals i, taken from the
        // default wear plus the helmet. Given the order noted above, "allHeads" holds Plain Head
        // and Iron Helmet. Inventory.Load turns saved item IDs back into items through this
        // catalogue, so every item that can be saved must be in it.
        AllItems catalogue = Asset<AllItems>(lists.SelectMany((l, i) => new object[] { l, wear.Append(helmet).Where(e => (int)e.equipSlot == i).ToArray<Item>() }).ToArray());
        GameObject cam = Obj("Main Camera", tag: "MainCamera", position: V(0, 20, -2)), canvas = Obj("AbilityCanvas");
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);   // orthographic, looking straight down
        // Touch uses orthographicSize as half the view height: 6.5 gives 13 world units from the
        // bottom of the screen to the top.
        cam.With<Camera>("orthographicSize", 6.5f).gameObject.With<CameraControl>("offsetPosition", V(0, 0, -4));
        GameObject winManager = Obj("LevelWinManager").With<LevelWinManager>("levelData", level, "winCanvasPrefab", win).gameObject;
        // The count of 1 matches the single enemy spawn point below.
        winManager.With<CheckIfEnemysDead>("initalEnemyCount", 1);
        // Awake runs as each root is activated, so the order here is the order of Awake calls.
        // AllItemsData comes before Inventory, whose Load resolves item IDs through it.
        // AllCharakterDataHolder comes before CharSetup, which reads the chosen heroes in its own
        // Awake.
        foreach (GameObject go in new[] {
            Obj("AllItemsData").With<AllItemsData>("allItems", catalogue).gameObject,
            Obj("Inventory").With<Inventory>().gameObject,
            Obj("AllCharakterDataHolder").With<AllCharakterDataHolder>("allChars", new[] { icy, fire }).gameObject, cam,
            Obj("Ground", tag: "Ground").With<BoxCollider>("center", V(0, -0.5f, 0), "size", V(60, 1, 60)).gameObject,
            Obj("HighLighter").With<HighLighter>().gameObject.With<Canvas>().gameObject,
            Obj("AbilityInfoScreen").With<AbilityInfoScreen>().gameObject, canvas, winManager,
            Obj("CharSetup").With<CharSetup>("abilityCanvas", canvas.With<Canvas>("enabled", false), "abilityPanels", new[] { Panel(canvas), Panel(canvas) },
                "playerSpawnPoints", new[] { Obj("Spawn 1", position: V(-3, 0, -6)).transform, Obj("Spawn 2", position: V(3, 0, -6)).transform }).gameObject,
            Obj("PlayerMovementManager").With<PlayerMovementManager>().gameObject,
            Obj("EnemySpawn").With<EnemySpawn>("enemy", enemy, "spawnPoints", new[] { Obj("Enemy Spawn", position: V(0, 0, 3)).transform }).gameObject })
            go.SetActive(true);

        // Frames: Start runs, the enemy spawns, the camera settles; then each hero is ordered to attack the enemy.
        Host.Run(1f);
        // These static fields are the ones Step reads, so they must be set before the first Step
        // call.
        team = Object.FindObjectsOfType<PlayerStats>();
        foe = Object.FindObjectOfType<EnemyHealth>();
        foreach (PlayerStats p in team) WriteLine($"{Name(p)} level {p.playerLevel}, health {p.currentHealth}, power {p.power.GetValue()}");
        WriteLine($"{foe.name} spawned (level {level.GetEnemyLevel()}), health {foe.currentHealth}");
        winManager.GetComponent<CheckIfEnemysDead>().onLevelWon += () => Log($"level won (saved as won: {level.IsLevelWon()})");
        // These are the baselines Step compares against, so only later changes get logged.
        enemyHealth = foe.currentHealth;
        health = team.Select(p => p.currentHealth).ToArray();
        // Each hero gets three frames: a touch on the hero, a move over the enemy, and a release
        // on the enemy. Heroes are handled one after the other.
        foreach (PlayerStats p in team)
        {
            Log($"touch {Name(p)}, drag and release on {foe.name}");
            Touch(p.transform.position, TouchPhase.Began);
            Touch(foe.transform.position, TouchPhase.Moved);
            Touch(foe.transform.position, TouchPhase.Ended);
        }

        // The fight runs through the scripts until the win canvas shows.
        WinCanvas shown = null;
        // The WinCanvas lookup runs after every frame, so the loop stops on the frame the canvas
        // first exists.
        for (int frame = 0; frame < 3000 && shown == null; frame++, shown = Object.FindObjectOfType<WinCanvas>()) Step();
        // Collected script errors are printed before the outcome, whether or not the level was
        // won.
        foreach (Exception e in Host.errors) WriteLine("script error: " + e.Message);
        if (shown == null) { WriteLine("The level was not won."); return; }
        WriteLine($"win canvas: exp {shown.expAward} per hero, gold {shown.goldAward}, loot {shown.equipment.name}, hero hurt: {shown.playerGotDamaged}");
        WriteLine($"inventory: gold {Inventory.instance.GetGOLD()}, items [{string.Join(", ", Inventory.instance.items.Select(i => i.name))}]");

        // The player closes the game: the scripts save in OnDisable.
        Host.Quit();
        WriteLine("save files:");
        // Sorted names keep the listing in the same order on every run; only files whose path
        // contains "PlayerData" are printed as text.
        foreach (string f in Directory.GetFiles(Application.persistentDataPath).Order())
            WriteLine($"  {Path.GetFileName(f)}: {new FileInfo(f).Length} bytes" + (f.Contains("PlayerData") ? ", exp " + File.ReadAllText(f) : ""));
    }

    // A hero prefab and its CharakterData with one ability.
    static CharakterData Hero(CharakterID id, string name, Equipment[] wear)
    {
        GameObject hero = Obj(name + " Hero", tag: "Player", prefab: true);
        // AllCharakterDataHolder saves the chosen heroes by charID. With no saved choice it takes
        // the first two entries of allChars, which are these two heroes.
        CharakterData data = Asset<CharakterData>("charID", id, "heroName", name, "CharakterPrefab", hero, "MovaAndAttackHighlighter", Obj(name + " Marker", prefab: true),
            "characterAbilities", new PlayerAbility[] { Asset<PlayerAbilityFireBall>("aName", name + " Ball") });
        Body(hero).runtimeAnimatorController = new RuntimeAnimatorController();
        // Setting the hero's "AutoAttack" trigger sends AttackEvent to the hero's scripts on a
        // later frame.
        hero.GetComponent<Animator>().runtimeAnimatorController.AddEvent("AutoAttack", "AttackEvent");
        hero.With<AudioSource>(); hero.With<SetMovementSpeed>();
        hero.With<Player>("characterData", data).gameObject.With<EquipmentManager>("defaultWear", wear);
        // Stats built with new Stat() keep Stat's default base value. Only health, power and life
        // leech get one here.
        hero.With<PlayerStats>("maxHealth", new Stat { baseValue = 100 }, "power", new Stat { baseValue = 30 }, "armor", new Stat(),
            "movementSpeedModifier", new Stat(), "attackSpeedModifier", new Stat(), "lifeLeech", new Stat { baseValue = 10 },
            "healthImage", Obj("HealthBar", hero).With<Image>(), "healthPerLevel", 10, "powerPerLevel", 2);
        hero.With<OnPlayerTouch>("touchSound", new AudioClip());
        Obj("MoveLine", hero).With<LineRenderer>("enabled", false);
        // The weapon sits at local (0, 1, 0.6), one unit up and slightly forward of the hero's
        // WeaponMarker child.
        GameObject weapon = Obj("Weapon", Obj("WeaponMarker", hero).With<WeaponMarker>().gameObject, position: V(0, 1, 0.6f));
        ParticleSystem particle = weapon.With<ParticleSystem>("duration", 0.5f);
        Host.Set(particle, "playOnAwake", false);
        weapon.With<AudioSource>("playOnAwake", false, "clip", new AudioClip()).gameObject.With<WeaponParticleDamage>();
        // ShootWithParticles gets the same ParticleSystem that carries WeaponParticleDamage, so
        // the damage script sits on the particle it fires.
        hero.With<ShootWithParticles>("weaponParticle", particle);
        return data;
    }

    // Heroes' and enemies' shared parts.
    static Animator Body(GameObject go)
    {
        // With the default height 2 and radius 0.5, a centre of (0, 1, 0) gives a core segment
        // from y 0.5 to 1.5. Grown by the radius, the capsule spans y 0 to 2 above the object's
        // origin.
        go.With<CapsuleCollider>("center", V(0, 1, 0)).gameObject.With<Rigidbody>("isKinematic", true).gameObject.With<NavMeshAgent>();
        // With reuses an existing Animator, so calling it again on this object returns the same
        // component.
        return go.With<Animator>();
    }

    // An ability panel holding one AbilityCoolDown button.
    static GameObject Panel(GameObject canvas)
    {
        GameObject panel = Obj("Panel", canvas), button = Obj("Ability", panel);
        button.With<Image>(); button.With<AudioSource>("playOnAwake", false);
        button.With<AbilityCoolDown>("darkMask", Obj("Mask", button).With<Image>(), "coolDownTextDisplay", Obj("Seconds", button).With<Text>(),
            "abilityButton", button.With<Button>());
        return panel;
    }

    /// <summary>
    /// These fields are shared by Main, Step and Touch. dead latches so the death line is printed
    /// once.
    /// </summary>
    static PlayerStats[] team; static EnemyHealth foe; static int enemyHealth; static int[] health; static bool dead;

    // One frame, then what it changed: hits and health, the enemy's death.
    static void Step()
    {
        Host.Step();
        // The assignment inside the message moves the baseline to the new value. A destroyed enemy
        // tests false, so it is skipped.
        if (foe && foe.currentHealth != enemyHealth) Log($"{foe.name} health {enemyHealth} -> {enemyHealth = foe.currentHealth}");
        for (int i = 0; i < team.Length; i++)
            if (team[i].currentHealth != health[i]) Log($"{Name(team[i])} health {health[i]} -> {health[i] = team[i].currentHealth}");
        if (!dead && (!foe || foe.IsEnemyDead())) { dead = true; Log($"{foe.name} died"); }
    }

    // One frame touching the screen point over a world point (the stand-in's ScreenPointToRay inverted).
    static void Touch(Vector3 world, TouchPhase phase)
    {
        Camera c = Camera.main;
        Vector3 d = world - c.transform.position;
        // The camera looks straight down, so right is +x and up is +z. Starting from (0, 20, -2),
        // the world point (0, 0, -2) maps to x = y = 0.5, the screen centre. The point (0, 0, 4.5)
        // gives y = 6.5 / 13 + 0.5 = 1, the top edge.
        float x = Vector3.Dot(d, c.transform.right) / (2f * c.orthographicSize * c.aspect) + 0.5f, y = Vector3.Dot(d, c.transform.up) / (2f * c.orthographicSize) + 0.5f;
        Host.Touch(new Touch { position = new Vector2(x * Host.screenWidth, y * Host.screenHeight), phase = phase });
        // Each touch phase gets its own frame, so Began, Moved and Ended reach the scripts on
        // separate frames.
        Step();
    }

    static void Log(string s) => WriteLine($"t={Time.time:0.00} {s}");
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    static string Name(PlayerStats p) => p.GetComponent<Player>().GetCharakterData().heroName + " hero";

    // A scene root (inactive until filled), a child, or a prefab (kept out of the scene).
    static GameObject Obj(string name, GameObject parent = null, string tag = null, Vector3 position = default, bool prefab = false)
    {
        GameObject go = prefab ? Host.Prefab(name) : new GameObject(name);
        // Passing false to SetParent keeps the given position local to the parent. A non-prefab
        // root starts inactive, so its Awake waits until Main activates it.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else if (!prefab) go.SetActive(false);
        if (tag != null) go.tag = tag;
        go.transform.localPosition = position;
        return go;
    }

    static T With<T>(this GameObject go, params object[] fields) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        // fields alternates name and value, so each pair sets one field by name.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static T Asset<T>(params object[] fields) where T : ScriptableObject { return Host.Asset<T>(fields); }
}
