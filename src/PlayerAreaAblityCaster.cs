/*
 * Deals instant damage around this object. CastAbility raises onStart, plays the sound and
 * animation, spawns the nova effect sized to explosionRadius, damages enemies in that sphere,
 * schedules the effect's removal and raises onEnd. Setup, called by PlayerAreaAbility.Initialize,
 * caches the components that CastAbility uses.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAreaAblityCaster : PlayerAbilityCaster
{
    [HideInInspector]
    public int explosionRadius;
    [HideInInspector]
    public float abilityMultiplier;
    [HideInInspector]
    public GameObject novaEffekt;
    [HideInInspector]
    public PlayerAreaAbility myAbility;

    private Animator anim;
    private CharacterStats characterStats;
    private AudioSource audioSource;

    override public event OnStart onStart;
    override public event OnEnd onEnd;

    private const string attackTrigger = "Attack";

    public void Setup()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        characterStats = GetComponentInParent<CharacterStats>();
    }

    public void CastAbility()
    {
        if (onStart != null)
        {
            onStart(transform.position);
        }
        audioSource.PlayOneShot(myAbility.aSound);
        Time.timeScale = 1;
        anim.SetTrigger(attackTrigger);
        GameObject novaGameobj = Instantiate(novaEffekt, this.transform.position, this.transform.rotation);
        // The radius is set on the shape module before Play, so the effect matches the sphere
        // checked for damage below.
        SetAbilityEffektRadius(novaGameobj);
        novaGameobj.GetComponent<ParticleSystem>().Play();
        // Only non-trigger colliders whose Rigidbody object has EnemyHealth take damage, once per
        // Rigidbody however many of its colliders are in range.
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        List<Rigidbody> hitBodies = new List<Rigidbody>();
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].isTrigger == true) { continue; }
            Rigidbody rb = colliders[i].GetComponent<Rigidbody>();
            if (!rb || hitBodies.Contains(rb)) { continue; }
            hitBodies.Add(rb);
            EnemyHealth enemyHealth = rb.GetComponent<EnemyHealth>();
            if (!enemyHealth) { continue; }
            // Damage is recomputed for each hit from the current power.
            enemyHealth.TakeDamage(CalculateDamage());
        }

        // The effect is kept for its particle duration plus five seconds.
        Destroy(novaGameobj, novaGameobj.GetComponent<ParticleSystem>().main.duration + 5);
        if (onEnd != null)
        {
            onEnd(transform.position);
        }
    }

    private void SetAbilityEffektRadius(GameObject novaGameObj)
    {
        ParticleSystem.ShapeModule ps = novaGameObj.GetComponent<ParticleSystem>().shape;
        ps.radius = explosionRadius;
    }
    private int CalculateDamage()
    {
        // Truncated: power 33 with multiplier 150 gives 49.5, returned as 49.
        return (int)(characterStats.power.GetValue() * (abilityMultiplier / 100));
    }
}
