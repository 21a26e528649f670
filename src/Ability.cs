using UnityEngine;

/// <summary>
/// Base asset of the 1.0 abilities and the enemy abilities: Initialize adds the caster to the
/// object, TriggerAbility casts it.
/// </summary>
public abstract class Ability : ScriptableObject
{
    [Header("Ability")]
    public AudioClip aSound; //played by the caster when it casts
    public int abilityLevel; //the 1.0 abilities scale their stats by it
    public float baseCoolDown; //seconds EnemyAI waits between two casts

    public abstract void Initialize(GameObject obj);
    public abstract void TriggerAbility();
}
