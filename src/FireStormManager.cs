/*
 * Configures a spawned fire storm at Start: it finds the "Player"-tagged object whose CharakterID
 * matches charID, copies damage multiplier, explosion radius and duration from that player's
 * PlayerAbilityFireStormCaster, and pushes them into the sibling FireStormOnParticleCollision and
 * ParticleSystem. If no player matches, nothing is copied and the particle system is not played
 * here.
 */
using UnityEngine;

public class FireStormManager : MonoBehaviour
{
    public CharakterID charID;
    [HideInInspector]
    public float damageMultiplier;
    [HideInInspector]
    public float abilityDuration;
    private FireStormOnParticleCollision particleDamage;
    private CharacterStats characterStats;
    void Start()
    {
        particleDamage = gameObject.GetComponent<FireStormOnParticleCollision>();
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            Player player = players[i].GetComponent<Player>();
            if (player.GetCharID() == charID)
            {
                PlayerAbilityFireStormCaster abilityCaster = players[i].GetComponentInChildren<PlayerAbilityFireStormCaster>();
                characterStats = players[i].GetComponent<CharacterStats>();
                damageMultiplier = abilityCaster.damageMultiplier;
                // Damage is computed once here and truncated to int; CalculateDamage needs
                // characterStats and damageMultiplier, which are set just above.
                particleDamage.damage = (int)CalculateDamage();
                particleDamage.explosionRadius = abilityCaster.explosionRadius;
                abilityDuration = abilityCaster.abilityDuration;
                SetAbilityDuration();
                // Only the first matching player is used.
                break;
            }
        }
    }

    private void SetAbilityDuration()
    {
        ParticleSystem fireStormParticle = gameObject.GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = fireStormParticle.main;
        // MainModule is a struct wrapper whose setters write to the particle system itself, so
        // this assignment takes effect before Play runs.
        main.duration = abilityDuration;
        fireStormParticle.Play();
    }

    private float CalculateDamage()
    {
        // Power scaled by the multiplier as a percentage: power 40 and multiplier 150 give 60.
        return characterStats.power.GetValue() * (damageMultiplier / 100);
    }
}
