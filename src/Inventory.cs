using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Scene singleton holding the items and the gold. Both are saved to one file, the items by item
/// ID, and loaded again in every scene, so loot won in a level is in the menu's inventory.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory instance;

    public List<Item> items = new List<Item>();
    [SerializeField] private int space = 20;

    private int gold;
    private string dataPath;
    private const string inventoryDataPath = "/Inventory";

    /// <summary>
    /// Loads in Awake, so items and gold are there before any Start reads them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        dataPath = Application.persistentDataPath + inventoryDataPath;
        Load();
    }

    private void OnDisable()
    {
        Save();
    }

    /// <summary>
    /// Items with showInInventory unset, such as default wear, are not kept; neither is an item
    /// that comes while the inventory is full.
    /// </summary>
    public void Add(Item item)
    {
        if (!item.showInInventory)
        {
            return;
        }
        if (IsInventoryFull())
        {
            Debug.Log("Not enough room in the Inventory");
            return;
        }
        items.Add(item);
    }

    public void Remove(Item item)
    {
        items.Remove(item);
    }

    public bool IsInventoryFull()
    {
        return items.Count >= space;
    }

    public void RemoveAllItems()
    {
        items.Clear();
    }

    public void AddGOLD(int amount)
    {
        gold += amount;
    }

    /// <summary>
    /// Takes the amount without a check; ShopSlot checks the gold before a buy.
    /// </summary>
    public void ReduceGoldBy(int amount)
    {
        gold -= amount;
    }

    public int GetGOLD()
    {
        return gold;
    }

    public void ResetGold()
    {
        gold = 0;
    }

    #region Save&Load

    /// <summary>
    /// Layout: gold, item count, then the ID of each item; Load reads the same order.
    /// </summary>
    private void Save()
    {
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(gold);
        writer.Write(items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            writer.Write(items[i].GetItemID());
        }
        writer.Close();
    }

    private void Load()
    {
        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            gold = reader.ReadInt32();
            int count = reader.ReadInt32();
            int[] itemIDs = new int[count];
            for (int i = 0; i < count; i++)
            {
                itemIDs[i] = reader.ReadInt32();
            }
            reader.Close();

            // AllItemsData may not have had its Awake yet, so it is looked up in the scene then.
            AllItemsData allItemsData = AllItemsData.instance != null ? AllItemsData.instance : FindObjectOfType<AllItemsData>();
            items.Clear();
            for (int i = 0; i < itemIDs.Length; i++)
            {
                items.Add(allItemsData.allItems.GetItem(itemIDs[i]));
            }
        }
    }
    #endregion
}
