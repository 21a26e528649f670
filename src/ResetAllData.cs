/*
 * Wipes saved progress from the menu. ResetEveryThing resets every hero's ability upgrades,
 * equipment and level, then resets gold and inventory, the won state of the level buttons'
 * LevelData, and the MenuIntroduction. The hero list is fetched once in Start, so
 * AllCharakterDataHolder.instance must exist by then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetAllData : MonoBehaviour {

    [SerializeField] private GameObject levelButtons;

    private CharakterData[] chars;

    // Use this for initialization
    void Start ()
    {
        chars = AllCharakterDataHolder.instance.GetAllChars();
    }
	
    public void ResetEveryThing()
    {
        ResetPlayerSpecificData();
        ResetInventoryData();
        ResetLevelsWon();
        ResetMenuIntroDuction();

    }

    private void ResetMenuIntroDuction()
    {
        MenuIntroduction menuIntroduction = FindObjectOfType<MenuIntroduction>();
        menuIntroduction.ResetAll();
    }

    private void ResetLevelsWon()
    {
        // Called without includeInactive, so only setters on active objects under levelButtons are
        // found.
        LevelButtonSetter[] levelButtonSetters = levelButtons.GetComponentsInChildren<LevelButtonSetter>();
        for (int i = 0; i < levelButtonSetters.Length; i++)
        {
            levelButtonSetters[i].levelData.Reset();
        }
    }

    private void ResetPlayerSpecificData()
    {
        // Hides the menu heroes so the copies spawned below are not shown next to them; they are
        // spawned anew after the reset.
        PlayerSpawnerUI.instance.DisableAllChars();
        for (int i = 0; i < chars.Length; i++)
        {
            // Each hero's prefab is instantiated briefly, only to reach its Player and
            // EquipmentManager; the copy is destroyed at the end of the loop.
            GameObject charakter = Instantiate(chars[i].CharakterPrefab);

            if (charakter != null)
            {
                Player player = charakter.GetComponent<Player>();
                CharakterData charakterData = player.GetCharakterData();

                //Reset Abilities
                PlayerAbility[] abilities = charakterData.characterAbilities;
                for (int j = 0; j < abilities.Length; j++)
                {
                    List<PlayerAblityUpgrade> ablityUpgrades = new List<PlayerAblityUpgrade>();
                    ablityUpgrades = abilities[j].upgrades;
                    for (int k = 0; k < ablityUpgrades.Count; k++)
                    {
                        // Each upgrade drops to level 0 and is saved right away.
                        ablityUpgrades[k].upgradeLevel = 0;
                        ablityUpgrades[k].Save();
                    }
                }

                //Reset Items
                EquipmentManager manager = charakter.GetComponent<EquipmentManager>();
                manager.ResetHeroEquipment();
                // Turning the manager off and on makes Unity call its OnDisable and OnEnable.
                manager.enabled = false;
                manager.enabled = true;


                //Reset Level
                player.ResetEverthing();
                Destroy(charakter);
            }
        }
        // The hidden menu heroes still hold the old data; fresh ones load the reset data.
        PlayerSpawnerUI.instance.SetSelectedChar(AllCharakterDataHolder.instance.GetSelectedChars());
    }
    /// <summary>
    /// Gold is reset first, then every item is removed.
    /// </summary>
    private void ResetInventoryData()
    {
        //ResetGold
        Inventory.instance.ResetGold();


        //Reset Inventory
        Inventory.instance.RemoveAllItems();
    }



}
