/*
 * Runs the win sequence for a level. WinLevel is called directly or through the onLevelWon event
 * of CheckIfEnemysDead. It gives experience to every Player-tagged hero, adds a random loot item
 * and gold to the inventory and marks the LevelData as won. It then either raises levelWon for a
 * story animation or plays a random win sound, halves the time scale and spawns the win canvas.
 * Gold is two higher when no hero took damage, which is tracked through PlayerStats.OnDamaged.
 */
using System.Collections;
using UnityEngine;


public class LevelWinManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; whichever instance runs Awake last overwrites it.
    /// </summary>
    public static LevelWinManager instance;

    [Header("Awards")]
    [SerializeField]
    private LevelData levelData;

    [SerializeField]
    private GameObject winCanvasPrefab;
    [Header("Story Animation")]
    [SerializeField]
    private bool debugMode;
    [SerializeField]
    private bool hasEndAnimation;
    [SerializeField]
    private bool useFixedDuration;
    [SerializeField]
    private float animationDuration;
    [Header("only One time Animation (eg.: End)")]
    [SerializeField]
    private bool onlyOneTime;

    /// <summary>
    /// AudioClips loaded from the Resources folder WinSounds; one is picked at random for each win.
    /// </summary>
    private Object[] winObject;
    private GameObject[] heroes;
    private Equipment equipment;
    private CheckIfEnemysDead checkIfLevelWonManager;
    /// <summary>
    /// Experience given per enemy level; used in CalculateExp.
    /// </summary>
    private const int expPerLevel = 20;
    private AudioSource audioSource;
    private bool playerWasDamaged;
    [Header("Win Sound")]
    [SerializeField]
    private float winVolume = 0.5f;



    public event LevelWon levelWon;

    //used to notify classes that are listeing to this event that the player won
    public delegate void LevelWon();
    private void Awake()
    {
        // Assigned in Awake, which runs before any Start, so other components can read it from
        // their Start.
        instance = this;
    }

    void Start()
    {

        SetupWinSound();
        checkIfLevelWonManager = GetComponent<CheckIfEnemysDead>();

        if (checkIfLevelWonManager != null)
        {
            // This is the win path through the enemy count, and the event arrives two seconds
            // after the last kill.
            checkIfLevelWonManager.onLevelWon += WinLevel;
        }

        // Heroes are gathered only once, here. Both experience awards and damage tracking use this
        // list.
        heroes = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < heroes.Length; i++)
        {
            heroes[i].GetComponent<PlayerStats>().OnDamaged += SetPlayerDamaged;
        }

    }

    private void SetPlayerDamaged()
    {
        playerWasDamaged = true;
    }


    private void SetupWinSound()
    {
        winObject = Resources.LoadAll("WinSounds",
        typeof(AudioClip));
        Object[] mixerClip = Resources.LoadAll("MasterMixer",
        typeof(UnityEngine.Audio.AudioMixer));
        // Takes the first asset loaded from Resources/MasterMixer and routes the new source to
        // that mixer's first group matching "Soundeffects".
        UnityEngine.Audio.AudioMixer masterMixer = (UnityEngine.Audio.AudioMixer)mixerClip[0];
        string mixerGroup = "Soundeffects";
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.volume = winVolume;
        audioSource.pitch = 1f;
        audioSource.outputAudioMixerGroup = masterMixer.FindMatchingGroups(mixerGroup)[0];
    }

    public void WinLevel()
    {
        StartCoroutine(AddAwards());
    }

    public void EndGameByAnimation()
    {
        StartCoroutine(SpawnWinCanvas());
    }


    public LevelData GetLevelData()
    {
        return levelData;
    }


    //for Debuging Purposes

    private IEnumerator StartDebug()
    {
        // Follows the same flow as AddAwards, but only loot and gold are granted, and only after a
        // one-second wait.
        yield return new WaitForSeconds(1);
        AddItemAndGold();
        if (hasEndAnimation == true)
        {
            if (levelWon != null)
            {
                levelWon();
            }
            if (useFixedDuration)
            {
                yield return new WaitForSeconds(animationDuration);
                StartCoroutine(SpawnWinCanvas());
            }
        }
        if (hasEndAnimation == false)
        {
            StartCoroutine(SpawnWinCanvas());
        }

    }

    private IEnumerator AddAwards()
    {
        IncreasePlayerExp();
        AddItemAndGold();
        // Must run before SetLevelWonTrue, because it reads the won flag left by earlier plays. A
        // repeat win of an onlyOneTime level therefore skips the animation.
        CheckIfIsOneTimeOnly();
        SetLevelWonTrue();

        // With an end animation but no fixed duration, nothing here spawns the canvas. It then
        // appears only when EndGameByAnimation is called.
        if (hasEndAnimation == true)
        {
            if (levelWon != null)
            {
                levelWon();
            }
            if (useFixedDuration)
            {
                yield return new WaitForSeconds(animationDuration);
                StartCoroutine(SpawnWinCanvas());
            }
        }
        if (hasEndAnimation == false)
        {
            StartCoroutine(SpawnWinCanvas());
        }
    }

    private void CheckIfIsOneTimeOnly()
    {
        if ((onlyOneTime == true) && (levelData.IsLevelWon() == true))
        {
            // This changes the serialized field for the rest of this object's life, not just for
            // this one win.
            hasEndAnimation = false;
        }
    }


    private IEnumerator SpawnWinCanvas()
    {
        if (winObject != null && winObject.Length > 0)
        {
            int currentObject = UnityEngine.Random.Range(0, winObject.Length);
            audioSource.PlayOneShot((AudioClip)winObject[currentObject]);
        }
        else
        {
            Debug.Log("WinSound at the LevelwinManager is missing");
        }
        // Slows the game to half speed. WaitForSeconds uses scaled time, so this 0.5 s wait lasts
        // about one real second. OnDisable sets the time scale back to 1.
        Time.timeScale = .5f;
        yield return new WaitForSeconds(.5f);
        ShowWinCanvas();
    }

    private void AddItemAndGold()
    {
        // An empty loot table gives null, which only logs a message. Otherwise one entry is picked
        // uniformly at random.
        equipment = levelData.lootTable.Length > 0 ? levelData.lootTable[UnityEngine.Random.Range(0, levelData.lootTable.Length)] : null;
        if (equipment != null)
        {
            Inventory.instance.Add(equipment);
        }
        else
        {
            Debug.Log("no Item found, either no Item is in LevelData or the AllItemData holder dosent have the itme");
        }
        if (playerWasDamaged)
        {
            Inventory.instance.AddGOLD(levelData.goldAward);
        }
        else
        {
            // A bonus of 2 gold is given when no hero was damaged, so goldAward 10 gives 12.
            // ShowWinCanvas repeats this rule so the shown value matches.
            Inventory.instance.AddGOLD(levelData.goldAward + 2);
        }
    }


    private void IncreasePlayerExp()
    {
        Player[] player = new Player[heroes.Length];

        for (int i = 0; i < heroes.Length; i++)
        {
            player[i] = heroes[i].GetComponent<Player>();
            player[i].AddPlayerExp(CalculateExp());
        }

    }

    private int CalculateExp()
    {
        int enemeyLevel = levelData.GetEnemyLevel();
        // For example, enemy level 3 gives 3*20+10 = 70, and level 6 gives 120 with no bonus.
        int basicExp = enemeyLevel * expPerLevel;
        //extra exp for low levels
        if (enemeyLevel <= 5)
        {
            basicExp += 10;
        }
        return basicExp;
    }

    private void SetLevelWonTrue()
    {
        levelData.UnlockLevel();
    }

    private void ShowWinCanvas()
    {
        GameObject winCanvasObject = Instantiate(winCanvasPrefab);
        WinCanvas winCanvas = winCanvasObject.GetComponent<WinCanvas>();
        // Recomputed here with the same result each hero was given.
        winCanvas.expAward = CalculateExp();
        if (playerWasDamaged)
        {
            winCanvas.goldAward = levelData.goldAward;
        }
        else
        {
            winCanvas.goldAward = levelData.goldAward + 2;
        }
        // Null when the loot table was empty.
        winCanvas.equipment = equipment;
        winCanvas.isInventoryFull = Inventory.instance.IsInventoryFull();
        winCanvas.playerGotDamaged = playerWasDamaged;
        winCanvas.SetWinCanvas();

    }

    private void OnDisable()
    {
        // Restores the time scale that SpawnWinCanvas lowered, so it does not carry over once this
        // component is disabled.
        Time.timeScale = 1f;
    }

}
