/*
 * Shows each of two introductory panels at most once across sessions, remembering which were shown
 * in a two-flag file under the persistent data folder. Awake loads the flags before Start decides
 * visibility, and OnDisable saves them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MenuIntroduction : MonoBehaviour
{
    [SerializeField]
    private LevelData introLevelData, firstLevelData, secondLevelData;

    [SerializeField] [Header("Descriptions")]
    private GameObject startIntroLevel;

    [SerializeField] private GameObject equipItem;
    private string dataPath;
    private string introDataPath = "/IntroMenu";
    /// <summary>
    /// Index 0 tracks the intro-level hint, index 1 the equip-item hint.
    /// </summary>
    private bool[] introGotShown = new bool[2];
    // Use this for initialization
    private void Awake()
    {
        dataPath = Application.persistentDataPath + introDataPath;
        Load();
    }
    private void OnDisable()
    {
        Save();
    }
    private void Start()
    {
        if (!introGotShown[0] && !introLevelData.IsLevelWon())
        {
            startIntroLevel.gameObject.SetActive(true);
            introGotShown[0] = true;
        }
        else
        {
            startIntroLevel.gameObject.SetActive(false);
        }
        // The equip hint needs an item in the inventory and a won first level; marking it shown
        // here keeps it from appearing again once the flags are saved.
        if (!introGotShown[1] && Inventory.instance.items.Count > 0 && firstLevelData.IsLevelWon())
        {
            equipItem.gameObject.SetActive(true);
            introGotShown[1] = true;
        }
        else
        {
            equipItem.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Clears both flags and saves at once, so the next Start of this menu shows the hints again
    /// under their conditions.
    /// </summary>
    public void ResetAll()
    {
        for (int i = 0; i < introGotShown.Length; i++)
        {
            introGotShown[i] = false;
        }
        Save();
    }
    public void DisableEquipIntroPanel()
    {
        equipItem.gameObject.SetActive(false);
    }
    private void Save()
    {
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);
        bool[] data = new bool[2];
        data[0] = introGotShown[0];
        data[1] = introGotShown[1];
        // Each bool is written as one byte, giving the 2-byte file whose size Load checks.
        writer.Write(data[0]);
        writer.Write(data[1]);
        writer.Close();
    }
    private void Load()
    {
        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            bool[] data = new bool[2];
            // A file of any other size is ignored and the flags stay false.
            if (file.Length == data.Length * sizeof(bool))
            {
                data[0] = reader.ReadBoolean();
                data[1] = reader.ReadBoolean();
            }
            reader.Close();
            introGotShown[0] = data[0];
            introGotShown[1] = data[1];
        }
    }
}
