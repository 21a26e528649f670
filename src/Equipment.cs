/*
 * Equippable item asset carrying stat modifiers and its slot, routing use and unequip through the
 * scene's EquipmentManager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Equipment")]
public class Equipment : Item
{
    [Header("General Equipment")]
    public EquipmentSlot equipSlot;

    public int powerModifier;
    public int armorModifier;
    [Header("Spezial Equipment")]
    public int attackSpeedModifier;

    public int movementSpeedModifier;
    public int lifeLeech;

    public override int GetItemID()
    {
        return base.GetItemID();
    }

    /// <summary>
    /// Removes the item from the inventory before equipping; if no EquipmentManager exists the item
    /// stays in the inventory unchanged. If Equip rejects it for level, Equip puts it back.
    /// </summary>
    public override void Use()
    {
        var equipmentManager = FindObjectOfType<EquipmentManager>();
        if (equipmentManager != null)
        {
            RemoveFromInventory();
            equipmentManager.Equip(this);
        }
    }

    public void UnEquip()
    {
        var equipmentManager = FindObjectOfType<EquipmentManager>();
        if (equipmentManager != null)
        {
            equipmentManager.Unequip((int)equipSlot);
        }
        else
        {
            Debug.Log("Didn't find an aktive EquipmentManager");
        }
    }
}
