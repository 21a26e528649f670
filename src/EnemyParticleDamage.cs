using UnityEngine;

/// <summary>
/// Sits on an enemy's attack particle; damage is set by EnemyParticleAttack or ArcAttackCaster.
/// </summary>
public class EnemyParticleDamage : MonoBehaviour
{
    [HideInInspector] public int damage;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only characters with health left are hit; the hit plays the particle's AudioSource, whose
    /// clip EnemyParticleAttack picks from the player-hitting clips.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        CharacterStats characterStats = other.GetComponent<CharacterStats>();
        if (characterStats != null && characterStats.currentHealth > 0)
        {
            characterStats.TakeDamage(damage);
            audioSource.Play();
        }
    }
}
