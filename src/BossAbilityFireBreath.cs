/*
 * Runs a boss fire-breath attack in two phases inside one coroutine. After a setup delayed by one
 * second, Update starts BreathFire when the boss is chasing, not already casting, alive and past
 * nextReadyTime. BreathFire turns the boss toward the selected target and shows a highlighter for
 * castTime. It then plays a particle effect while DealDamageEverySecond sphere-casts forward from
 * damageDealerTransform once per second. The breathing flag is the state the two coroutines share.
 */
using System.Collections;
using UnityEngine;

public class BossAbilityFireBreath : MonoBehaviour
{

    [Header("FireBreath")]
    [SerializeField] GameObject breathEffekt;
    [SerializeField] float breathDuration;
    [SerializeField] float breathAnimationSpeedMulti;

    [SerializeField] float timeBetweenCasts;
    [SerializeField] float castAnimationSpeedMulti;
    [SerializeField] float castTime;

    [Header("Damage")]
    [SerializeField] Transform damageDealerTransform;
    [SerializeField] float damageMultiInPercent = 50f;
    [SerializeField] float damageRadius = 4f;
    [SerializeField] float damageRange = 50f;


    [Header("Highlighter")]
    [SerializeField] GameObject highlighter;

    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;
    GameObject spawnedHighlighter;
    GameObject target;

    Vector3 targetPosition;

    float nextReadyTime;
    bool abilitySetup;
    bool abilityReady;
    bool breathing;
    float enemyPower;

    void Start()
    {
        StartCoroutine(OnStart());

    }

    /// <summary>
    /// The component lookups and the OnDeath subscription wait one second, and Update does nothing
    /// until abilitySetup is set at the end. The first breath is held back 10 seconds beyond
    /// timeBetweenCasts, e.g. 15 + 10 = 25 seconds after setup.
    /// </summary>
    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        enemyHealth = GetComponent<EnemyHealth>();
        enemyAI = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        enemyHealth.OnDeath += OnDead;
        enemyPower = GetComponent<EnemyCharacter>().GetEnemyClass().GetAttackDamage();
        nextReadyTime = Time.time + timeBetweenCasts + 10f;
        abilitySetup = true;
    }

    void Update()
    {
        // Drawn every frame, even before setup, along the same ray DealDamage casts, so
        // damageRange can be checked in the Scene view.
        Debug.DrawRay(damageDealerTransform.position, damageDealerTransform.forward * damageRange, Color.green);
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
                    StartCoroutine(BreathFire());

                }
            }
        }
    }

    private void OnDead()
    {
        Destroy(spawnedHighlighter);
        StopAllCoroutines();
    }

    IEnumerator BreathFire()
    {
        enemyAI.StartBossCast();
        animator.SetFloat("BossCastSpeedMultiplier",castAnimationSpeedMulti);
        animator.SetTrigger("BossCast");
        target = enemyAI.selectedTarget;
        targetPosition = target.transform.position;
        transform.LookAt(targetPosition);

        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;
        // Set before the first yield, so when Update returns this frame the ability is already not
        // ready and cannot start twice. It is set again after the breath so the cooldown counts
        // from its end.
        nextReadyTime = Time.time + timeBetweenCasts;
        yield return new WaitForSeconds(castTime);

        Destroy(spawnedHighlighter);

        breathing = true;
 
        animator.SetFloat("BossCastSpeedMultiplier",breathAnimationSpeedMulti);

        GameObject effekt;
        // Parented to the boss, so the flame follows its facing.
        effekt = Instantiate(breathEffekt, transform);
        effekt.transform.position = transform.position;
        effekt.GetComponent<ParticleSystem>().Play();

        StartCoroutine(DealDamageEverySecond());

        yield return new WaitForSeconds(breathDuration);
        breathing = false;
        nextReadyTime = Time.time + timeBetweenCasts;

        animator.SetFloat("BossCastSpeedMultiplier", 1f);
        effekt.GetComponent<ParticleSystem>().Stop();
        Destroy(effekt);

        enemyAI.DisAbleCastingState();
        enemyAI.FindNearestTargetToChase();
        // Also ends DealDamageEverySecond at once, rather than on its next check of breathing.
        StopAllCoroutines();
    }

    IEnumerator DealDamageEverySecond()
    {
        while (breathing)
        {
            DealDamage();
            yield return new WaitForSeconds(1);
        }
    }

    private void DealDamage()
    {
        Ray ray = new Ray(damageDealerTransform.position, damageDealerTransform.forward);
        RaycastHit[] hits = Physics.SphereCastAll(ray, damageRadius, damageRange);
        for (int i = 0; i < hits.Length; i++)
        {
            // A hit counts only for a non-trigger collider whose own GameObject has a Rigidbody
            // with PlayerStats, and players at zero health are skipped.
            if (hits[i].collider.isTrigger)
            {
                continue;
            }
            Rigidbody hitRigid = hits[i].collider.GetComponent<Rigidbody>();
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
                // Damage per tick is enemyPower scaled by the percentage and truncated, e.g. 25
                // power at 50 % gives 12.5, dealt as 12. The first tick lands as soon as breathing
                // starts.
                playerTarget.TakeDamage((int)(enemyPower * (damageMultiInPercent / 100f)));
            }


        }
    }
}
