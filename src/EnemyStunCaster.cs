/*
 * Enemy stun cast. Cast runs a coroutine that marks the chosen target's current position with a
 * highlighter and plays the cast animation. After castTime it ends the casting state, plays the
 * ability sound and spawns the stun particle effect at that spot. It then stuns each living player
 * found within stunRadius. Die stops the coroutine and removes the highlighter.
 */
using System.Collections;
using UnityEngine;

public class EnemyStunCaster : EnemyAbilityCaster
{
    [HideInInspector] public GameObject stunEffekt;
    [HideInInspector] public float stunRadius;
    [HideInInspector] public float stunDuration;
    [HideInInspector] public EnemyAbility myAbility;
    EnemyAI enemyAI;
    GameObject target;
    Animator anim;
    GameObject spawnedHighlighter;
    Vector3 targetPosition;
    AudioSource audioSource;
    const float DELAY = 10f;


    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
    }

    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);
    }
    public override void Cast()
    {
        StartCoroutine(CastStun());
    }

    IEnumerator CastStun()
    {
        target = enemyAI.selectedTarget;
        // The position is captured once, so the stun lands where the target stood when the cast
        // began, even if it moves during castTime.
        targetPosition = target.transform.position;

        spawnedHighlighter = Instantiate(highlighter, targetPosition, Quaternion.identity);
        spawnedHighlighter.transform.position = targetPosition;

        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);
        enemyAI.DisAbleCastingState();

        Destroy(spawnedHighlighter);

        PlayAudio();

        GameObject effekt = Instantiate(stunEffekt, targetPosition, Quaternion.identity);
        // The prefab's own position serves as an offset from the target point.
        effekt.transform.position = targetPosition + stunEffekt.transform.position;
        effekt.GetComponent<ParticleSystem>().Play();

        CastOverlapSphere();

        // The effect object is removed 10 seconds after it spawns.
        Destroy(effekt, DELAY);
    }

    void PlayAudio()
    {
        // The sound is skipped when the enemy has no AudioSource.
        if (audioSource != null)
        {
            audioSource.PlayOneShot(myAbility.aSound);
        }
    }

    void CastOverlapSphere()
    {
        Collider[] colliders = Physics.OverlapSphere(targetPosition, stunRadius);
        foreach (var hitCollider in colliders)
        {
            // Only non-trigger colliders count, and only when their object has both a Rigidbody
            // and PlayerStats and health above zero.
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
                // Each hit player gets its own StunPlayer. Initialize must come first so its
                // animator and speed manager are found. stunDuration must be set before
                // StartStunningPlayer, because the coroutine reads it when it starts.
                StunPlayer stunner = hitPlayer.gameObject.AddComponent<StunPlayer>();
                stunner.Initialize();
                stunner.stunDuration = stunDuration;
                stunner.StartStunningPlayer();
            }
        }
    }
}
