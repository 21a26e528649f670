using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casts a self-centred blast: shows a marker on the enemy, plays the cast animation, waits
/// castTime, then damages every player inside damageRadius once.
/// </summary>
public class ExplosionCaster : EnemyAbilityCaster
{
    [Header("Explosion")]

    [HideInInspector]
    public GameObject explosionEffekt;
    [HideInInspector]
    public float percentDamageMultiplier;
    [HideInInspector]
    public float damageRadius;
    [HideInInspector]
    public EnemyAbility myAbility;

    private EnemyAI enemyAI;
    private AudioSource audioSource;
    private Animator anim;
    private GameObject spawnedHighlighter;

    //I use this constant to delay will remvoing the particle effekt on cast.
    //I do not use the particle effekt duration because I multiply it with the speed mulitplier.
    private const float delay = 10f;

    /// <summary>
    /// Components are looked up here, so the caster must already be on an enemy that has an EnemyAI
    /// and an Animator before Cast runs.
    /// </summary>
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
    }

    public override void Cast()
    {
        StartCoroutine(CastShock());
    }

    /// <summary>
    /// Stopping the coroutine before castTime ends means no damage is dealt and the marker would
    /// stay behind, so it is destroyed here too.
    /// </summary>
    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);
    }

    private IEnumerator CastShock()
    {
        //Creats the ability highlight
        spawnedHighlighter = Instantiate(highlighter, transform);
        // The marker is parented to the enemy, so it follows the enemy while the cast is winding
        // up.
        spawnedHighlighter.transform.position = transform.position;

        //Updats the animator
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        //Wait the cast time
        yield return new WaitForSeconds(castTime);

        PlayAudio();
        // The casting state is released before damage is applied, so the AI can act again on the
        // same frame the blast lands.
        enemyAI.DisAbleCastingState();

        Destroy(spawnedHighlighter);

        //Spawns the effekt and plays it
        GameObject effekt = Instantiate(explosionEffekt, transform.position, transform.rotation);
        // The prefab's own position is used as an offset from the enemy, for example a prefab at
        // (0, 1, 0) puts the effect one unit above the caster.
        effekt.transform.position = transform.position + explosionEffekt.transform.position;
        effekt.GetComponent<ParticleSystem>().Play();

        CastOverlapSphere();

        // The effect is destroyed after a fixed ten seconds rather than after the particle
        // duration, because the duration does not account for the speed multiplier.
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
        // Overlap uses the caster's current position at the moment of the blast, not its position
        // when the cast began.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, damageRadius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            //Make sure the hit objeckt is not a trigger
            if (hitColliders[i].isTrigger)
            {
                continue;
            }

            //Finds the rigidbody of the hit object
            Rigidbody player = hitColliders[i].GetComponent<Rigidbody>();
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

            // Players already at zero health are skipped so they are not damaged again.
            if (playerStats.currentHealth > 0)
            {
                // The multiplier is a plain factor here, not a percent, so power 40 with 1.5 deals
                // 60; the cast truncates any fraction.
                playerStats.TakeDamage((int)(enemyPower * percentDamageMultiplier));
            }
        }
    }
}
