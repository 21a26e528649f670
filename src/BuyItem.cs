/*
 * Fills the purchase panel that a ShopSlot opens. AddRandomItemType stores the slot type and price
 * and shows them with the sprite. BuyRandomItem then asks AllItems for a random item of that type
 * at the player's current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItem : MonoBehaviour {

    //It's the BuyPanel

    [SerializeField] private Text itemType;
    [SerializeField] private Text valueAmount;
    [SerializeField] private Image itemImage;
    [SerializeField] private AllItems allItems;

    EquipmentSlot equipmentSlot;
    int itemCost;

    public void AddRandomItemType(EquipmentSlot equipmentSlot, int value, Sprite itemSprite)
    {
        this.equipmentSlot = equipmentSlot;
        itemCost = value;

        itemImage.sprite = itemSprite;
        valueAmount.text = itemCost.ToString();
        itemType.text = equipmentSlot.ToString();
    }

    public void BuyRandomItem()
    {
        Player player = FindObjectOfType<Player>();
        int playerLevel = player.GetPlayerLevel();
        Item boughtItem = allItems.GetRandomItem(playerLevel, equipmentSlot);

        // Gold is charged only when an item comes back. ShopSlot checks whether the player can
        // afford it before opening the panel.
        if(boughtItem != null)
        {
            Inventory.instance.ReduceGoldBy(itemCost);
            Inventory.instance.Add(boughtItem);
        }
    }

}
