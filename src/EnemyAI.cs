/*
 * Runs one enemy's behaviour as a small state machine driven by Update. Update picks a target,
 * measures the distance to it, and starts one of the Cast, Attack, Chase, Patrol or Confused
 * coroutines, always after StopAllCoroutines, so only the latest one runs. myState, inAttackRange
 * and isCasting are shared between Update and those coroutines, and the attack components clear
 * isAttacking from their animation events. Start caches the health, agent, attack and player list
 * that Update relies on. EnemyClass calls SetChaseRange and SetAbility while building the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class EnemyAI : MonoBehaviour
{

    [HideInInspector] public GameObject selectedTarget;
    [HideInInspector] public EnemyAbility ability;
    [HideInInspector]public bool isAttacking;
    [HideInInspector] public PatrolPath patrolPath;

    /// <summary>
    /// Index of the current waypoint among patrolPath's children; it wraps modulo the child count.
    /// </summary>
    int nextWaypointIndex = 0;
    GameObject[] players;
    NavMeshAgent agent;
    EnemyAttack enemyAttack;
    EnemyHealth enemyHealth;
    Transform targetTransform;
    PlayerAbilityInvisibleCaster targetInvisCaster;
    /// <summary>
    /// Patrol re-issues the destination and checks progress once per this many seconds.
    /// </summary>
    float waypointDwellTime = 2f;
    float waypointTolerance = 5f;
    bool chasingPlayer;
    bool inAttackRange;
    bool inChaseRange;
    float chaseRange;
    bool inCastRange;
    bool isCasting;
    bool hasAbility;
    bool abilityReady;
    /// <summary>
    /// SetAbility delays the first cast by a random 10 to 20 seconds; each later cast adds the
    /// ability's baseCoolDown.
    /// </summary>
    float nextCastTime;
    EnemyAbilityCaster caster;
    State myState;

    /// <summary>
    /// Players this close are taken as the target even while another target is held; melee
    /// attackers use attackRange + 1 instead.
    /// </summary>
    const float aggroRange = 4.5f;
    /// <summary>
    /// Radius in which other enemies are told to pick a target when this one starts fighting.
    /// </summary>
    const float groupAttackRange = 12f;


    /// <summary>
    /// Refreshed every frame in Update; EnemyMeeleAttack.AttackEvent reads it to decide whether a
    /// swing lands.
    /// </summary>
    [HideInInspector] public float distanceToTarget { get; protected set; }
    enum State
    {
        idle, attacking, chasing, casting, confused, stunned, patrolling
    }

    private void Start()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        enemyHealth.OnDamaged += SwitchToNearestPlayerIfNotChasingPlayer;
        enemyHealth.OnDeath += Die;
        agent = GetComponent<NavMeshAgent>();
        enemyAttack = GetComponent<EnemyAttack>();
        // The player list is captured once here, so objects tagged later are never considered.
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    void Update()
    {

        // With no target, the first player in list order within chaseRange is chosen, and nearby
        // enemies are alerted.
        if (selectedTarget == null)
        {
            for (int i = 0; i < players.Length; i++)
            {
                float distanceToPlayers = Vector3.Distance(players[i].transform.position, transform.position);
                inChaseRange = distanceToPlayers <= chaseRange;
                if (inChaseRange)
                {
                    SetTarget(players[i],true);
                    FindNearbyEnemysAndSetTarget();
                    break;
                }
               
            }
            // The state check keeps Patrol from being restarted every frame, which would reset its
            // dwell wait.
            if(patrolPath != null && myState != State.patrolling)
            {
                StopAllCoroutines();
                StartCoroutine(Patrol());
            }
           
            return; 
        }

        // This may switch the target to a player who comes within aggro range, even in the middle
        // of a chase.
        CheckIfPlayerInAggroRange();

        distanceToTarget = Vector3.Distance(targetTransform.position, transform.position);
        inAttackRange = distanceToTarget <= enemyAttack.attackRange;

        // inCastRange is only updated when an ability exists; otherwise it keeps its default of
        // false.
        if (hasAbility) { inCastRange = distanceToTarget <= ability.range; }

        abilityReady = Time.time > nextCastTime;

        
        // StartCoroutine runs Cast up to its first yield at once, so myState is already casting
        // when the check below runs in this same frame.
        if (hasAbility && inCastRange && abilityReady && !isAttacking && !isCasting && myState != State.confused)
        {
            StopAllCoroutines();
            StartCoroutine(Cast());
        }
        
        // Each branch also tests the current state, so a running Attack or Chase is not restarted
        // every frame. For example, in range with a clear path while already attacking does
        // nothing, and in range but blocked switches to Chase. Casting persists until
        // DisAbleCastingState resets it.
        if (myState != State.casting && myState != State.confused)
        {
            if ((inAttackRange && myState != State.attacking) && enemyAttack.PathIsClear())
            {
                StopAllCoroutines();
                StartCoroutine(Attack());

            }
            else if (inAttackRange && !enemyAttack.PathIsClear() && myState != State.chasing)
            {
               
                StopAllCoroutines();
                StartCoroutine(Chase());
            }
            else if(!inAttackRange && myState != State.chasing)
            {
              
                StopAllCoroutines();
                StartCoroutine(Chase());
            }
        }
        
    }

    /// <summary>
    /// For a melee attacker with attackRange 2, a player is grabbed at distance 3 or less rather
    /// than at 4.5. The new player is set first so its invisibility component can be read; if that
    /// player is invisible, the previous target and chase flag are set again.
    /// </summary>
    void CheckIfPlayerInAggroRange()
    {
        for (int i = 0; i < players.Length; i++)
        {
            float distance = Vector3.Distance(players[i].transform.position, transform.position);
            bool InRange = distance <= aggroRange;
            if(enemyAttack is EnemyMeeleAttack)
            {
                InRange = distance <= enemyAttack.attackRange + 1;
            }
            if (InRange)
            {
                GameObject currentSelectedTarget = selectedTarget;
                bool currentIsChasingPlayer = chasingPlayer;
                SetTarget(players[i],true);
                if(targetInvisCaster != null && targetInvisCaster.isInvis)
                {
                    SetTarget(currentSelectedTarget, currentIsChasingPlayer);
                }
                break;
            }

        }
    }

    void Die()
    {
        myState = State.idle;
        StopAllCoroutines();
        // Disabling the agent stops navigation immediately; unsubscribing keeps a destroyed
        // component from receiving damage and invisibility events.
        agent.enabled = false;
        enemyHealth.OnDamaged -= SwitchToNearestPlayerIfNotChasingPlayer;
        
        if(targetInvisCaster != null)
        {
            targetInvisCaster.onInvisible -= OnPlayerInvis;
        }
        // Destroy(this) removes only this component; the GameObject and its other components
        // remain.
        Destroy(this);

        
        
    }
    /// <summary>
    /// Unsubscribes from the old target's invisibility event before switching, so only the current
    /// target can trigger Confused. The target must be non-null, because its transform and children
    /// are read at once.
    /// </summary>
    public void SetTarget(GameObject target, bool isChasingPlayer)
    {
        if (targetInvisCaster != null)
        {
            targetInvisCaster.onInvisible -= OnPlayerInvis;
        }
        chasingPlayer = isChasingPlayer;
       
        selectedTarget = target;
        targetTransform = selectedTarget.transform;
        targetInvisCaster = selectedTarget.GetComponentInChildren<PlayerAbilityInvisibleCaster>();
        if (targetInvisCaster != null )
        {
            targetInvisCaster.onInvisible += OnPlayerInvis;
        }

        CheckIfPlayerIsInvis();
    }

    /// <summary>
    /// Covers a target that was already invisible before this component subscribed to its event.
    /// </summary>
    void CheckIfPlayerIsInvis()
    {
        if(targetInvisCaster != null && targetInvisCaster.IsPlayerInvis())
        {
            OnPlayerInvis(targetInvisCaster.GetInvisDurationLeft());
        }
    }

    /// <summary>
    /// Replaces whatever routine is running with Confused for the invisibility time that is left.
    /// </summary>
    void OnPlayerInvis(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(Confused(duration));
    }
    public void SetChaseRange(float chaseRange)
    {
        this.chaseRange = chaseRange;
    }

    public bool IsEnemyCasting() { return isCasting; }

    public bool IsChasingPlayer() { return chasingPlayer; }

    /// <summary>
    /// Also caches EnemyAbilityCaster, which Cast calls; that component is expected on the same
    /// GameObject.
    /// </summary>
    public void SetAbility(EnemyAbility ability)
    {
        this.ability = ability;
        caster = GetComponent<EnemyAbilityCaster>();
        hasAbility = true;
        abilityReady = true;
        nextCastTime = Time.time + Random.Range(10f, 20f);
    }

    /// <summary>
    /// Returns to idle, so the next Update picks Attack or Chase again. Because Confused does
    /// nothing while casting, a target that turned invisible during the cast is caught here.
    /// </summary>
    public void DisAbleCastingState()
    {
        isCasting = false;
        myState = State.idle;
        StopAllCoroutines();
        CheckIfPlayerIsInvis();
    }

    /// <summary>
    /// Works like Cast but neither triggers the caster nor sets a cooldown; SetAgentDestination
    /// turns the agent back on.
    /// </summary>
    public void StartBossCast()
    {
       
        myState = State.casting;
        isCasting = true;
        enemyAttack.StopAttacking();
        agent.enabled = false;
        StopAllCoroutines();
       
    }
    public void SetAgentDestination(Vector3 target)
    {
        agent.enabled = true;
        agent.SetDestination(target);
    }
    /// <summary>
    /// Lasts a single frame, yet myState stays casting after it ends, which blocks the attack and
    /// chase logic until DisAbleCastingState runs.
    /// </summary>
    IEnumerator Cast()
    {
        isCasting = true;
        myState = State.casting;
        agent.enabled = false;
        enemyAttack.StopAttacking();
        FaceTarget();
        caster.Cast();
        nextCastTime = Time.time + ability.baseCoolDown;
        yield return new WaitForEndOfFrame();
    }
    IEnumerator Idle()
    {
        myState = State.idle;
        agent.enabled = false;
        enemyAttack.StopAttacking();
        yield return new WaitForEndOfFrame();
    }

    IEnumerator Confused(float invisDuration)
    {
        // It is ignored while casting. After the wait, idle lets the next Update restart Attack or
        // Chase.
        if(myState != State.casting)
        {
            myState = State.confused;
            // Can run from SetTarget before Start has cached the agent and the attack, for example
            // during AddComponents; an attack not cached yet has not started, so nothing is stopped.
            if(agent == null)
            {
                agent = GetComponent<NavMeshAgent>();
            }
            agent.enabled = false;
            if(enemyAttack != null)
            {
                enemyAttack.StopAttacking();
            }
            yield return new WaitForSeconds(invisDuration);
            myState = State.idle;
        }
       
        
    }



    /// <summary>
    /// Keeps turning toward the target forever; it only ends when another routine replaces it
    /// through StopAllCoroutines.
    /// </summary>
    IEnumerator Attack()
    {
     
       
        myState = State.attacking;
        agent.enabled = false;
        enemyAttack.StartAttacking();
       
        while (true)
        {
            FaceTarget();
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator Chase()
    {
        myState = State.chasing;
        agent.enabled = true;
        

        enemyAttack.StopAttacking();

        // Ends on its own once in range with a clear path, but the state stays chasing until Update
        // starts another routine.
        while (!inAttackRange || !enemyAttack.PathIsClear())
        {
            // The destination is set again every frame because the target keeps moving.
            agent.SetDestination(selectedTarget.transform.position);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The patrol path needs at least one child. With 3 waypoints, index 2 advances to (2 + 1) % 3
    /// = 0, so the route loops. The loop only ends when patrolPath becomes null or another routine
    /// replaces it.
    /// </summary>
    IEnumerator Patrol()
    {
        myState = State.patrolling;
        agent.enabled = true;

        while (patrolPath != null)
        {
            Vector3 nextWaypointPos = patrolPath.transform.GetChild(nextWaypointIndex).position;
            agent.SetDestination(nextWaypointPos);
            CycleWaypointWhenClose(nextWaypointPos);
            yield return new WaitForSeconds(waypointDwellTime);
        }
    }

    void CycleWaypointWhenClose(Vector3 nextWaypointPos)
    {
        if (Vector3.Distance(transform.position, nextWaypointPos) <= waypointTolerance)
        {
            nextWaypointIndex = (nextWaypointIndex + 1) % patrolPath.transform.childCount;
        }
    }

    /// <summary>
    /// Only acts when the enemy is not already chasing a player, for example while it targets the
    /// objective. It picks the nearest player under 1000 units away and then alerts the group.
    /// </summary>
    void SwitchToNearestPlayerIfNotChasingPlayer()
    {
           
        if (!chasingPlayer)
        {
            float tempDistance = 1000;
            GameObject closestPlayer = null;
            for (int i = 0; i < players.Length; i++)
            {
                if(tempDistance > Vector3.Distance(transform.position, players[i].transform.position))
                {
                    closestPlayer = players[i];
                    tempDistance = Vector3.Distance(transform.position, players[i].transform.position);
                }
            }
            SetTarget(closestPlayer,true);
            FindNearbyEnemysAndSetTarget();
        }
    }

    /// <summary>
    /// Trigger colliders are skipped. Every EnemyAI found, including this one if its own collider
    /// lies inside the sphere, switches to a random player.
    /// </summary>
    void FindNearbyEnemysAndSetTarget()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, groupAttackRange);
        for (int i  = 0; i < hitColliders.Length; i++)
        {
           
            if (hitColliders[i].isTrigger)
            {
                continue;
            }
            EnemyAI enemyAI = hitColliders[i].GetComponent<EnemyAI>();
            if(enemyAI != null)
            {
                enemyAI.FindRandomPlayer();
            }
        }
    }

    void FindRandomPlayer()
    {
        // The integer Random.Range excludes its upper bound, so any index is valid as long as
        // players is not empty.
        int rand = Random.Range(0,players.Length);
        SetTarget(players[rand],true);
    }

    /// <summary>
    /// A LevelObjective wins only if it is strictly closer than the nearest player; for example, a
    /// player 8 away and an objective 5 away gives the objective. Targeting the objective sets
    /// chasingPlayer to false, so damage later redirects the enemy to a player.
    /// </summary>
    public void FindNearestTargetToChase()
    {
        float tempDistance = 1000;
        GameObject closestPlayer = null;
        for (int i = 0; i < players.Length; i++)
        {
            if (tempDistance > Vector3.Distance(transform.position, players[i].transform.position))
            {
                closestPlayer = players[i];
                tempDistance = Vector3.Distance(transform.position, players[i].transform.position);
            }
        }

        LevelObjective levelObjective = FindObjectOfType<LevelObjective>();
        if (levelObjective != null && tempDistance > Vector3.Distance(transform.position, levelObjective.transform.position))
        {
            SetTarget(levelObjective.gameObject, false);
            return;
        }

        SetTarget(closestPlayer,true);
    }

    void FaceTarget()
    {
        Vector3 direction = (targetTransform.position - transform.position).normalized;
        // Vertical offset is dropped, so the enemy only turns around the Y axis.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        // Turns gradually: at 60 fps each frame covers about 3.3% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 2);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, chaseRange);
    }

}
