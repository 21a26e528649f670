/*
 * Summons a dragon that flies along the boss's facing line while its breath deals damage. Update
 * uses the same readiness checks as the boss's other abilities and starts SpawnDragon. SpawnDragon
 * turns the boss toward its target and shows a highlighter for castTime. It then spawns the prefab
 * behind the boss, hands its FireBreathDealDamage the boss's attack power, and lets LerpToPosition
 * fly it forward until it removes itself.
 */
using System.Collections;
using UnityEngine;

public class BossAbilitySpawnDragon : MonoBehaviour
{

    [Header("SpawnDragon")]
    [SerializeField] GameObject dragonPrefab;
    [SerializeField] Vector3 spawnOffset = new Vector3(0, 4, 0);
    [SerializeField] float timeBetweenCasts = 70f;
    [SerializeField] float castAnimationSpeedMulti = 0.3f;
    [SerializeField] float castTime = 4f;


    [Header("Highlighter")]
    [SerializeField] GameObject highlighter;

    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;
    GameObject spawnedHighlighter;

    float enemyPower;

    GameObject spawnedDragon;


    float nextReadyTime;
    bool abilitySetup;
    bool abilityReady;

    void Start()
    {
        StartCoroutine(OnStart());

    }

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        enemyHealth = GetComponent<EnemyHealth>();
        enemyAI = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        enemyPower = GetComponent<EnemyAttack>().attackPower;
        enemyHealth.OnDeath += OnDead;
        // Unlike the fire breath, the first summon waits only timeBetweenCasts after setup, 70
        // seconds by default.
        nextReadyTime = Time.time + timeBetweenCasts;
        abilitySetup = true;
    }

    void Update()
    {
        if (abilitySetup)
        {

            if (!enemyAI.IsChasingPlayer())
            {
                return;
            }

            if (!enemyAI.IsEnemyCasting())
            {
                abilityReady = Time.time > nextReadyTime;

                if (abilityReady && !enemyHealth.IsEnemyDead())
                {
                    StartCoroutine(SpawnDragon());
                }
            }
        }
    }

    private void OnDead()
    {
        Destroy(spawnedHighlighter);
        enemyAI.DisAbleCastingState();
        StopAllCoroutines();
    }

    IEnumerator SpawnDragon()
    {
        // The cooldown starts at the beginning of the cast, before the first yield, so Update
        // cannot start a second summon in this frame.
        nextReadyTime = Time.time + timeBetweenCasts;
        enemyAI.StartBossCast();


        Vector3 targetPosition = enemyAI.selectedTarget.transform.position;

        transform.LookAt(targetPosition);
        animator.SetFloat("BossCastSpeedMultiplier", castAnimationSpeedMulti);
        animator.SetTrigger("BossCast");

        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;
        yield return new WaitForSeconds(castTime);



        Vector3 dragonSpawn = transform.position - transform.forward * 30f;
        spawnedDragon = Instantiate(dragonPrefab, dragonSpawn, transform.rotation);
        // SetParent keeps the world position by default, and rotation and position are assigned
        // again afterwards anyway.
        spawnedDragon.transform.SetParent(transform.parent);
        spawnedDragon.transform.rotation = transform.rotation;
        spawnedDragon.transform.position = dragonSpawn;
        spawnedDragon.transform.position += spawnOffset;

        Vector3 targetToFlyTo = transform.position + transform.forward * 200 + spawnOffset;

        spawnedDragon.GetComponentInChildren<FireBreathDealDamage>().Setup(enemyPower);
        spawnedDragon.GetComponent<LerpToPosition>().StartMoving(targetToFlyTo);
        Destroy(spawnedHighlighter);

        enemyAI.DisAbleCastingState();
        enemyAI.FindNearestTargetToChase();
    }

}
