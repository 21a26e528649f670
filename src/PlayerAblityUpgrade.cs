/*
 * Base asset for an ability upgrade that keeps its level on disk. OnEnable builds a file path and
 * loads the level, and OnDisable writes it back. ResetUpgrade zeroes the level and saves at once.
 * Subclasses supply setup and up to three stat lines.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public abstract class PlayerAblityUpgrade : ScriptableObject
{

    [Header("Upgrade Stats")]
    public string aName = "New Upgrade";
    public Sprite aSprite;
    public int maxUpgradeLevel;
    public int upgradeLevel;

    [Header("Upgrade Descriptions")]
    public string description;

    [HideInInspector] public string startHighlighter = "<b><color=#FFB024>";
    [HideInInspector] public string endHighlighter = "</color></b>";
    

    private string dataPath;
    private string upgradeDataPath = "/Upgrade";


    public abstract void Initialize(PlayerAbility ability, PlayerAbilityCaster caster);
    public abstract string GetMainStat();
    public abstract string GetSecondStat();
    public abstract string GetThirdStat();


    void OnEnable()
    {
        // Path uses the asset name plus aName, both the same in every session, so the saved level
        // is found again.
        dataPath = name + aName;
        // No separator follows the Upgrade segment. An asset named Dash with aName Dash gives a
        // file ending in UpgradeDash Dash run together.
        dataPath = Application.persistentDataPath + upgradeDataPath + dataPath;
        Load();
    }

    void OnDisable()
    {
        Save();
    }

    #region Save&Load

    public void ResetUpgrade()
    {
        upgradeLevel = 0;
        Save();
    }

    public void Save()
    {
        // File.Create replaces any existing file; the result is exactly four bytes holding the
        // level.
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);
        int data = 0;

        data = upgradeLevel;
        writer.Write(data);
        // Closing the writer also closes the underlying file stream.
        writer.Close();
    }

    public void Load()
    {
        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            int data = 0;

            // Only a four-byte file is read; any other size leaves upgradeLevel at its serialized
            // value.
            if (file.Length == sizeof(int))
            {
                data = reader.ReadInt32();
                upgradeLevel = data;
            }
            reader.Close();

        }
    }
    #endregion
}
