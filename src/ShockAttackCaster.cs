using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hits a circle around where the target stood, stunning and then damaging every living player
/// inside it.
/// </summary>
public class ShockAttackCaster : EnemyAbilityCaster
{
    [HideInInspector]
    public GameObject shockEffekt;
    [HideInInspector]
    public float shockRadius;
    [HideInInspector]
    public float shockDuration;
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

    //I use this constant to delay will remvoing the particle effekt on cast.
    //I do not use the particle effekt duration because I multiply it with the speed mulitplier.
    private const float DELAY = 10f;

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

    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);
    }

    private IEnumerator CastShock()
    {
        //Sparar målets position
        target = enemyAI.selectedTarget;
        // Target position is read once, so the shock lands where the target was at cast start; a
        // missing selectedTarget throws here.
        targetPosition = target.transform.position;

        //Spawnar highlightern
        spawnedHighlighter = Instantiate(highlighter, targetPosition, highlighter.transform.rotation);
        spawnedHighlighter.transform.position = targetPosition;

        //Startar cast animationen
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);

        // Casting state is released before the shock lands, like the other area casts.
        enemyAI.DisAbleCastingState();

        //Ta bort highlight
        Destroy(spawnedHighlighter);

        PlayAudio();

        //Spawnar shock effekten
        GameObject effekt = Instantiate(shockEffekt, targetPosition, shockEffekt.transform.rotation);
        // The prefab position acts as an offset from the strike point, for example raising the
        // visual above the ground.
        effekt.transform.position = targetPosition + shockEffekt.transform.position;

        effekt.GetComponent<ParticleSystem>().Play();

        CastOverlapSphere();

        Destroy(effekt, DELAY);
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
        Collider[] hitColliders = Physics.OverlapSphere(targetPosition, shockRadius);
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

            if (playerStats.currentHealth > 0)
            {
                //Stuns the player for the shock duration and deals damage
                StunPlayer stunPlayer = playerStats.gameObject.AddComponent<StunPlayer>();
                // Initialize comes before setting the duration, so the duration assigned next is
                // the one StartStunningPlayer uses.
                stunPlayer.Initialize();

                stunPlayer.stunDuration = shockDuration;
                stunPlayer.StartStunningPlayer();

                // Damage is a plain factor: power 30 with 1.2 gives 36.
                playerStats.TakeDamage((int)(enemyPower * damageMultiplier));
            }
        }
    }
}
