using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires a particle arc from the enemy whose particles each deal damage; optionally holds the enemy
/// in place until emission ends.
/// </summary>
public class ArcAttackCaster : EnemyAbilityCaster
{
    [HideInInspector]
    public GameObject arcAttack;

    [HideInInspector]
    public float percentDamageMultiplier;
    [HideInInspector]
    public bool isStationary;

    private EnemyAI enemyAI;
    private Animator anim;
    private GameObject spawnedHighlighter;
    private GameObject effekt;

    //I use this constant to delay will remvoing the particle effekt on cast.
    //I do not use the particle effekt duration because I multiply it with the speed mulitplier.
    private const float delay = 10f;

    private void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
    }

    public override void Cast()
    {
        StartCoroutine(CastArcAttack());
    }

    /// <summary>
    /// Disabling emission stops new damaging particles but lets those already in flight finish, so
    /// the arc does not vanish at once.
    /// </summary>
    public override void Die()
    {

        StopAllCoroutines();
        Destroy(spawnedHighlighter);

        //Stops the effect of damaging if enemy is dead
        if (effekt != null)
        {
            // Finds the child particle system in effect
            ParticleSystem childParticleSystem = effekt.GetComponentInChildren<ParticleSystem>();
            var emission = childParticleSystem.emission;

            //Stops spewing out projectiles
            emission.enabled = false;
            Destroy(effekt, delay);
        }
    }

    private IEnumerator CastArcAttack()
    {
        //Spawnar highlightern
        spawnedHighlighter = Instantiate(highlighter, transform.position, transform.rotation);
        spawnedHighlighter.transform.position = transform.position;

        //Spawns cast animation
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        //Delays attack
        yield return new WaitForSeconds(castTime);

        //Destroy highlighter
        Destroy(spawnedHighlighter);

        //Spawns the effect
        effekt = Instantiate(arcAttack, transform.position, transform.rotation);
        // Moving the effect to the enemy's parent keeps it from following or dying with the enemy,
        // which is why Die stops its emission and removes it after the delay.
        effekt.transform.SetParent(transform.parent);

        //Translate the effect to start from offset adjusted from SO
        effekt.transform.position = transform.position + arcAttack.transform.position;

        //Rotates effect towards target
        effekt.transform.rotation = transform.rotation;

        //Calculate the damage of particle and set it to the effects script
        effekt.GetComponentInChildren<EnemyParticleDamage>().damage = (int)(enemyPower * (percentDamageMultiplier / 100));

        //Starts spewing out projectiles
        effekt.GetComponentInChildren<ParticleSystem>().Play();

        //If the enemy is stationary during the attack, wait until the projectile are done spewing out of the enemy.
        if (isStationary)
        {
            // A stationary caster stays in the casting state for the full particle duration;
            // otherwise it leaves that state at once.
            yield return new WaitForSeconds(effekt.GetComponentInChildren<ParticleSystem>().main.duration);
        }

        //Destroy the enemies effect
        Destroy(effekt, delay);

        //Changes away from the casting state
        enemyAI.DisAbleCastingState();
    }
}
