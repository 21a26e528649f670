/*
 * Ability asset for invisibility. Initialize adds an InvisibleCaster to the given object and
 * copies into it the material, blend speed, level, max-level speed bonus and a level-scaled
 * duration. TriggerAbility forwards to its InvisButtonTriggered.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/InvisAbility")]
public class InvisAbility : Ability
{
    [Header("Invis Materials")]
    public Material invisMaterial;

    [Header("Invis Ability")]
    public float abilityDuration;
    public float invisBlendSpeed;

    [Header("Duration Specific")]
    public bool calculateDuration;
    public int neededLevelToCalculateDuration;
    public float durationPerLevel;

    [Header("Duration Specific")]
    public float movementSpeedAtMaxLevel;

    private InvisibleCaster invisCaster;

    public override void Initialize(GameObject obj)
    {
        invisCaster = obj.AddComponent<InvisibleCaster>();
        invisCaster.invisMaterial = invisMaterial;
        invisCaster.invisDuration = CalculateAbilityDuration();
        invisCaster.invisBlendSpeed = invisBlendSpeed;
        invisCaster.abilityLevel = abilityLevel;
        invisCaster.movementSpeedAtMaxLevel = movementSpeedAtMaxLevel;
        invisCaster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        invisCaster.InvisButtonTriggered();
    }

    private float CalculateAbilityDuration()
    {
        float calculatedDuration = abilityDuration;
        if (calculateDuration)
        {
            // Strictly greater: with abilityDuration 5, neededLevelToCalculateDuration 3 and
            // durationPerLevel 0.5, level 3 keeps 5 and level 7 gives 5 + 4 * 0.5 = 7.
            if (abilityLevel > neededLevelToCalculateDuration)
            {
                calculatedDuration = abilityDuration + ((abilityLevel - neededLevelToCalculateDuration) * durationPerLevel);
            }
        }

        return calculatedDuration;
    }
}
