/*
 * Boss ability that, on a cooldown while chasing, picks a point near the current chase target and
 * shows a highlighter there. After castTime it moves the boss onto that point and has it pick the
 * nearest target. OnStart looks up components after one second and enables Update. OnDead removes
 * a pending highlighter and stops the cast.
 */
using System.Collections;
using UnityEngine;

public class BossTeleportCaster : MonoBehaviour
{
    [Header("Teleport")]
    [SerializeField] float teleportOffset = 0;
    [SerializeField] float timeBetweenCasts = 0;
    [SerializeField] float animationSpeedMulitplier = 0;
    [SerializeField] float castTime = 0;

    [Header("Highlighter")]
    [SerializeField] GameObject highlighter = null;

    // Components
    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;

    // Spawned Stuff
    GameObject spawnedHighlighter;

    // Variables
    Vector3 positiontoTeleportTo;

    float nextReadyTime = 0;
    bool abilitySetup = false;
    bool abilityReady;

    void Start() => StartCoroutine(OnStart());

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        enemyHealth = GetComponent<EnemyHealth>();
        enemyAI = GetComponent<EnemyAI>();
        animator = GetComponent<Animator>();
        enemyHealth.OnDeath += OnDead;
        nextReadyTime = Time.time + timeBetweenCasts;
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
                if (abilityReady && !enemyHealth.IsEnemyDead())
                {
                    StartCoroutine(Teleport());
                }
            }
        }
    }

    /// <summary>
    /// For Testing Perpose in the Inspector
    /// </summary>
    public void Cast()
    {
        // Starts a teleport directly, skipping Update's chase, casting and cooldown checks.
        StartCoroutine(Teleport());
    }

    #region On Death
    public void OnDead()
    {
        Destroy(spawnedHighlighter);
        StopAllCoroutines();
    }
    #endregion

    IEnumerator Teleport()
    {
        enemyAI.StartBossCast();
        animator.SetFloat("BossCastSpeedMultiplier", animationSpeedMulitplier);
        animator.SetTrigger("BossCast");
        // The destination is fixed here, so the target moving during the cast does not change it.
        FindRandomLokation();
        //Spawn Highlighter to warn Player
        spawnedHighlighter = Instantiate(highlighter, transform.parent);
        // The marker is parented to the boss's parent rather than the boss, so it stays on the
        // destination while the boss moves.
        spawnedHighlighter.transform.position = positiontoTeleportTo;

        nextReadyTime = Time.time + timeBetweenCasts;
        //Wait
        yield return new WaitForSeconds(castTime);
        //Teleport and Destroy highlighting 
        transform.position = positiontoTeleportTo;
        Destroy(spawnedHighlighter);
        enemyAI.FindNearestTargetToChase();
        enemyAI.DisAbleCastingState();
    }

    void FindRandomLokation()
    {
        float Offset_X = Random.Range(-teleportOffset, teleportOffset);
        float Offset_Z = Random.Range(-teleportOffset, teleportOffset);
        // Only x and z are written, so the destination's y stays at the field's default of 0. With
        // teleportOffset 3, the point lies within a 6 by 6 square centred on the target.
        positiontoTeleportTo.x = enemyAI.selectedTarget.transform.position.x + Offset_X;
        positiontoTeleportTo.z = enemyAI.selectedTarget.transform.position.z + Offset_Z;
    }
}
