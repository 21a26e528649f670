/*
 * Player ability asset that places a prefab where the player taps the ground. Initialize computes
 * the level-scaled damage multiplier and duration, adds an InstatiateAtLokation component to the
 * given object and copies these values onto it. TriggerAbility then arms that component so it
 * waits for the tap.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/InstantiateAbility")]
public class InstantiateAbility : Ability
{

    [Header("Specific Ability Stats")]
    public float damageMultiplierInPercent;
    public float damagePerLevelInPercent;
    public float shootRate;
    public float abilityRadius;
    public float abilityDuration;

    [Header("Duration Specific")]
    public bool calculateDuration;
    public int neededLevelToCalculateDuration;
    public float durationPerLevel;

    [Header("Prefab to Spawn")]
    public Vector3 abilityOffset;
    public GameObject prefabToSpawn;


    InstatiateAtLokation caster;
    float calculatedDamageMulitplier;
    
    
    public override void Initialize(GameObject obj)
    {
        CalculateDamageMultiplier();

        // Each call adds a new component and points caster at the newest one.
        caster = obj.AddComponent<InstatiateAtLokation>();
        caster.damageMulitplier = calculatedDamageMulitplier;
        caster.abilityRadius = abilityRadius;
        caster.thingToSpawn = prefabToSpawn;
        caster.abilityLevel = abilityLevel;
        caster.abilityDuration = CalculateAbilityDuration();
        caster.abilityOffset = abilityOffset;
        caster.shootRate = shootRate;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }

    private void CalculateDamageMultiplier()
    {
        // Example: 50% base, level 3 and 10% per level give 50 + 50 * 3 * 10 / 100 = 65.
        calculatedDamageMulitplier = damageMultiplierInPercent + (damageMultiplierInPercent * abilityLevel * damagePerLevelInPercent / 100);
    }

    private float CalculateAbilityDuration()
    {

        float newDuration = abilityDuration;
        // Duration grows only past the threshold level. For example, a duration of 4, threshold 2,
        // level 5 and 0.5 per level give 4 + 3 * 0.5 = 5.5. At level 2 or below it stays 4, and it
        // also stays 4 when calculateDuration is off.
        if (calculateDuration && abilityLevel > neededLevelToCalculateDuration)
        {
            newDuration = abilityDuration + (abilityLevel - neededLevelToCalculateDuration) * durationPerLevel;
        }
        return newDuration;
    }
}
