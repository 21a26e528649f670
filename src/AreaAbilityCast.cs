using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the nova effect and damages every enemy inside explosionRadius in a single check at cast
/// time.
/// </summary>
public class AreaAbilityCast : MonoBehaviour
{
    //properties werden im Skript [AreaAbility] gesetzt
    [HideInInspector]public int explosionRadius;
    [HideInInspector]public float abilityMultiplier;
    [HideInInspector]public GameObject novaEffekt;
    [HideInInspector]public Ability myAbility;

    private Animator anim;
    private CharacterStats characterStats;

    private AudioSource audioSource;

    private const string attackTrigger = "Attack";

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        characterStats = GetComponentInParent<CharacterStats>();
    }

    public void CastAbility()
    {
        audioSource.PlayOneShot(myAbility.aSound);

        Time.timeScale = 1;
        anim.SetTrigger(attackTrigger);
        GameObject novaGameObj = Instantiate(novaEffekt, this.transform.position, this.transform.rotation); //Spawnt das Nova
        SetAbilityEffektRadius(novaGameObj);
        novaGameObj.GetComponent<ParticleSystem>().Play();    //spielt das Nova Effekt ab
        // The effect radius and the damage sphere use the same explosionRadius, so what is shown
        // matches what is hit.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius); //Checkt die Colliders in einem Radius
        List<Rigidbody> hitBodies = new List<Rigidbody>();
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].isTrigger)
            {
                continue;
            }

            Rigidbody rigidbody = hitColliders[i].GetComponent<Rigidbody>();
            // A rigidbody with several colliders in range is hit once.
            if (!rigidbody || hitBodies.Contains(rigidbody))
            {
                continue;
            }
            hitBodies.Add(rigidbody);

            EnemyHealth enemyHealth = rigidbody.GetComponent<EnemyHealth>();

            if (!enemyHealth)
            {
                continue;
            }

            enemyHealth.TakeDamage(CalculateDamage());
        }

        // Keeps the effect for five seconds past its duration so it does not vanish while the cast
        // animation is still holding.
        Destroy(novaGameObj, novaGameObj.GetComponent<ParticleSystem>().main.duration + 5); //zerstört das NovaEffekt zb. wenn man die Animation von dem Skill wirklich zu ende hat (Hand bleibt oben lange)
    }

    private void SetAbilityEffektRadius(GameObject novaGameObj)
    {
        ParticleSystem.ShapeModule shape = novaGameObj.GetComponent<ParticleSystem>().shape;
        shape.radius = explosionRadius;
    }

    //Calculates the AbilityDamage
    private int CalculateDamage()
    {
        // abilityMultiplier is in percent and the result is truncated, e.g. power 25 with 160
        // gives 40.
        return (int)(characterStats.power.GetValue() * (abilityMultiplier/100));
    }
}
