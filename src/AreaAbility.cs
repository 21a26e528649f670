/*
 * Ability asset for an area blast. Initialize adds an AreaAbilityCast to the given object and
 * copies into it a radius and a percentage damage multiplier, both derived from abilityLevel.
 * TriggerAbility forwards to that component's CastAbility. The values are computed once at
 * Initialize, so a later level change reaches the caster only through another Initialize.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/AreaAbility")] //erstellt den skriptableObject
public class AreaAbility : Ability
{
    [Header("Area Ability Stats")]
    public int explosionRadius;
    public float damageMultiInPercent;
    public float damagePerLevelInPercent;
    public int levelToIncreaseRadius; //level to increase the explosion radius
    public int radiusIncreas; //how much will it increase

    [Header("Area Ability Prefab")]
    public GameObject novaEffekt; //other prefab to spawn

    private AreaAbilityCast caster;
    private float calculatedDamageMulitplier;

    public override void Initialize(GameObject obj)
    {
        CalculateDamageMultiplier();
        caster = obj.AddComponent<AreaAbilityCast>();
        caster.explosionRadius = CalculateRadius();
        caster.abilityMultiplier = calculatedDamageMulitplier;
        caster.novaEffekt = novaEffekt;
        caster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        caster.CastAbility();
    }

    public float GetCalculatedDamageMultiplier()
    {
        CalculateDamageMultiplier();
        return calculatedDamageMulitplier;
    }
    private void CalculateDamageMultiplier()
    {
        // Example: damageMultiInPercent 50, damagePerLevelInPercent 5 and level 3 give 65; the
        // caster divides by 100, so power 40 deals (int)26.
        calculatedDamageMulitplier = damageMultiInPercent + ((abilityLevel) * damagePerLevelInPercent);
    }

    private int CalculateRadius()
    {
        // The radius bonus applies from levelToIncreaseRadius on.
        if (abilityLevel >= levelToIncreaseRadius)
        {
            return explosionRadius + radiusIncreas;
        }

        return explosionRadius;
    }
}
