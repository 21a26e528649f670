using System.IO;
using UnityEngine;

/// <summary>
/// Scene singleton with every hero's CharakterData and the two heroes chosen in the menu. The
/// choice is saved by charID, so the level gets the heroes chosen in the menu.
/// </summary>
public class AllCharakterDataHolder : MonoBehaviour
{
    public delegate void OnHeroChanged(CharakterData[] selectedChars);

    public static AllCharakterDataHolder instance;

    [SerializeField] private CharakterData[] allChars;

    private CharakterData[] selectedChars = new CharakterData[2];
    private string dataPath;
    private const string selectedCharsDataPath = "/SelectedChars";

    public event OnHeroChanged onHeroChanged;

    /// <summary>
    /// Must run before CharSetup's Awake in a level, which reads the choice in its own Awake.
    /// </summary>
    private void Awake()
    {
        instance = this;
        dataPath = Application.persistentDataPath + selectedCharsDataPath;
        Load();
    }

    public CharakterData[] GetAllChars()
    {
        return allChars;
    }

    public CharakterData[] GetSelectedChars()
    {
        return selectedChars;
    }

    /// <summary>
    /// Keeps and saves the new choice, then tells the listeners (PlayerSpawnerUI) about it.
    /// </summary>
    public void SetSelectedChars(CharakterData firstChar, CharakterData secondChar)
    {
        selectedChars = new CharakterData[] { firstChar, secondChar };
        Save();

        if (onHeroChanged != null)
        {
            onHeroChanged(selectedChars);
        }
    }

    #region Save&Load

    /// <summary>
    /// Layout: count, then the charID of each chosen hero, -1 for an empty slot.
    /// </summary>
    private void Save()
    {
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(selectedChars.Length);
        for (int i = 0; i < selectedChars.Length; i++)
        {
            writer.Write(selectedChars[i] != null ? (int)selectedChars[i].charID : -1);
        }
        writer.Close();
    }

    /// <summary>
    /// Without a saved choice the first two heroes are chosen; a saved ID with no hero leaves its
    /// slot empty.
    /// </summary>
    private void Load()
    {
        for (int i = 0; i < selectedChars.Length && i < allChars.Length; i++)
        {
            selectedChars[i] = allChars[i];
        }

        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            int count = reader.ReadInt32();
            selectedChars = new CharakterData[count];
            for (int i = 0; i < count; i++)
            {
                int charID = reader.ReadInt32();
                for (int j = 0; j < allChars.Length; j++)
                {
                    if ((int)allChars[j].charID == charID)
                    {
                        selectedChars[i] = allChars[j];
                        break;
                    }
                }
            }
            reader.Close();
        }
    }
    #endregion
}
