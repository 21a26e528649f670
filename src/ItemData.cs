using UnityEngine;


//-Item enum for equipment types

/// <summary>
/// Bestimmt welcher Charakter das Item benutzen kann
/// </summary>
public enum CharakterID
{
    /// <summary>
    /// Unity stores enum fields as numbers, so reordering members changes saved values.
    /// </summary>
    Icy,
    Fire,
    Angel
}

/// <summary>
/// Der Equipment Slot, den das Item belegt.
/// </summary>
public enum EquipmentSlot
{
    Head,
    Shoulder,
    Chest,
    Feet,
    Weapon,
    Shield,
}
