/*
 * Enemy whirlwind. Cast records the target's current position, plays the cast animation and
 * attaches a highlighter to the enemy. After castTime the enemy spins and moves toward that
 * position at spinMoveSpeed, without being slowable, and damages nearby players once a second
 * until spinDuration ends. It then restores speed, stopping distance and slowability, ends the
 * casting state and picks a new target. The spinning flag links the two coroutines, and Die undoes
 * the animation and casting state and stops both.
 */
using System.Collections;
using UnityEngine;

public class WhirlwindCaster : EnemyAbilityCaster
{
    [Header("General")]
    [HideInInspector] public float spinDuration;
    [HideInInspector] public float spinAnimationSpeed;
    [HideInInspector] public float spinMoveSpeed;

    [HideInInspector] public EnemyAbility myAbility;

    [Header("Damage")]
    [HideInInspector] public float damageMulitplier;
    [HideInInspector] public float damageRadius;
    EnemySpeedManager speedManager;
    EnemyAI enemyAI;
    Animator animator;
    GameObject spawnedHighlighter;
    Vector3 targetPosition;
    bool spinning;

    void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        speedManager = GetComponent<EnemySpeedManager>();
    }

    public override void Cast()
    {
        StartCoroutine(StartSpinning());
    }
    public override void Die()
    {
        Destroy(spawnedHighlighter);
        animator.SetBool("BossCastState", false);
        spinning = false; 
        enemyAI.DisAbleCastingState();
        StopAllCoroutines();
    }

    IEnumerator StartSpinning()
    {
        // The destination is fixed at cast start, so the enemy charges where the target was, not
        // where it moves to.
        targetPosition = enemyAI.selectedTarget.transform.position;
        
        //start casting visuals
        animator.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        animator.SetTrigger("Cast");

        //Create Highlighter
        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;
        // Parenting keeps the highlighter on the enemy during the wind-up.
        spawnedHighlighter.transform.SetParent(transform);
        
        //wait for cast
        yield return new WaitForSeconds(castTime);

        //start spinning and moving
        animator.SetFloat("BossCastSpeedMultiplier", spinAnimationSpeed);
        animator.SetBool("BossCastState", true);

        speedManager.ChangeEnemySpeed(spinMoveSpeed);
        speedManager.NotSlowAble();
        // A stopping distance of 0.2 lets the agent run almost onto the recorded point before
        // stopping.
        speedManager.SetStoppingDistance(0.2f);
        enemyAI.SetAgentDestination(targetPosition);

        Destroy(spawnedHighlighter);
        spinning = true;

        // The first damage check runs at once, then one runs each second. For example, a
        // spinDuration of 3.5 gives checks at 0, 1, 2 and 3 s.
        StartCoroutine(DealDamageEverySecond());

        yield return new WaitForSeconds(spinDuration);

        animator.SetBool("BossCastState", false);

        speedManager.ResetMoveSpeed();
        speedManager.ResetStoppdingDistance();
        speedManager.IsSlowAble();

        spinning = false;
        
        enemyAI.DisAbleCastingState();
        enemyAI.FindNearestTargetToChase();
        // This also ends DealDamageEverySecond, which would otherwise sit out its current
        // one-second wait before seeing that spinning is false.
        StopAllCoroutines();
    }

    IEnumerator DealDamageEverySecond()
    {
        while (spinning)
        {
            CastOverlapSphere();
            yield return new WaitForSeconds(1f);
        }
    }

    void CastOverlapSphere()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, damageRadius);
        foreach (var hitCollider in colliders)
        {
            // Trigger colliders are skipped. A hit counts only if that collider's object has a
            // Rigidbody and PlayerStats and health above zero.
            if (hitCollider.isTrigger)
                continue;

            Rigidbody rb = hitCollider.gameObject.GetComponent<Rigidbody>();
            if (!rb)
                continue;

            PlayerStats hitPlayer = rb.GetComponent<PlayerStats>();
            if (!hitPlayer)
                continue;
            if (hitPlayer.currentHealth > 0)
            {
                // Example: enemyPower 20 with a multiplier of 1.33 gives 26.6, which the int cast
                // cuts to 26.
                hitPlayer.TakeDamage((int)(enemyPower * damageMulitplier));
            }
        }
    }
}
