using UnityEngine;

/// <summary>
/// Base item asset; level drives random loot, itemID lookups and saved equipment.
/// </summary>
[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public Sprite icon; //Item icon
    public string name = "New Item"; // Name of the item
    public int value; //Item gold value
    public int level; //Item level for randomitemPicking
    [Header("Item ID")]
    [SerializeField]
    private int itemID; //Item Identification number
    public bool showInInventory = true;

    public virtual void Use()
    {
        //Use the item
        //Something might happen
    }

    public virtual int GetItemID()
    {
        return itemID;
    }

    public void RemoveFromInventory()
    {
        Inventory.instance.Remove(this);
    }
}
