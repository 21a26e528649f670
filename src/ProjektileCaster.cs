/*
 * Fires the projectile ability. Start spawns one instance of the projectile prefab as a child,
 * writes the damage and blast radius into every ProjektileAbilityDamage inside it, then removes
 * the emitters beyond the level's projectile count. ShootParticles plays the sound and attack
 * animation and starts the first particle system at the end of the frame. Damage is computed once
 * at Start from the power at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjektileCaster : MonoBehaviour
{
    //properties werden im Skript [ProjektileAbility] gesetzt
    [HideInInspector]public GameObject projektilePrefab;
    [HideInInspector]public float damageMultiplier;
    [HideInInspector]public int abilityLevel;
    [HideInInspector]public float explosionRadius;
    [HideInInspector]public int at8ProjectileCount;
    [HideInInspector]public int atMaxProjectileCount;
    [HideInInspector]public int baseProjectileCount = 1;
    [HideInInspector]public Ability myAbility;


    private int projektileCount; 

    private ParticleSystem[] projektileParticle;
    private ProjektileAbilityDamage[] projektileDamage;

    private CharacterStats characterStats; 
    private Animator anim;
    private Transform[] shootTransforms; //werden für unterschiedliche Rotationen gebracht

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        characterStats = GetComponentInParent<CharacterStats>();
        anim = GetComponentInParent<Animator>();

        GameObject projektile = Instantiate(projektilePrefab, transform);
        projektile.transform.SetParent(transform);

        projektileParticle = projektile.GetComponentsInChildren<ParticleSystem>();
        projektileDamage = projektile.GetComponentsInChildren<ProjektileAbilityDamage>();

        for (int i = 0; i < projektileDamage.Length; i++)
        {
            // Example: power 50 and damageMultiplier 120 give 50 * 1.2 = 60, truncated later by
            // ProjektileAbilityDamage.
            projektileDamage[i].damage = CalculateDamage();
            projektileDamage[i].explosionRadius = explosionRadius;
        }
        SetProjektileCount();
    }

    public void ShootParticles()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        audioSource.PlayOneShot(myAbility.aSound);

        Time.timeScale = 1;
        anim.SetTrigger("Attack");
        yield return new WaitForEndOfFrame();
        projektileParticle[0].Play(); //nach der statement die entsprechende Anzahl an Projektilen spielt
    }

    //Calculates projektiles that will be spawned by upgrade
    private void SetProjektileCount()
    {
        // Level 15 keeps all emitters; levels 8 to 14 keep at8ProjectileCount; lower levels keep
        // baseProjectileCount.
        if (abilityLevel == 15)
        {
            projektileCount = atMaxProjectileCount;
        }
        else if (abilityLevel >= 8)
        {
            projektileCount = at8ProjectileCount;
            // Destroys the damage objects from index projektileCount up to atMaxProjectileCount -
            // 1, so the prefab needs at least atMaxProjectileCount of them; with at8 3 and max 5,
            // indices 3 and 4 go.
            for (int i = projektileCount; i < atMaxProjectileCount; i++)
            {
                Destroy(projektileDamage[i].gameObject);
            }
        }
        else
        {
            projektileCount = baseProjectileCount;
            for (int i = projektileCount; i < atMaxProjectileCount; i++)
            {
                Destroy(projektileDamage[i].gameObject);
            }
        }
    }

    //Calculates the AbilityDamage
    private float CalculateDamage()
    {
        return characterStats.power.GetValue() * (damageMultiplier / 100);
    }
}
