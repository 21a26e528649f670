/*
 * Holds one ability stat as a serialized base amount plus a runtime list of additive modifiers
 * that callers add, remove or clear; GetAmountWithModifier sums them onto the base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AbilityStats
{
    public AbilityStat abilityStat;
    [SerializeField]
    private float amount;
    private List<float> modifiers = new List<float>();

    public float GetBaseAmount()
    {
        return amount;
    }

    public float GetAmountWithModifier()
    {
        float finalValue = amount;
        // Base 10 with modifiers 5 and -2 gives 13; with no modifiers the base comes back
        // unchanged.
        modifiers.ForEach(x => finalValue += x);

        return finalValue;
    }
    public void AddModifier(float modifier)
    {
        // Zero is never stored, while duplicates are kept.
        if (modifier != 0)
            modifiers.Add(modifier);
    }

    public void RemoveModifier(float modifier)
    {
        // List.Remove drops only the first equal entry, so adding 5 twice and removing it once
        // leaves one 5.
        if (modifier != 0)
            modifiers.Remove(modifier);
    }

    public void ClearModifiers()
    {
        modifiers.Clear();
    }
}
