/*
 * When the player has at least itemCost gold, fills the purchase panel with this slot's type,
 * price and sprite and shows it.
 */
using UnityEngine;

public class ShopSlot : MonoBehaviour {

    [SerializeField] private EquipmentSlot itemType;
     [SerializeField] private int itemCost;
    [SerializeField] private Sprite itemSprite;
    [SerializeField] private GameObject buyItem;

    public void BuyItem()
    {
        // Equal gold is enough: a cost of 100 with 100 gold passes. No gold is taken here.
        bool canBuyItem = itemCost <= Inventory.instance.GetGOLD();

        if (canBuyItem)
        {
            buyItem.GetComponent<BuyItem>().AddRandomItemType(itemType, itemCost, itemSprite);
            buyItem.SetActive(true);
        }
        else
        {

        }
    }
}
