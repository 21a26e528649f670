/*
 * CharacterStats variant whose Start sets the initial health without calling the base Start. On
 * each damage event it logs a message the first time health drops to or below 75, 50 and 25
 * percent, and one flag per threshold stops each message from repeating.
 */
using UnityEngine;

public class ObjectiveStats : CharacterStats
{
    private float healthInPercent;
    private bool healthBelowSeventyFive;
    private bool healthBelowFifty;
    private bool healthBelowTwentyFive;

    public override void Start()
    {
        SetInitialHealth();
        OnDamaged += CheckIfCrutialPoint;
    }

    private void CheckIfCrutialPoint()
    {
        healthInPercent = GetHealthInPercent();

        // The percentage is compared as a fraction from 0 to 1. A single hit from 80% down to 20%
        // passes all three checks in the same call.
        if (healthInPercent <= 0.75f && !healthBelowSeventyFive)
        {
            healthBelowSeventyFive = true;
            Debug.Log("Objective Health Below 75");
        }

        if (healthInPercent <= 0.5f && !healthBelowFifty)
        {
            healthBelowFifty = true;
            Debug.Log("Objective Health Below 50");
        }

        if (healthInPercent <= 0.25 && !healthBelowTwentyFive)
        {
            healthBelowTwentyFive = true;
            Debug.Log("Objective Health Below 25");
        }
    }
}
