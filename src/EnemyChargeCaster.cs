/*
 * Charge ability. Cast fixes the target's current position, turns toward it and shows a
 * highlighter on the enemy. After castTime, the enemy runs to that point at chargeSpeed, cannot be
 * slowed, and uses zero stopping distance. The charge ends when the enemy gets within 1 unit of
 * the point or touches a player or level objective, which then becomes the new target.
 * StopCharging restores the speed settings and clears the casting state.
 */
using System.Collections;
using UnityEngine;

public class EnemyChargeCaster : EnemyAbilityCaster
{
    // Components
    EnemyAI enemyAI;
    Animator anim;
    GameObject spawnedHighlighter;

    // Charge
    public GameObject chargeParticles;
    public float chargeSpeed;

    // Variables
    GameObject target;
    Vector3 targetPosition;
    EnemySpeedManager speedManager;

    bool charging = false;

    private void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
        speedManager = GetComponent<EnemySpeedManager>();
    }

    private void Update()
    {
        if(charging)
        {
            float distToTarget = Vector3.Distance(targetPosition, transform.position);
            // Stopping distance is 0 during a charge, so the agent heads for the exact point; 1
            // unit is the tolerance for arrival.
            bool reachTarget = distToTarget <= 1f;
            if(reachTarget)
            {
                enemyAI.FindNearestTargetToChase();
                StopCharging();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (charging)
        {
            if (other.isTrigger)
                return;
            if (other.CompareTag("Player"))
            {
                enemyAI.SetTarget(other.gameObject,true);
                StopCharging();
            }
            else
            {
                LevelObjective level = other.GetComponent<LevelObjective>();
                if(level != null)
                {
                    enemyAI.SetTarget(other.gameObject, false);
                    StopCharging();
                }
            }
        }
    }
    
    /// <summary>
    /// Repeats the enter check so that a player or objective already overlapping when the charge
    /// begins also stops it, since no enter event fires for that collider.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (charging)
        {
            if (other.isTrigger)
                return;
            if (other.CompareTag("Player"))
            {
                enemyAI.SetTarget(other.gameObject, true);
                StopCharging();
            }
            else
            {
                LevelObjective level = other.GetComponent<LevelObjective>();
                if (level != null)
                {
                    enemyAI.SetTarget(other.gameObject, false);
                    StopCharging();
                }
            }
        }
    }

    /// <summary>
    /// Called on arrival and from both trigger handlers. The casting state is cleared here rather
    /// than at the end of CastCharge, so the enemy counts as casting for the whole run.
    /// </summary>
    void StopCharging()
    {
        speedManager.ResetMoveSpeed();
        speedManager.ResetStoppdingDistance();
        speedManager.IsSlowAble();
        enemyAI.DisAbleCastingState();
        charging = false;
    }

    public override void Cast()
    {
        StartCoroutine(CastCharge());
    }

    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);
    }


    IEnumerator CastCharge()
    {
        target = enemyAI.selectedTarget;
        targetPosition = target.transform.position;
        transform.LookAt(targetPosition);
        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;
        // Parented to the enemy so the warning moves and turns with it during the wind-up.
        spawnedHighlighter.transform.SetParent(transform);

        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);

        Destroy(spawnedHighlighter);
        charging = true;
        speedManager.ChangeEnemySpeed(chargeSpeed);
        speedManager.NotSlowAble();
        speedManager.SetStoppingDistance(0);
        enemyAI.SetAgentDestination(targetPosition);
    }
}
