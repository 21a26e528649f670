/*
 * Calls in waves of extra enemies when the boss's health first drops to 75 %, 50 % and 25 %.
 * OnDamaged runs SpawnEnemyOnHealthDrop, which starts SpawnEnemysRepetely at most once per
 * threshold. That coroutine puts the boss in its casting state and gives it a large shield with an
 * effect. For each of waveCount waves it plays the cast animation, shows a random message panel
 * and spawns enemies at the scene's spawn positions, each aimed at a random player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BossAbilitySpawnEnemysRepetelty : MonoBehaviour
{

    [Header("General: Enemys will spawn on 25% Health drop")]
    [SerializeField] GameObject[] enemyToSpawn;
    [SerializeField] int enemyLevel = 25;
    [SerializeField] int minimumEnemys = 2;
    [SerializeField] int waveCount = 4;
    [SerializeField] float timeBetweenWaves = 25f;
    [SerializeField] float animationSpeed = 0.2f;
    [SerializeField] float castTime = 3f;

    [Header("Shield")]
    [SerializeField] GameObject shieldWhileSpawning;
    [SerializeField] int shieldAmountWhileSpawning = 10000000;

    [Header("Gereral things you need to spawn")]
    [SerializeField] string[] textToShow;
    [SerializeField] GameObject uiToSpawn;
    [SerializeField] float displayDuration = 4f;

    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;

    GameObject[] players;

    float nextReadyTime;
    bool isSpawning;
    bool spawnedOn75;
    bool spawnedOn50;
    bool spawnedOn25;
    int healthBevoreSpawning;
    GameObject currentShield;
    BossAbilitySpawnPosition[] positionsToSpawn;

    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // Both lists are gathered once, so players or spawn points that appear later are not used.
        positionsToSpawn = FindObjectsOfType<BossAbilitySpawnPosition>();
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        enemyHealth = GetComponent<EnemyHealth>();
        enemyAI = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        // There is no readiness timer here; spawning is driven only by damage events.
        enemyHealth.OnDamaged += SpawnEnemyOnHealthDrop;
        enemyHealth.OnDeath += Die;
    }

    private void Die()
    {
        enemyAI.DisAbleCastingState();
        StopAllCoroutines();
    }

    IEnumerator SpawnEnemysRepetely()
    {
        enemyAI.StartBossCast();
        isSpawning = true;
       
        SpawnShieldAndGainHealth();
        int currentWave = 0;
        // With the defaults one sequence lasts 4 × (3 + 25) = 112 seconds, counting the wait after
        // the last wave, and the shield stays up the whole time.
        while(currentWave < waveCount)
        {

            animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
            animator.SetTrigger("BossCast");
            yield return new WaitForSeconds(castTime);
            // Started separately so displayDuration does not delay the wave timer. Each panel is
            // held by its own coroutine, so overlapping panels are all removed.
            StartCoroutine(SpawnUI());
            SpawnEnemys();
            currentWave++;
            yield return new WaitForSeconds(timeBetweenWaves);
        }

        isSpawning = false;
        DisableShieldAndResetHealth();
        enemyAI.DisAbleCastingState();
    }

    IEnumerator SpawnUI()
    {
        GameObject spawnedUI = Instantiate(uiToSpawn);
        // Random.Range with ints excludes the upper bound, so every entry of textToShow can be
        // picked and the index stays in range.
        int textNumber = UnityEngine.Random.Range(0, textToShow.Length);
        spawnedUI.GetComponentInChildren<Text>().text = textToShow[textNumber];
        yield return new WaitForSeconds(displayDuration);
        Destroy(spawnedUI);
    }

    private void SpawnShieldAndGainHealth()
    {
        enemyHealth.SetShield(shieldAmountWhileSpawning);
        currentShield = Instantiate(shieldWhileSpawning, transform);
    }

    private void DisableShieldAndResetHealth()
    {
        enemyHealth.DisableShield();
        Destroy(currentShield);
    }

    private void SpawnEnemyOnHealthDrop()
    {
        if (!isSpawning)
        {
            // Damage taken while another ability is casting is ignored, and the threshold stays
            // open for a later hit.
            if(enemyAI.IsEnemyCasting())
            {
                return;
            }
            // Example: 600 of 1000 health gives 60 %, which starts the 75 % sequence if it has not
            // run yet.
            float currentHealthInPercent = (float)enemyHealth.currentHealth / (float)enemyHealth.startingHealth * 100;
            // One sequence per hit. A drop from 80 % to 40 % starts the 75 % sequence; the 50 %
            // threshold stays open and fires on the next damage after it.
            if (currentHealthInPercent <= 75 && !spawnedOn75)
            {
                StartCoroutine(SpawnEnemysRepetely());
                spawnedOn75 = true;
            }
            else if (currentHealthInPercent <= 50 && !spawnedOn50)
            {
                StartCoroutine(SpawnEnemysRepetely());
                spawnedOn50 = true;
            }
            else if (currentHealthInPercent <= 25 && !spawnedOn25)
            {
                StartCoroutine(SpawnEnemysRepetely());
                spawnedOn25 = true;
            }

        }
    }

    private void SpawnEnemys()
    {
        // The upper bound is exclusive, so with minimumEnemys 2 and six spawn positions, 2 to 5
        // enemies appear. Positions are filled in order from index 0.
        int spawnAmount = Random.Range(minimumEnemys, positionsToSpawn.Length);
        for (int i = 0; i < spawnAmount; i++)
        {
            int enemyToSpawnNumber = Random.Range(0, enemyToSpawn.Length);
            GameObject spawnedEnemy = Instantiate(enemyToSpawn[enemyToSpawnNumber], positionsToSpawn[i].transform.position, positionsToSpawn[i].transform.rotation);
            EnemyCharacter enemyChar = spawnedEnemy.GetComponent<EnemyCharacter>();
            enemyChar.SetLevel(enemyLevel);
            enemyChar.AddCompononetsFromEnemy();
            SetRandomPlayerAsTarget(enemyChar);

        }
    }

    private void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        // Each spawned enemy draws its own random player, so one wave can split its attention
        // across players.
        int randomPlayerNumber = UnityEngine.Random.Range(0, players.Length);
        GameObject randomPlayer = players[randomPlayerNumber];
        enemyChar.GetComponent<EnemyAI>().SetTarget(randomPlayer, true);
    }
}
