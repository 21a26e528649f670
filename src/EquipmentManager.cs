/*
 * Keeps the hero's worn equipment, one entry per EquipmentSlot value indexed by the enum's
 * integer, and persists it per character in a binary file. Start fills the slots from defaultWear,
 * then Load re-equips saved items over them; every Equip checks the hero level, returns any
 * displaced item to the inventory and raises onEquipmentChanged. Unequip swaps the default back in
 * rather than leaving a slot empty. OnDisable writes the current set back to the file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentManager : MonoBehaviour
{
    #region Delegates

    public delegate void OnEquipmentChanged(Equipment newItem, Equipment oldItem);

    #endregion

    [SerializeField]
    private Equipment[] defaultWear;

    private Equipment[] currentEquipment;
    [SerializeField] [Header("Hero Level to Low")] 
    private AudioClip errorSound;
    [SerializeField] private UnityEngine.Audio.AudioMixerGroup mixerGroup;
    private AudioSource errorAudioSource;
    [SerializeField] private GameObject uiToSpawn;
    private GameObject spawnedUI;
    [SerializeField] private string textToShow = "Hero level to low!";
    [SerializeField] private int displayDuration = 3;


    private Player myPlayer;
    private Inventory inventory;
    private string dataPath;
    private const string equipmentDataPath = "/Equipment";


    public event OnEquipmentChanged onEquipmentChanged;

    // Use this for initialization
    private void Start()
    {
        myPlayer=GetComponent<Player>();
        dataPath = myPlayer.GetCharID().ToString();
        // The path is the persistent data folder, "/Equipment" and the character ID, so character
        // 3 saves to .../Equipment3.
        dataPath = Application.persistentDataPath + equipmentDataPath + dataPath;
        inventory = Inventory.instance;
        var elementCount = System.Enum
            .GetNames(typeof(EquipmentSlot))
            .Length;
        currentEquipment = new Equipment[elementCount];
        // Set up before equipping, which plays the error sound for an item above the hero level;
        // only once, as ResetHeroEquipment reruns Start.
        if (errorAudioSource == null) SetupHeroLevelToLowAudio();
        EquipAllDefault();
        Load();
    }

    private void SetupHeroLevelToLowAudio()
    {
        errorAudioSource = gameObject.AddComponent<AudioSource>();
        errorAudioSource.playOnAwake = false;
        errorAudioSource.outputAudioMixerGroup = mixerGroup;
    }

    private void OnDisable()
    {
        Save();
    }

    public Equipment GetEquipment(int slotIndex)
    {
        return currentEquipment[slotIndex];
    }

    public Equipment GetEquipment(EquipmentSlot slot)
    {
        return currentEquipment[(int) slot];
    }

    /// <summary>
    /// A too-low hero level sends the item to the inventory with a notice and sound and leaves the
    /// slot unchanged; otherwise the replaced item goes to the inventory and listeners are told
    /// before the slot changes, so they still see the old contents.
    /// </summary>
    public void Equip(Equipment newItem)
    {
        Equipment oldItem = null;
        var slotIndex = (int) newItem.equipSlot;
        var canEquip=myPlayer.GetPlayerLevel() >= newItem.level;
        if (!canEquip)
        {
            inventory.Add(newItem);
            SpawnUI();
            errorAudioSource.PlayOneShot(errorSound);
            return;
        }
        if (currentEquipment[slotIndex] != null)
        {
            oldItem = currentEquipment[slotIndex];
            inventory.Add(oldItem);
        }

        if (onEquipmentChanged != null) onEquipmentChanged(newItem, oldItem);

            currentEquipment[slotIndex] = newItem;
    }

    /// <summary>
    /// Equips defaultWear at the same index, which lands in that default's own equipSlot; the order
    /// of defaultWear has to follow the slot enum for the right slot to be reset.
    /// </summary>
    public void Unequip(int slotIndex)
    {
        if (currentEquipment[slotIndex] != null)
        {
            Equip(defaultWear[slotIndex]);
        }
        else
        {
            Debug.Log("EquipmentManager Didn't find a equipment at slotindex " + slotIndex);
        }
    }

    /// <summary>
    /// Start rebuilds the array and reapplies defaults and the save file, then every slot is reset
    /// to its default and defaults are equipped once more; each displaced item is added to the
    /// inventory.
    /// </summary>
    public void ResetHeroEquipment()
    {
        Start();
        for (var i = 0; i < currentEquipment.Length; i++)
        {
            Unequip(i);
        }
        EquipAllDefault();
    }

    private void EquipAllDefault()
    {
        foreach (var equipment in defaultWear)
        {
            Equip(equipment);

        }
    }
    private void SpawnUI()
    {
        spawnedUI = Instantiate(uiToSpawn);
        spawnedUI.GetComponentInChildren<Text>().text = textToShow;
        Destroy(spawnedUI, displayDuration);
    }
    public void Save()
    {
        // Format: an Int32 count, then an Int32 item ID and an Int32 slot per entry; six slots
        // write 4 + 6 × 8 = 52 bytes. Every slot is read, so each must hold an item.
        var file = File.Create(dataPath);
        using var writer = new BinaryWriter(file);
        var equipmentData = new List<EquipmentData>();
        for (int i = 0; i < currentEquipment.Length; i++)
        {
            var data = new EquipmentData();
            data.ItemID = currentEquipment[i].GetItemID();
            data.equipmentSlot = currentEquipment[i].equipSlot;
            equipmentData.Add(data);
        }
        writer.Write(equipmentData.Count);
        for (int i = 0; i < equipmentData.Count; i++)
        {
            writer.Write(equipmentData[i].ItemID);
            writer.Write((int) equipmentData[i].equipmentSlot);
        }
        writer.Close();
    }

    private void Load()
    {
        if (File.Exists(dataPath))
        {
            var file = File.Open(dataPath, FileMode.Open);
            using var reader = new BinaryReader(file);
            var equipmentData = new List<EquipmentData>();
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var data = new EquipmentData();
                data.ItemID = reader.ReadInt32();
                data.equipmentSlot = (EquipmentSlot) reader.ReadInt32();
                equipmentData.Add(data);
            }
            reader.Close();

            // Walks the slot count, not the stored count, pairing index i with entry i; a saved ID
            // not found in its slot's list keeps the default already worn, and Equip still applies
            // the level check.
            for (int i = 0; i < currentEquipment.Length; i++)
            {
                var allItems = AllItemsData.instance.allItems;
                var foundItem = allItems.GetItem(equipmentData[i].ItemID, equipmentData[i].equipmentSlot);
                if (foundItem != null)
                {          
                    Equip((Equipment)foundItem);
                }
            }
        }
    }
}
