/*
 * Applies a projectile's damage when it touches a non-trigger collider that has a Rigidbody and a
 * Player, then raises OnDamageDealt and destroys the projectile 0.05 seconds later. Trigger
 * colliders are ignored.
 */
using UnityEngine;

public class ProjectileDamage : MonoBehaviour
{
    [HideInInspector]
    public int damage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().isTrigger)
            return;

        if (other.CompareTag("Wall"))
        {
            // Destroy(this) removes this component rather than the GameObject, and takes effect
            // after the current frame.
            Destroy(this);
        }

       if(other.GetComponent<Rigidbody>() == null) { return; }

        if(other.GetComponent<Player>() != null && !other.GetComponent<Collider>().isTrigger)
        {
            CharacterStats otherHealth = other.GetComponent<CharacterStats>();

            if (otherHealth != null)
            {

                // Goes through CharacterStats.TakeDamage, so the target's armor reduction applies.
                otherHealth.TakeDamage(damage);

            }
           
            if (OnDamageDealt != null)
            {
                OnDamageDealt();
            }

            Destroy(gameObject,0.05f);
        }

    }
    public event System.Action OnDamageDealt;
}
