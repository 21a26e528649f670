/*
 * Ability asset for the beam between players. Initialize adds a LaserLineCaster to the given
 * object and copies into it a level-scaled damage factor, a level-scaled duration and the beam
 * prefab. TriggerAbility forwards to LineAbilityCast.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/LineBetweenPlayers")] //Skrip erstellbar machen
public class LineAbility : Ability
{
    [Header("Specific Ability Stats")]
    public float abilityDuration;
    public float damageMultiplier;
    public float damagePerLevel;

    [Header("Duration Specific")]
    public bool calculateDuration;
    public int neededLevelToCalculateDuration;
    public float durationPerLevel;
    public float durationAtMaxLevel;

    [Header("Prefab to Spawn")]
    public GameObject lineAbilityObj;

    private LaserLineCaster lineCaster;
    private float calculatedDamageMulitplier;

    public override void Initialize(GameObject obj)
    {
        lineCaster = obj.AddComponent<LaserLineCaster>();

        CalculateDamageMultiplier();

        lineCaster.damageMultiplier = calculatedDamageMulitplier;
        lineCaster.abilityDuration = CalculateAbilityDuration();
        lineCaster.lineAbility = lineAbilityObj;
        lineCaster.abilityLevel = abilityLevel;
        lineCaster.damagePerLevel = damagePerLevel;
    }

    public override void TriggerAbility()
    {
        lineCaster.LineAbilityCast();
    }

    private void CalculateDamageMultiplier()
    {
        // Scales the base factor by level: damageMultiplier 2, level 5 and damagePerLevel 0.1 give
        // 2 + 2 * 5 * 0.1 = 3.
        calculatedDamageMulitplier = damageMultiplier + (damageMultiplier * abilityLevel * damagePerLevel);
    }

    private float CalculateAbilityDuration()
    {
        float calculatedDuration = abilityDuration;
        if (calculateDuration)
        {
            if (abilityLevel >= neededLevelToCalculateDuration)
            {
                // Inclusive and counted from one: abilityDuration 3, needed level 5 and
                // durationPerLevel 0.5 give 3.5 at level 5 and 8.5 at level 15, before the
                // max-level bonus.
                calculatedDuration = abilityDuration + (abilityLevel - neededLevelToCalculateDuration + 1) * durationPerLevel;
                if (abilityLevel == 15)
                {
                    calculatedDuration += durationAtMaxLevel;
                }
            }
        }

        return calculatedDuration;
    }
}
