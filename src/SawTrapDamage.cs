/*
 * Deals a fixed hit to any living character whose non-trigger collider enters the trap; damage is
 * truncated to int, so 12.7 deals 12.
 */
using UnityEngine;

public class SawTrapDamage : MonoBehaviour
{
    [SerializeField]private float damage;
    private void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger)
        {
            return;
        }
        var characterHealth = other.GetComponent<CharacterStats>();
        if (characterHealth != null && characterHealth.currentHealth > 0 )
        {
            characterHealth.TakeDamage((int) damage);
        }
    }
}
