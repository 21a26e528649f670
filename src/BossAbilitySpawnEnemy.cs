/*
 * Boss ability that summons copies of an enemy prefab at the BossAbilitySpawnPosition markers in
 * the scene and gives each one a level and a random player as target. It runs in one of two modes:
 * on a randomized cooldown driven from Update, or, when spawnOnHealthDrop is set, once at each of
 * the 75, 50 and 25 percent health thresholds through the OnDamaged event. Players and markers are
 * gathered once in Start. Health, AI and animator are looked up one second later in OnStart, and
 * Update stays idle until then. With searchInParent, health and AI come from a parent, and the
 * timed cast leaves the casting state alone.
 */
using System.Collections;
using UnityEngine;

public class BossAbilitySpawnEnemy : MonoBehaviour
{
    [Header("General")]
    [SerializeField] GameObject enemyToSpawn = null;
    [SerializeField] int enemyLevel = 0;
    [SerializeField] float timeBetweenCasts = 0;
    [SerializeField] float animationSpeed = 0;
    [SerializeField] float castTime = 0;

    [Header("Spawn on 75/50/25 % Health")]
    [SerializeField] bool spawnOnHealthDrop = false;

    [Header("Random Amount")]
    [SerializeField] bool randomAmount = false;

    [Header("Endboss")]
    [SerializeField] bool searchInParent = false;

    // Components
    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;
    GameObject[] players;

    float nextReadyTime = 0;
    bool abilityReady;
    bool abilitySetup = false;
    bool spawnedOn75 = false;
    bool spawnedOn50 = false;
    bool spawnedOn25 = false;

    BossAbilitySpawnPosition[] positionsToSpawn;

    #region Start / Update
    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // Markers are gathered only once, here, and SpawnEnemys uses them in the order this call
        // returns them.
        positionsToSpawn = FindObjectsOfType<BossAbilitySpawnPosition>();
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        if (searchInParent)
        {
            enemyHealth = GetComponentInParent<EnemyHealth>();
            enemyAI = GetComponentInParent<EnemyAI>();
        }
        else
        {
            enemyHealth = GetComponent<EnemyHealth>();
            enemyAI = GetComponent<EnemyAI>();
        }
       
        animator = GetComponent<Animator>();
        if(spawnOnHealthDrop)
        {
            enemyHealth.OnDamaged += SpawnEnemyOnHealthDrop;
        }
        enemyHealth.OnDeath += OnDead;
        // The first cast gets an extra random delay of up to a quarter of the cooldown: with
        // timeBetweenCasts 20 it comes 20 to 25 s after setup. Later casts use the plain cooldown
        // set in SpawnEnemyAfterTime.
        nextReadyTime = Time.time + timeBetweenCasts + Random.Range(0,timeBetweenCasts / 4);
        abilitySetup = true;
    }

    void Update()
    {
        if (abilitySetup)
        {
            if (!enemyAI.IsChasingPlayer())
                return;
            if (!enemyAI.IsEnemyCasting())
            {
                abilityReady = Time.time > nextReadyTime;
                // In health-drop mode the timed cast never starts here, so spawning comes only
                // from SpawnEnemyOnHealthDrop.
                if (abilityReady && !enemyHealth.IsEnemyDead() && !spawnOnHealthDrop)
                {
                    StartCoroutine(SpawnEnemyAfterTime());
                }
            }
        }
    }
    #endregion

    void OnDead()
    {
        enemyAI.DisAbleCastingState();
        // Clearing abilitySetup stops Update from starting new casts after death, while
        // StopAllCoroutines ends a pending one.
        abilitySetup = false;
        StopAllCoroutines();
    }

    IEnumerator SpawnEnemyAfterTime()
    {
        // With searchInParent, this ability neither enters nor clears the casting state of the
        // parent's AI.
        if (!searchInParent)
        {
            enemyAI.StartBossCast();
        }
        animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
        animator.SetTrigger("BossCast");

        nextReadyTime = Time.time + timeBetweenCasts;
        // Wait for it....
        yield return new WaitForSeconds(castTime);
        SpawnEnemys();
        if (!searchInParent)
        {
            enemyAI.DisAbleCastingState();
        }
    }

    void SpawnEnemyOnHealthDrop()
    {
        // Both values are cast to float before dividing, so the percentage is not cut off by
        // integer division: 400 of 1000 gives 40.
        float currentPercent = ((float)enemyHealth.currentHealth / (float)enemyHealth.startingHealth) * 100;
        // The three checks are independent, so one large hit can cross several thresholds.
        // Dropping straight to 40 percent spawns the 75 and the 50 waves in the same call, and
        // each wave happens only once because its flag stays set.
        if (currentPercent <= 75 && !spawnedOn75)
        {
            animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
            animator.SetTrigger("BossCast");
            SpawnEnemys();
            spawnedOn75 = true;
        }
        if (currentPercent <= 50 && !spawnedOn50)
        {
            animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
            animator.SetTrigger("BossCast");
            SpawnEnemys();
            spawnedOn50 = true;

        }
        if (currentPercent <= 25 && !spawnedOn25)
        {
            animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
            animator.SetTrigger("BossCast");
            SpawnEnemys();
            spawnedOn25 = true;
        }
    }

    void SpawnEnemys()
    {
        int Amount = 0;
        if (randomAmount)
        {
            // The integer overload excludes its maximum, so with 4 markers this yields 1 to 3, and
            // only the first markers in array order are filled.
            Amount = Random.Range(1, positionsToSpawn.Length );
        }
        else
        {
            Amount = positionsToSpawn.Length;
        }
        for (int i = 0; i < Amount; i++)
        {
            GameObject spawned = Instantiate(enemyToSpawn, positionsToSpawn[i].transform.position, positionsToSpawn[i].transform.rotation);
            EnemyCharacter chara = spawned.GetComponent<EnemyCharacter>();
            chara.SetLevel(enemyLevel);
            chara.AddCompononetsFromEnemy();
            SetRandomPlayerAsTarget(chara);
        }
    }

    void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        // The index runs from 0 to players.Length - 1 over the players found by the tag search in
        // Start.
        int index = Random.Range(0, players.Length);
        GameObject player = players[index];
        enemyChar.GetComponent<EnemyAI>().SetTarget(player, true);   
    }
}
