/*
 * Drops a delayed strike on the spot where the enemy's selected target stood when the cast began.
 * The coroutine marks that spot with a highlighter, plays the cast animation and waits castTime.
 * It then plays the sound, ends the casting state, swaps the highlighter for the explosion effect
 * and damages living players inside explosionRadius. The position is kept in a field so that
 * CastOverlapSphere reuses it. Die stops the coroutine and removes any highlighter, so a caster
 * killed mid-cast deals no damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMeteorCaster : EnemyAbilityCaster
{
    [HideInInspector]
    public GameObject explosionEffekt;
    [HideInInspector]
    public float explosionRadius;
    [HideInInspector]
    public float damageMultiplier;
    [HideInInspector]
    public EnemyAbility myAbility;

    private EnemyAI enemyAI;
    private GameObject target;
    private Animator anim;
    private GameObject spawnedHighlighter;
    private Vector3 targetPosition;
    private AudioSource audioSource;

    /// <summary>
    /// The number of seconds before the spawned explosion object is destroyed, independent of its
    /// particle duration.
    /// </summary>
    private const float delay = 10f;

    private void Start()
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
        StartCoroutine(CastMeteor());
    }

    private IEnumerator CastMeteor()
    {
        //Sparar målets position
        target = enemyAI.selectedTarget;
        // The position is copied only once, so a target that moves during castTime escapes the
        // blast.
        targetPosition = target.transform.position;

        //Spawnar highlightern
        spawnedHighlighter = Instantiate(highlighter, targetPosition, Quaternion.identity);
        spawnedHighlighter.transform.position = targetPosition;

        //Startar cast animationen
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);

        PlayAudio();
        enemyAI.DisAbleCastingState();

        //Ta bort highlight
        Destroy(spawnedHighlighter);

        //Spawnar explosions effekten
        GameObject effekt = Instantiate(explosionEffekt, targetPosition, Quaternion.identity);
        effekt.transform.position = targetPosition;

        effekt.GetComponent<ParticleSystem>().Play();

        CastOverlapSphere();

        Destroy(effekt, delay);
    }

    private void PlayAudio()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(myAbility.aSound);
        }
    }

    private void CastOverlapSphere()
    {
        Collider[] hitColliders = Physics.OverlapSphere(targetPosition, explosionRadius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            //Make sure the hit objeckt is not a trigger
            if (hitColliders[i].isTrigger)
            {
                continue;
            }

            //Finds the rigidbody of the hit object
            Rigidbody player = hitColliders[i].GetComponent<Rigidbody>();
            // Only colliders whose own object has a Rigidbody count, and the PlayerStats lookup is
            // made on that same object.
            if (!player)
            {
                continue;
            }

            //Adds damage to every player in range
            PlayerStats playerStats = player.GetComponent<PlayerStats>();
            if (!playerStats)
            {
                continue;
            }

            if (playerStats.currentHealth > 0)
            {
                // Power 20 with a multiplier of 1.5 gives 30. The int cast truncates the product
                // toward zero.
                playerStats.TakeDamage((int)(enemyPower * damageMultiplier));
            }
        }
    }
}
