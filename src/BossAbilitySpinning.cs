/*
 * Makes the boss wind up, then spin toward where its target stood, damaging players around it once
 * per second. Update starts StartSpinning under the same readiness checks as the boss's other
 * abilities. After castDuration the coroutine switches the animator into its cast state, raises
 * move speed, makes the boss unslowable with zero stopping distance, and sends the agent to the
 * saved position. Meanwhile DealDamageEverySecond checks an overlap sphere while spinning is true.
 * When spinDuration ends, the speed settings and the casting state are restored.
 */
using System.Collections;
using UnityEngine;

public class BossAbilitySpinning : MonoBehaviour
{
    [Header("General")]
    [SerializeField] float timeBetweenCasts;
    [SerializeField] float castDuration;
    [SerializeField] float castAnimationSpeed;
    [SerializeField] float spinDuration;
    [SerializeField] float spinAnimationSpeed;
    [SerializeField] float spinMoveSpeed;

    [Header("Highlighter")]
    [SerializeField] GameObject highlighter;

    [Header("Damage")]
    [SerializeField] float damageMulitplier;
    [SerializeField] float damageRadius;

    EnemyHealth enemyHealth;
    EnemySpeedManager speedManager;
    EnemyAI enemyAI;
    Animator animator;

    float nextReadyTime;
    bool abilityReady;
    bool abilitySetup;
    GameObject spawnedHighlighter;
    GameObject target;
    Vector3 targetPosition;

    float enemyPower;
    bool spinning;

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
        speedManager = GetComponent<EnemySpeedManager>();
        enemyPower = GetComponent<EnemyAttack>().attackPower;
        enemyHealth.OnDeath += OnDead;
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

                if (abilityReady &&  !enemyHealth.IsEnemyDead())
                {
                    StartCoroutine(StartSpinning());
                }
            }
        }
    }

    private void OnDead()
    {
        Destroy(spawnedHighlighter);
        // Death can come mid-spin, so the animator state and the spinning flag are cleared here as
        // well as at the end of the spin.
        animator.SetBool("BossCastState",false);
        spinning = false;
        enemyAI.DisAbleCastingState();
        StopAllCoroutines();
    }

    IEnumerator StartSpinning()
    {
        nextReadyTime = Time.time + timeBetweenCasts;
        target = enemyAI.selectedTarget;
        // The position is taken at cast start, so the spin heads to where the target was, not
        // where it is after castDuration.
        targetPosition = target.transform.position;
        enemyAI.StartBossCast();
        animator.SetFloat("BossCastSpeedMultiplier", castAnimationSpeed);
        animator.SetTrigger("BossCast");

        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;
        yield return new WaitForSeconds(castDuration);





        animator.SetFloat("BossCastSpeedMultiplier", spinAnimationSpeed);
        animator.SetBool("BossCastState", true);


        speedManager.ChangeEnemySpeed(spinMoveSpeed);
        speedManager.NotSlowAble();
        speedManager.SetStoppingDistance(0);
        enemyAI.SetAgentDestination(targetPosition);
        Destroy(spawnedHighlighter);
        spinning = true;


        StartCoroutine(DealDamageEverySecond());

        yield return new WaitForSeconds(spinDuration);

        animator.SetBool("BossCastState", false);

        speedManager.ResetMoveSpeed();
        speedManager.ResetStoppdingDistance();
        speedManager.IsSlowAble();
        spinning = false;
        enemyAI.DisAbleCastingState();
        enemyAI.FindNearestTargetToChase();
        // Ends the damage loop at once instead of on its next check of spinning.
        StopAllCoroutines();
    }

    IEnumerator DealDamageEverySecond()
    {
        while (spinning)
        {
            CastOverlapSphere();
            yield return new WaitForSeconds(1);
        }
    }

    private void CastOverlapSphere()
    {
        // Centered on the boss itself, so the hit area moves with the spin.
        Collider[] collision = Physics.OverlapSphere(transform.position, damageRadius);
        for (int i = 0; i < collision.Length; i++)
        {
            if (collision[i].isTrigger)
            {
                continue;
            }
            Rigidbody hitRigid = collision[i].GetComponent<Rigidbody>();
            if (!hitRigid)
            {
                continue;
            }
            PlayerStats playerTarget = hitRigid.GetComponent<PlayerStats>();
            if (!playerTarget)
            {
                continue;
            }
            if (playerTarget.currentHealth > 0)
            {
                // The multiplier is applied directly, not as a percentage: 20 power with a
                // multiplier of 1.5 deals 30 per tick, truncated to an int.
                playerTarget.TakeDamage((int)(enemyPower * damageMulitplier));
            }
        }
    }

}
