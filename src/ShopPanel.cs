/*
 * Shows one inventory item on a hidden canvas and lets the player sell it. AddItem stores the
 * Equipment and fills the texts, icon and optional stat rows. SellItem credits the item's value as
 * gold, removes the item from the inventory, clears and hides the panel, and plays the sound. The
 * static instance is set in Awake, while Start looks up the canvas, the audio source and the Text
 * inside each row object. AddItem therefore must not run before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour {

    public static ShopPanel instance;

    [Header("Text To Show")]
    [SerializeField] private Image itemImage;
    [SerializeField] private GameObject itemNameGO;
    [SerializeField] private GameObject itemLevelGO;
    [SerializeField] private GameObject itemPowerGO;
    [SerializeField] private GameObject itemArmorGO;
    [SerializeField] private GameObject valueGO;
    [SerializeField] private GameObject attackSpeedGO;
    [SerializeField] private GameObject movementSpeedGO;
    [SerializeField] private GameObject lifeLeechGO;
    [Header("Buy Audio")]
    [SerializeField] private AudioClip buySound;

    private Equipment currentItem;
    private Canvas canvas;
    private AudioSource audioSource;

    /// <summary>
    /// These Text components are found in Start inside the matching row objects above; the rows
    /// themselves are toggled to hide stats.
    /// </summary>
    private Text itemName;
    private Text itemLevel;
    private Text itemPower;
    private Text itemArmor;
    private Text itemValue;
    private Text attackSpeed;
    private Text movementSpeed;
    private Text lifeLeech;
    bool buyItem = false;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        canvas = GetComponent<Canvas>();
        canvas.enabled = false;

        itemName = itemNameGO.GetComponentInChildren<Text>();
        itemLevel = itemLevelGO.GetComponentInChildren<Text>();
        itemPower = itemPowerGO.GetComponentInChildren<Text>();
        itemArmor = itemArmorGO.GetComponentInChildren<Text>();
        itemValue = valueGO.GetComponentInChildren<Text>();
        attackSpeed = attackSpeedGO.GetComponentInChildren<Text>();
        movementSpeed = movementSpeedGO.GetComponentInChildren<Text>();
        lifeLeech = lifeLeechGO.GetComponentInChildren<Text>();
    }

    public void SellItem()
    {
        // Gold is credited before ClearAndClosePanel sets currentItem to null.
        Inventory.instance.AddGOLD(currentItem.value);
        Inventory.instance.Remove(currentItem);

        ClearAndClosePanel();
        audioSource.PlayOneShot(buySound);
    }

    public void AddItem(Equipment item)
    {
        currentItem = item;
        UpdateWeaponUI();
    }

    private void UpdateWeaponUI()
    {
        itemImage.sprite = currentItem.icon;
        itemName.text = currentItem.name;
        itemLevel.text = "Level: " + currentItem.level.ToString();
        itemPower.text = currentItem.powerModifier.ToString();
        itemArmor.text = currentItem.armorModifier.ToString();
        itemValue.text = currentItem.value.ToString();

        // Each optional row is shown only for a non-zero modifier. For example, an
        // attackSpeedModifier of 15 shows "+15% Attackspeed", while 0 hides the row.
        attackSpeed.text = "+" + currentItem.attackSpeedModifier.ToString() + "% Attackspeed";
        if (currentItem.attackSpeedModifier == 0)
        {
            attackSpeedGO.SetActive(false);
        }
        else
        {
            attackSpeedGO.SetActive(true);
        }

        movementSpeed.text = "+" + currentItem.movementSpeedModifier.ToString() + "% Movementspeed";
        if (currentItem.movementSpeedModifier == 0)
        {
            movementSpeedGO.SetActive(false);
        }
        else
        {
            movementSpeedGO.SetActive(true);
        }

        lifeLeech.text = "+" + currentItem.lifeLeech.ToString() + "% lifeleech";
        if (currentItem.lifeLeech == 0)
        {
            lifeLeechGO.SetActive(false);
        }
        else
        {
            lifeLeechGO.SetActive(true);
        }


    }

    private void ClearAndClosePanel()
    {
        currentItem = null;
        itemName.text = null;
        itemPower.text = null;
        itemArmor.text = null;
        itemValue.text = null;
        attackSpeed.text = null;
        attackSpeedGO.SetActive(true);
        movementSpeed.text = null;
        movementSpeedGO.SetActive(true);
        lifeLeech.text = null;
        lifeLeechGO.SetActive(true);

        // Only the canvas is disabled; the GameObject stays active.
        canvas.enabled = false;
    }
}
