/*
 * ScriptableObject describing one level: its label, description, scene index, enemy level, loot
 * and gold. It also holds whether the level has been won. That flag is stored as a single boolean
 * in a file under persistentDataPath named after levelToLoad. It is read in OnEnable and written
 * by UnlockLevel and Reset.
 */
using System.IO;
using UnityEngine;

[CreateAssetMenu(menuName = "LevelData")]
public class LevelData : ScriptableObject
{

    [SerializeField]
    private string levelNumber;

    [Multiline]
    [SerializeField]
    private string levelDescription;

    [SerializeField]
    private int levelToLoad;

    [Header("GamePlay Related")]
    [SerializeField]
    [Range(1, 25)]
    private int enemyLevel;

    public Equipment[] lootTable;
    public int goldAward;

    private bool levelWon;
    public event System.Action OnReset;

    private string dataPath;

    private void OnEnable()
    {
        // The file name is the scene index, so levelToLoad 3 saves to persistentDataPath plus
        // "/3". Two assets with the same index share one file.
        dataPath = Application.persistentDataPath + "/" + levelToLoad.ToString();
        Load();
    }

    public void UnlockLevel()
    {
        levelWon = true;
        Save();
    }

    public void Reset()
    {
        levelWon = false;

        // Listeners run before the save, and they already see levelWon as false.
        if (OnReset != null)
            OnReset();

        Save();
    }

    public bool IsLevelWon()
    {
        return levelWon;
    }

    public string GetLevelDescription()
    {
        return levelDescription;
    }

    public int GetLevelToLoad()
    {
        return levelToLoad;
    }

    public string GetLevelNumber()
    {
        return levelNumber;
    }

    public int GetEnemyLevel()
    {
        return enemyLevel;
    }


    public void Save()
    {
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);

        bool data = levelWon;

        writer.Write(data);
        writer.Close();
    }

    public void Load()
    {
        // When there is no file yet, levelWon keeps its current value, which is false for a new
        // instance.
        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            bool data = reader.ReadBoolean();
            reader.Close();

            levelWon = data;

        }
    }

}
