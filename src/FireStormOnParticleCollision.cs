/*
 * Turns fire storm particle hits into area damage: Unity calls OnParticleCollision for each object
 * the particles hit, and each collision event becomes a sphere check around its intersection
 * point. The damage and radius are the values FireStormManager writes into the public fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireStormOnParticleCollision : MonoBehaviour
{
    [SerializeField]
    private AudioClip particleExplosionSound;
    public int damage;
    private ParticleSystem firestormParticle;
    private List<ParticleCollisionEvent> collisionEvents;
    private AudioSource audioSource;
    [HideInInspector]
    public float explosionRadius = 1f;
    void Start()
    {
        firestormParticle = GetComponent<ParticleSystem>();
        // The list is reused on every call; GetCollisionEvents fills it with the current call's
        // events.
        collisionEvents = new List<ParticleCollisionEvent>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnParticleCollision(GameObject other)
    {
        firestormParticle.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < collisionEvents.Count; i++)
        {
            DealDamage(collisionEvents[i]);

            // Range with int bounds excludes the upper one, so rand is 0, 1 or 2 and the sound
            // plays on about one event in three.
            int rand = Random.Range(0, 3);

            if (rand == 0)
            {
                audioSource.PlayOneShot(particleExplosionSound);
            }
        }
    }
    private void DealDamage(ParticleCollisionEvent particleCollisionEvent)
    {
        Collider[] colliders = Physics.OverlapSphere(particleCollisionEvent.intersection, explosionRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            // Only trigger colliders count here, and each matching collider takes damage, so an
            // object with two such colliders in range is hit twice.
            if (colliders[i].isTrigger)
            {
                EnemyHealth enemyHealth = colliders[i].GetComponent<EnemyHealth>();
                if (enemyHealth != null)
                {
                    enemyHealth.TakeDamage(damage);
                }
            }
        }
    }
}
