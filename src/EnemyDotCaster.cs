/*
 * Damage-over-time ability. Cast marks one or more ground points with highlighters and plays the
 * cast animation. After castTime, each marker is replaced by a dotEffekt object whose
 * EnemyDotDamager is given damage, duration and radius. The target is a random player when
 * randomTarget is set, otherwise every player when allHerosTarget is set, otherwise the AI's
 * selected target. Players are cached once in Start and set the size of the all-players arrays,
 * and positions are fixed at cast start.
 */
using System.Collections;
using UnityEngine;

public class EnemyDotCaster : EnemyAbilityCaster
{

    // Components
    EnemyAI enemyAI;
    Animator anim;
    GameObject spawnedHighlighter;

    //Dot Effect
    [HideInInspector]
    public GameObject dotEffekt;
    [HideInInspector]
    public float explosionRadius;
    [HideInInspector]
    public float damageMultiplier;
    [HideInInspector]
    public float duration;
    [HideInInspector]
    public bool randomTarget;
    [HideInInspector]
    public bool allHerosTarget;

    // Variables
    [HideInInspector]
    public EnemyAbility myAbility;
    private Vector3 targetPosition;
    GameObject[] allHighlighter;
    Vector3[] allTargets;
    AudioSource audioSource;

    GameObject[] players;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
        players = GameObject.FindGameObjectsWithTag("Player");
        // Sized to the players found here; the all-players branches index these arrays by player.
        allTargets = new Vector3[players.Length];
        allHighlighter = new GameObject[players.Length];


    }

    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);
        for (int i = 0; i < allHighlighter.Length; i++)
        {
            Destroy(allHighlighter[i]);
        }
    }

    public override void Cast()
    {
        StartCoroutine(CastDot());
    }


    IEnumerator CastDot()
    {
        // randomTarget is checked first and wins when both flags are set; the test after the wait
        // keeps the same order.
        if (randomTarget)
        {
            int index = Random.Range(0, players.Length);
            GameObject player = players[index];
            targetPosition = player.transform.position;
            spawnedHighlighter = Instantiate(highlighter, targetPosition, Quaternion.identity);
            spawnedHighlighter.transform.position = targetPosition;
        }
        else if (allHerosTarget)
        {
            for (int i = 0; i < players.Length; i++)
            {
                allTargets[i] = players[i].transform.position;
                allHighlighter[i] = Instantiate(highlighter, allTargets[i], Quaternion.identity);
                allHighlighter[i].transform.position = allTargets[i];
            }
        }
        else
        {
            targetPosition = enemyAI.selectedTarget.transform.position;
            spawnedHighlighter = Instantiate(highlighter, targetPosition, Quaternion.identity);
            spawnedHighlighter.transform.position = targetPosition;
        }
       
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        yield return new WaitForSeconds(castTime);

        PlayAudio();
        // The casting state is cleared right after the wait, before the effects spawn.
        enemyAI.DisAbleCastingState();
        if (allHerosTarget && !randomTarget)
        {
            for (int i = 0; i < players.Length; i++)
            {
                Destroy(allHighlighter[i]);
                GameObject dotE = Instantiate(dotEffekt, allTargets[i], Quaternion.identity);
                dotE.transform.position = allTargets[i];
                dotE.GetComponent<ParticleSystem>().Play();
                // The damager's fields are set right after Instantiate, before its Start reads
                // duration, so the values are in place when it begins.
                EnemyDotDamager dot = dotE.GetComponent<EnemyDotDamager>();
                // Damage per tick is enemyPower times damageMultiplier: power 40 with a multiplier
                // of 0.5 gives 20.
                dot.damage = enemyPower * damageMultiplier;
                dot.duration = duration;
                dot.explosionRadius = explosionRadius;
            }
        }
        else
        {
            Destroy(spawnedHighlighter);
            GameObject dotE = Instantiate(dotEffekt, targetPosition, Quaternion.identity);
            dotE.transform.position = targetPosition;
            dotE.GetComponent<ParticleSystem>().Play();
            EnemyDotDamager dot = dotE.GetComponent<EnemyDotDamager>();
            dot.damage = enemyPower * damageMultiplier;
            dot.duration = duration;
            dot.explosionRadius = explosionRadius;
        }
        
    }

    void PlayAudio()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(myAbility.aSound);
        }
    }
}
