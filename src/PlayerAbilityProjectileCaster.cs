/*
 * Fires a pre-built projectile effect. Setup instantiates projektilePrefab under this object,
 * writes damage and radius into every ProjektileAbilityDamage in it and destroys the particle
 * systems beyond projectileAmount. ShootParticles then runs a coroutine that plays the sound and
 * animation, raises onStart, waits to the end of the frame, plays the first particle system and
 * raises onEnd. Setup must run after the public fields are set and before any shot.
 */
using System.Collections;
using UnityEngine;

public class PlayerAbilityProjectileCaster : PlayerAbilityCaster
{
    [HideInInspector]
    public GameObject projektilePrefab;
    [HideInInspector]
    public float damageMultiplier;
    [HideInInspector]
    public int abilityLevel;
    [HideInInspector]
    public float explosionRadius;
    [HideInInspector]
    public int projectileAmount = 1;
    [HideInInspector]
    public PlayerAbility myAbility;

    private ParticleSystem[] projektileParticle;
    private ProjektileAbilityDamage[] projektileDamage;
    private CharacterStats characterStats;
    private Animator anim;
    private Transform[] shootTransforms;
    private AudioSource audioSource;

    override public event OnStart onStart;
    override public event OnEnd onEnd;

    public void Setup()
    {
        audioSource = GetComponent<AudioSource>();
        characterStats = GetComponentInParent<CharacterStats>();
        anim = GetComponentInParent<Animator>();
        GameObject prefab = Instantiate(projektilePrefab, transform);
        prefab.transform.SetParent(this.transform);
        projektileDamage = prefab.GetComponentsInChildren<ProjektileAbilityDamage>();

        for (int i = 0; i < projektileDamage.Length; i++)
        {
            // Damage is computed once at Setup, so later power changes have no effect until Setup
            // runs again.
            projektileDamage[i].damage = CalculateDamage();
            projektileDamage[i].explosionRadius = explosionRadius;
        }

        SetProjektileCount();
    }

    public void ShootParticles()
    {
        StartCoroutine(Shoot());
    }

    private IEnumerator Shoot()
    {
        audioSource.PlayOneShot(myAbility.aSound);
        Time.timeScale = 1;
        anim.SetTrigger("Attack");
        if (onStart != null)
        {
            onStart(this.transform.position);
        }
        // The particles start at the end of the frame, after onStart and the animation trigger.
        yield return new WaitForEndOfFrame();
        // Only the first system is played directly; ParticleSystem.Play also plays child systems
        // by default.
        projektileParticle[0].Play();
        if (onEnd != null)
        {
            onEnd(this.transform.position);
        }
    }
    private void SetProjektileCount()
    {
        projektileParticle = new ParticleSystem[projektileDamage.Length];

        for (int i = 0; i < projektileDamage.Length; i++)
        {
            projektileParticle[i] = projektileDamage[i].GetComponent<ParticleSystem>();
        }

        for (int i = 0; i < projektileParticle.Length; i++)
        {
            // Keeps the first projectileAmount systems: with three systems and an amount of 1,
            // indices 1 and 2 are destroyed, and their entries remain in the array.
            if (i >= projectileAmount)
            {
                Destroy(projektileParticle[i].gameObject);
            }
        }
    }

    private float CalculateDamage()
    {
        // Power 40 with multiplier 150 gives 60; unlike the area caster, the result is not
        // truncated.
        return characterStats.power.GetValue() * (damageMultiplier / 100);
    }
}
