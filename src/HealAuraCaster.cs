using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a healing aura on the enemy that heals every nearby enemy on a fixed interval until the
/// caster dies.
/// </summary>
public class HealAuraCaster : EnemyAbilityCaster
{
    [HideInInspector]
    public GameObject healAura;
    [HideInInspector]
    public float percentageHealOfPower;
    [HideInInspector]
    public float healEverySecond;
    [HideInInspector]
    public float healRadius;
    [HideInInspector]
    public EnemyAbility myAbility;

    private EnemyAI enemyAI;
    private AudioSource audioSource;

    //I use this constant to delay will remvoing the particle effekt on cast.
    //I do not use the particle effekt duration because I multiply it with the speed mulitplier.
    private const float delay = 10f;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        enemyAI = GetComponent<EnemyAI>();
    }

    public override void Cast()
    {
        StartCoroutine(AktiveHealAura());
    }

    /// <summary>
    /// Without stopping the coroutine, the loop would keep reaching for the aura after it has been
    /// destroyed with the enemy.
    /// </summary>
    public override void Die()
    {
        //StopAllCoroutines() prevents GameObject VFX_HealAura(Clone)_1 has been destroyed, but you are still trying to access it.
        //The aura no longer should heal enemies when the caster is dead and thus it is not so crucial that the destruction of it is included in this method.
        StopAllCoroutines();
    }

    private IEnumerator AktiveHealAura()
    {
        //Instantiate a spawnedHealAura as a child to enemy
        GameObject spawnedHealAura = Instantiate(healAura, transform);

        //Plays the particle effect of the healing Aura.
        spawnedHealAura.GetComponent<ParticleSystem>().Play();

        // The casting state is released at once, because this ability has no wind-up and keeps
        // running in the background.
        enemyAI.DisAbleCastingState();

        //Calls the CastOverlapSphere method in a loop
        while(true)
        {
            CastOverlapSphere();
            yield return new WaitForSeconds(healEverySecond);
        }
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
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, healRadius);
        List<Rigidbody> hitBodies = new List<Rigidbody>();
        for (int i = 0; i < hitColliders.Length; i++)
        {
            //Make sure the hit objeckt is not a trigger
            if (hitColliders[i].isTrigger)
            {
                continue;
            }

            //Finds the rigidbody of the hit object
            Rigidbody allyEnemy = hitColliders[i].GetComponent<Rigidbody>();
            // A rigidbody with several colliders in range is healed once.
            if (!allyEnemy || hitBodies.Contains(allyEnemy))
            {
                continue;
            }
            hitBodies.Add(allyEnemy);

            //Find enemy health component for the match
            EnemyHealth enemyHealth = allyEnemy.GetComponent<EnemyHealth>();
            if (!enemyHealth)
            {
                continue;
            }

            //Heals the enemy
            enemyHealth.Heal((int)(enemyPower * percentageHealOfPower));
        }
    }
}
