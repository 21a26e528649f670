/*
 * Fills the victory screen from public award fields that other code sets before calling
 * SetWinCanvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinCanvas : MonoBehaviour
{
    [SerializeField]private Text goldText;
    [SerializeField]private Text expText;
    [SerializeField]private Image equipmentImage;
    [SerializeField]private Text equipmentName;
    [SerializeField] private GameObject inventoryFull;
    [SerializeField] private GameObject noDamageTakeBonus;
    [HideInInspector]public int expAward;
    [HideInInspector]public int goldAward;
    [HideInInspector]public Equipment equipment;
    [HideInInspector]public bool isInventoryFull;
    [HideInInspector]public bool playerGotDamaged;

    public void SetWinCanvas()
    {
        expText.text = expAward.ToString();
        goldText.text = goldAward.ToString();
        // A level with an empty loot table gives no item; the item image and name stay as they are.
        if (equipment != null)
        {
            equipmentImage.sprite = equipment.icon;
            equipmentName.text = equipment.name;
        }
        // These notices are only switched on here, never off, so they keep whatever state they
        // already had when the condition is false.
        if (isInventoryFull)
        {
            inventoryFull.SetActive(true);
        }
        if (!playerGotDamaged)
        {
            noDamageTakeBonus.SetActive(true);
        }
    }
}
