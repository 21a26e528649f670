/*
 * Catalogues every item asset in six per-slot lists and answers two kinds of query: lookup by ID,
 * and a random pick near a hero level. Random picks run through shared state: GetRandomItem clears
 * foundItems, CalculateRandomItemLevel sets itemLeveltoPick, and GetItems appends matches for one
 * level and slot until the list is non-empty. Because foundItems and itemLeveltoPick live on the
 * asset, their contents only hold until the next GetRandomItem call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Inventory/AllItems")]
public class AllItems : ScriptableObject
{
    [SerializeField] private List<Item> allHeads;
    [SerializeField] private List<Item> allShoulders;
    [SerializeField] private List<Item> allChests;
    [SerializeField] private List<Item> allShields;
    [SerializeField] private List<Item> allWeapons;
    [SerializeField] private List<Item> allFeet;
    private int itemLeveltoPick;

    /// <summary>
    /// Scratch list reused by every random pick; GetItems only appends, so it has to be cleared
    /// before each new search.
    /// </summary>
    private List<Item> foundItems = new List<Item>();
    private const int levelBetweenItems = 5;

    /// <summary>
    /// Searches heads, shoulders, chests, shields, weapons and feet in that order and returns the
    /// first item with a matching ID, so an ID reused in two lists resolves to the earlier list;
    /// returns null when no list holds it.
    /// </summary>
    public Item GetItem(int itemID)
    {
        for (var i = 0; i < allHeads.Count; i++)
            if (allHeads[i].GetItemID() == itemID)
                return allHeads[i];
        for (var i = 0; i < allShoulders.Count; i++)
            if (allShoulders[i].GetItemID() == itemID)
                return allShoulders[i];
        for (var i = 0; i < allChests.Count; i++)
            if (allChests[i].GetItemID() == itemID)
                return allChests[i];
        for (var i = 0; i < allShields.Count; i++)
            if (allShields[i].GetItemID() == itemID)
                return allShields[i];
        for (var i = 0; i < allWeapons.Count; i++)
            if (allWeapons[i].GetItemID() == itemID)
                return allWeapons[i];
        for (var i = 0; i < allFeet.Count; i++)
            if (allFeet[i].GetItemID() == itemID)
                return allFeet[i];
        return null;
    }

    /// <summary>
    /// Searches only the list for the given slot, so the same ID in two slots is told apart;
    /// returns null when that list has no match or the slot is not one of the six handled cases.
    /// </summary>
    public Item GetItem(int itemID, EquipmentSlot slot)
    {
        switch (slot)
        {
            case EquipmentSlot.Head:
                for (var i = 0; i < allHeads.Count; i++)
                    if (allHeads[i].GetItemID() == itemID)
                        return allHeads[i];
                break;
            case EquipmentSlot.Shoulder:
                for (var i = 0; i < allShoulders.Count; i++)
                    if (allShoulders[i].GetItemID() == itemID)
                        return allShoulders[i];
                break;
            case EquipmentSlot.Chest:
                for (var i = 0; i < allChests.Count; i++)
                    if (allChests[i].GetItemID() == itemID)
                        return allChests[i];
                break;
            case EquipmentSlot.Shield:
                for (var i = 0; i < allShields.Count; i++)
                    if (allShields[i].GetItemID() == itemID)
                        return allShields[i];
                break;
            case EquipmentSlot.Weapon:
                for (var i = 0; i < allWeapons.Count; i++)
                    if (allWeapons[i].GetItemID() == itemID)
                        return allWeapons[i];
                break;
            case EquipmentSlot.Feet:
                for (var i = 0; i < allFeet.Count; i++)
                    if (allFeet[i].GetItemID() == itemID)
                        return allFeet[i];
                break;
            default:
                return null;
        }
        return null;
    }

    public Item GetRandomItem(int heroLevel, EquipmentSlot slot)
    {
        foundItems.Clear();
        CalculateRandomItemLevel(heroLevel);
        // Steps down until an item is found, but not below level 0, so a slot with no items at or
        // below the start level ends up in the "no ... Found" path below.
        while (foundItems.Count == 0 && itemLeveltoPick >= 0)
        {
            GetItems(itemLeveltoPick, slot);

            --itemLeveltoPick;
        }
        if (foundItems.Count != 0)
        {
            // Unity's int Random.Range excludes the upper bound, so with 3 matches the index is 0,
            // 1 or 2.
            var randomIndex = Random.Range(0, foundItems.Count);
            return foundItems[randomIndex];
        }
        Debug.Log("no " + slot + " with itemlevel: " + itemLeveltoPick + " Found");
        return null;
    }

    /// <summary>
    /// Draws 0 to 99: 90 to 99 (10 in 100) picks one level above the hero, 21 to 89 (69 in 100) the
    /// hero level, and 0 to 20 (21 in 100) one level below. For hero level 5, a draw of 95 gives 6
    /// and a draw of 20 gives 4.
    /// </summary>
    private void CalculateRandomItemLevel(int heroLevel)
    {
        var randomNumber = Random.Range(0, 100);
        if (randomNumber >= 90)
        {
            itemLeveltoPick = heroLevel + 1;
        }
        else if (randomNumber > 20 && randomNumber < 90)
        {
            itemLeveltoPick = heroLevel;
        }
        else
        {
            itemLeveltoPick = heroLevel - 1;
        }
    }

    /// <summary>
    /// Appends every item of the slot's list whose level equals itemLevel, without clearing, so
    /// repeated calls accumulate; GetRandomItem stops calling it as soon as anything is found.
    /// </summary>
    private void GetItems(int itemLevel, EquipmentSlot slot)
    {
        switch (slot)
        {
            case EquipmentSlot.Head:
                for (var i = 0; i < allHeads.Count; i++)
                    if (allHeads[i].level == itemLevel)
                        foundItems.Add(allHeads[i]);
                break;
            case EquipmentSlot.Shoulder:
                for (var i = 0; i < allShoulders.Count; i++)
                    if (allShoulders[i].level == itemLevel)
                        foundItems.Add(allShoulders[i]);
                break;
            case EquipmentSlot.Chest:
                for (var i = 0; i < allChests.Count; i++)
                    if (allChests[i].level == itemLevel)
                        foundItems.Add(allChests[i]);
                break;
            case EquipmentSlot.Shield:
                for (var i = 0; i < allShields.Count; i++)
                    if (allShields[i].level == itemLevel)
                        foundItems.Add(allShields[i]);
                break;
            case EquipmentSlot.Weapon:
                for (var i = 0; i < allWeapons.Count; i++)
                    if (allWeapons[i].level == itemLevel)
                        foundItems.Add(allWeapons[i]);
                break;
            case EquipmentSlot.Feet:
                for (var i = 0; i < allFeet.Count; i++)
                    if (allFeet[i].level == itemLevel)
                        foundItems.Add(allFeet[i]);
                break;
            default:
                Debug.Log("no EquipmentSlot defined");
                break;
        }
    }
}
