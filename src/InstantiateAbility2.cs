/*
 * Player ability asset that spawns a prefab at a tapped ground point through
 * InstatiateAtLokation2. Initialize works out the damage multiplier from the ability level and
 * extends the duration past a threshold level. It then adds the placement component to the given
 * object and fills in its values. TriggerAbility arms that component, so Initialize must run
 * first.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Abilities/InstantiateAbility2")]
public class InstantiateAbility2 : Ability
{
    [Header("Specific Ability Stats")]
    public float damageMultiplierInPercent;
    public float damagePerLevelInPercent;
    public float shootRate;
    public float abilityRadius;
    public float abilityDuration;

    [Header("For Descritpion")]
    public string mainStatDescription;

    [Header("Duration Specific")]
    public bool calculateDuration;
    public int neededLevelToCalculateDuration;
    public float durationPerLevel;

    [Header("Prefab to Spawn")]
    public Vector3 abilityOffset;
    public GameObject prefabToSpawn;

    InstatiateAtLokation2 abilityCaster;
    float calculatedDamageMulitplier;

    public override void Initialize(GameObject obj)
    {
        CalculateDamageMultiplier();

        // A new component is added on every call, and abilityCaster refers to the latest one.
        abilityCaster = obj.AddComponent<InstatiateAtLokation2>();
        abilityCaster.damageMultiplier = calculatedDamageMulitplier;
        abilityCaster.abilityRadius = abilityRadius;
        abilityCaster.abilityDuration = CalculateAbilityDuration();
        abilityCaster.abilityLevel = abilityLevel;
        abilityCaster.prefabToSpawn = prefabToSpawn;
        abilityCaster.abilityOffset = abilityOffset;
        abilityCaster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        abilityCaster.CastAbility();
    }

    private void CalculateDamageMultiplier()
    {
        // Example: 100% base, level 2 and 25% per level give 100 + 100 * 2 * 25 / 100 = 150.
        calculatedDamageMulitplier = damageMultiplierInPercent + (damageMultiplierInPercent * abilityLevel * damagePerLevelInPercent / 100);
    }

    private float CalculateAbilityDuration()
    {

        float newDuration = abilityDuration;
        // Example: a duration of 6, threshold 1, level 3 and 2 per level give 6 + 2 * 2 = 10.
        // Level 1 or lower, or calculateDuration off, keeps 6.
        if (calculateDuration && abilityLevel > neededLevelToCalculateDuration)
        {
            newDuration = abilityDuration + ( (abilityLevel - neededLevelToCalculateDuration) * durationPerLevel);
        }
        return newDuration;
    }
}
