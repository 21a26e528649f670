/*
 * Boss ability that, on a cooldown while chasing, picks a random player and marks them with a
 * highlighter that follows them. After castTime it plays a stun effect on that player, adds a
 * StunPlayer component if they still have health, and makes the boss chase them. OnStart caches
 * the tagged players and components after one second and then enables Update. OnDead removes a
 * pending highlighter and stops the cast.
 */
using System.Collections;
using UnityEngine;

public class BossStun : MonoBehaviour
{
    [Header("BossStun")]
    [SerializeField] GameObject stunEffekt = null;
    [SerializeField] float stunDuration = 0;
    [SerializeField] float timeBetweenCasts = 0;
    [SerializeField] float animationSpeedMulitplier = 0;
    [SerializeField] float castTime = 0;

    [Header("Highlighter")]
    [SerializeField] GameObject highlighter = null;

    // Components
    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    GameObject[] players;
    Animator animator;
    // Spawned Stuff
    GameObject spawnedHighlighter;

    float nextReadyTime = 0;
    bool abilitySetup = false;
    bool abilityReady;
    /// <summary>
    /// Seconds the stun effect object lives before it is destroyed.
    /// </summary>
    const float DELAY = 10;

    #region Start / Update
    void Start() => StartCoroutine(OnStart());

    IEnumerator OnStart()
    {
        yield return new WaitForSeconds(1f);
        players = GameObject.FindGameObjectsWithTag("Player");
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
                    StartCoroutine(StunAndChase());
                }
            }
        }
    }
    #endregion

    void OnDead()
    {
        Destroy(spawnedHighlighter);
        StopAllCoroutines();
    }

    IEnumerator StunAndChase()
    {
        enemyAI.StartBossCast();
        animator.SetFloat("BossCastSpeedMultiplier", animationSpeedMulitplier);
        animator.SetTrigger("BossCast");
        // Select a random Player
        int selectedPlayerIndex = Random.Range(0, players.Length);
        GameObject selectedPlayer = players[selectedPlayerIndex];

        //Spawn Highlighter to warn Player
        spawnedHighlighter = Instantiate(highlighter, selectedPlayer.transform);
        // The highlighter was created as a child of the player so it stays on them while they move
        // during the cast; this line places it at their position.
        spawnedHighlighter.transform.position = selectedPlayer.transform.position;

        // The cooldown counts from cast start and is moved ahead before the wait, so Update's time
        // check fails for the whole cast.
        nextReadyTime = Time.time + timeBetweenCasts;

        // Wait for it....
        yield return new WaitForSeconds(castTime);

        //Destroy highlighting and apply Stun
        Destroy(spawnedHighlighter);

        // The position is read after the wait, so the effect lands where the player is now, not
        // where they were marked.
        GameObject effekt = Instantiate(stunEffekt, selectedPlayer.transform.position, Quaternion.identity);
        // The prefab's own stored position serves as an offset: a prefab at (0, 2, 0) places the
        // effect 2 units above the player.
        effekt.transform.position = selectedPlayer.transform.position + stunEffekt.transform.position;
        effekt.GetComponent<ParticleSystem>().Play();
        StunPlayer(selectedPlayer);
        Destroy(effekt, DELAY);
        enemyAI.SetTarget(selectedPlayer,true);
        enemyAI.DisAbleCastingState();
    }

    void StunPlayer(GameObject selectedPlayer)
    {
        PlayerStats t = selectedPlayer.GetComponent<PlayerStats>();
        // A player at zero health or below gets no stun component, but the effect, the retargeting
        // and the casting reset still happen.
        if (t.currentHealth > 0)
        {
            // A new component is added for each stun. Initialize runs before the duration is set,
            // and the stun is started last.
            StunPlayer stun = t.gameObject.AddComponent<StunPlayer>();
            stun.Initialize();
            stun.stunDuration = stunDuration;
            stun.StartStunningPlayer();
        }
    }
}
