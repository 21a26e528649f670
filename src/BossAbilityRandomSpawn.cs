/*
 * Boss ability that, on a cooldown while chasing, marks several random ground points around the
 * boss with warning highlighters and, after a cast delay, replaces each marker with a particle
 * prefab and plays a sound. Start sizes the position and highlighter arrays to spawnCount. OnStart
 * looks up the components after one second and then sets abilitySetup so Update can start polling.
 * SpawnDamageAfterTime fills randomPosition through FindRandomLokation, and both of its loops use
 * those positions by index. OnDead removes any live markers, clears the casting state and stops a
 * pending spawn.
 */
using System.Collections;
using UnityEngine;

public class BossAbilityRandomSpawn : MonoBehaviour
{
    [Header("General")]
    [SerializeField] GameObject PrefabToSpawn = null;
    [SerializeField] float timeBetweenCasts = 0;
    [SerializeField] float animationSpeed = 0;
    [SerializeField] float spawnRange = 0;
    [SerializeField] float castTime = 0;
    [Range(1,10)][SerializeField] int spawnCount = 0;
    [SerializeField] GameObject highlighter = null;

    [Header("Damage")]
    [SerializeField] float damageMulitplier = 0;
    [SerializeField] float damageRadius = 0;

    [Header("Audio")]
    [SerializeField] AudioClip abilitySound = null;

    // Components
    EnemyHealth enemyHealth;
    EnemyAI enemyAI;
    Animator animator;
    AudioSource audioSource;

    /// <summary>
    /// Absolute game time after which Update may start the next cast. It is set one full cooldown
    /// ahead at setup and again at the start of each cast.
    /// </summary>
    float nextReadyTime = 0;
    bool abilityReady;
    bool abilitySetup = false;

    // Spawned Teiles
    GameObject[] spawnedHighlighter;
    Vector3[] randomPosition;

    #region Start / Update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Both arrays hold spawnCount entries and are indexed together: slot i of randomPosition
        // is where marker i and, later, prefab i appear.
        randomPosition = new Vector3[spawnCount];
        spawnedHighlighter = new GameObject[spawnCount];
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        // Until this delay ends the component references are unset, and Update does nothing
        // because abilitySetup is still false.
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
                    StartCoroutine(SpawnDamageAfterTime());
                }
            }
        }
    }
    #endregion

    void OnDead()
    {
        for (int i = 0; i < spawnCount; i++)
        {
            Destroy(spawnedHighlighter[i]);
        }
        enemyAI.DisAbleCastingState();
        StopAllCoroutines();
    }

    IEnumerator SpawnDamageAfterTime()
    {
        enemyAI.StartBossCast();
        animator.SetFloat("BossCastSpeedMultiplier", animationSpeed);
        animator.SetTrigger("BossCast");

        for (int i = 0; i < spawnCount; i++)
        {
            FindRandomLokation(i);
            //Spawn Highlighter to warn Player
            spawnedHighlighter[i] = Instantiate(highlighter, randomPosition[i], Quaternion.identity);
            spawnedHighlighter[i].transform.position = randomPosition[i];
        }

        // The cooldown is set at cast start, so it includes castTime: with timeBetweenCasts 8 and
        // castTime 2, the next cast may begin 8 s after this one began, or 6 s after the spawn. It
        // also makes Update's time check fail from the next frame on, so a second coroutine cannot
        // start mid-cast.
        nextReadyTime = Time.time + timeBetweenCasts;
        // Wait for it....
        yield return new WaitForSeconds(castTime);
        PlayAudio();
        for (int i = 0; i < spawnCount; i++)
        {
            //Destroy highlighting and spawn the prefab
            Destroy(spawnedHighlighter[i]);
           GameObject spawned =  Instantiate(PrefabToSpawn, randomPosition[i], Quaternion.identity);
            spawned.transform.position = randomPosition[i];
            spawned.GetComponent<ParticleSystem>().Play();
        }
                enemyAI.DisAbleCastingState();
    }

    void PlayAudio()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(abilitySound);
        }
    }

    void FindRandomLokation(int index)
    {
        float Offset_X = Random.Range(-spawnRange, spawnRange);
        float Offset_Z = Random.Range(-spawnRange, spawnRange);
        // Offsets are drawn separately per axis, so the points fill a square of side 2 ×
        // spawnRange at height 0.1, not a circle. With spawnRange 5, a corner lies about 7.07
        // units from the boss, outside the gizmo sphere.
        randomPosition[index] = new Vector3(transform.position.x + Offset_X, 0.1f, transform.position.z + Offset_Z);
    }

    #region Radius Check
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawWireSphere(transform.position, spawnRange);
    }
    #endregion
}
