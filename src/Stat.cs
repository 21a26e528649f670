/*
 * Holds an integer stat as a base value plus a list of additive modifiers. GetValue sums the base
 * and every modifier. RemoveModifier removes one entry equal to the given value, so equal
 * modifiers from different sources are interchangeable.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public int baseValue;
    List<int> modifiers = new List<int>();

    public int GetValue() //loops through modifiers adding damage or reducing
    {
        int finalValue = baseValue;
        modifiers.ForEach(x => finalValue += x);
        return finalValue;
    }

    public void AddModifier(int modifier)
    {
        // Zero is skipped on both add and remove, so those calls change nothing.
        if (modifier != 0)
        {
            modifiers.Add(modifier);
        }
    }
    public void RemoveModifier(int modifier)
    {
        if (modifier != 0)
        {
            modifiers.Remove(modifier);
        }
    }
}
