/*
 * Derives a hero's level, skill points and leftover experience from total experience stored in a
 * per-character text file. Awake builds the path from the character ID, loads experience, computes
 * level and total points, then subtracts every saved ability upgrade level to get unspent points;
 * OnDisable writes experience back. Changes to spendable points raise onSkillPointsChange.
 * AddPlayerExp only adds raw experience and does not recompute the level.
 */
using UnityEngine;
using System.Globalization;
using System.IO;

public class Player : MonoBehaviour
{
    public delegate void OnSkillPointsChange();

    [SerializeField] private CharakterData characterData = null;

    private string dataPath;

    private const int PLAYERMAXLEVEL = 25;

    private int playerExp;

    private int playerLevel;

    private int allSkillPoints;

    private int leftSkillPoints;

    private float leftExp;

    private float neededExp;

    public event OnSkillPointsChange onSkillPointsChange;

    /// <summary>
    /// Joined to persistentDataPath with no further separator, giving a path like ".../PlayerData"
    /// followed by the character ID.
    /// </summary>
    private const string playerDataPath = "/PlayerData";

    private void Awake()
    {
        dataPath = characterData.charID.ToString();

        dataPath = Application.persistentDataPath + playerDataPath + dataPath; 

        Load();
        // Order matters: the level needs the loaded experience, and unspent points start from
        // allSkillPoints.
        CalculateLevelAndSkillpoints();
        CalculateLeftSkillPoints();
    }

    private void OnDisable()
    {
        Save();
    }

    public void ResetEverthing()
    {
        playerExp = 0;
        CalculateLevelAndSkillpoints();
        // With zero experience the level is 0, so this becomes 0; saved upgrade levels are not
        // reset here.
        leftSkillPoints = allSkillPoints;

        Save();

        if (onSkillPointsChange != null)
        {
            onSkillPointsChange();
        }
    }

    public int GetMaxLevel()
    {
        return PLAYERMAXLEVEL;
    }


    public CharakterData GetCharakterData() { return characterData; }

    public void AddPlayerExp(int amount)
    {
        playerExp += amount;
    }

    public int GetLeftSkillPoints() { return leftSkillPoints; }

    public void ReduceLeftSkillPointsByOne()
    {
        leftSkillPoints--;

        if (onSkillPointsChange != null)
        {
            onSkillPointsChange();
        }
    }

    public void AddleftSkillPoints(int amount) {
        
        leftSkillPoints += amount;

        if (onSkillPointsChange != null)
        {
            onSkillPointsChange();
        }
    }


    public CharakterID GetCharID() { return characterData.charID; }

    public int GetPlayerLevel() { return playerLevel; }

    public float GetNeededExpInPercent()
    {
        // Share of the current level's cost already earned, e.g. 5 / 50 = 0.1 with 30 experience.
        return leftExp / neededExp;
    }

    public float GetLeftExp()
    {
        return leftExp;
    }

    private void CalculateLevelAndSkillpoints()
    {
        leftExp = playerExp;

        // Levels 1 to 26 each cost a truncated polynomial of the level, subtracted while
        // experience strictly exceeds it. Level 1 costs 25 and level 2 costs 50, so 30 experience
        // gives level 1 with 5 left; exactly 25 stays at level 0.
        for (int playerlvl = 1; playerlvl <= PLAYERMAXLEVEL +1 ; playerlvl++)
        {
             neededExp = (int)(0.0005f * Mathf.Pow(playerlvl, 5) - 0.0441f * Mathf.Pow(playerlvl, 4) + 1.1362f * Mathf.Pow(playerlvl, 3) - 7.6621f * Mathf.Pow(playerlvl, 2) + 40.423f * playerlvl - 8.1513f);


            if (leftExp > neededExp)
            {
                leftExp -= neededExp;

                // Passing the 26th cost still gives level 25; that subtraction only changes
                // leftExp.
                if (playerlvl == 26)
                {
                    playerLevel = PLAYERMAXLEVEL;
                    break;
                }
            }
            else
            {
                playerLevel = playerlvl - 1;
                break;
            }
            
        }

        // One skill point per level.
        allSkillPoints = playerLevel;
    }

    private void CalculateLeftSkillPoints()
    {
        
        leftSkillPoints = allSkillPoints;


        for (int i = 0; i < characterData.characterAbilities.Length; i++)
        {

            for (int j = 0; j < characterData.characterAbilities[i].upgrades.Count; j++)
            {

                // Each upgrade is loaded from its save first so its level counts, one point per
                // upgrade level.
                characterData.characterAbilities[i].upgrades[j].Load();
                int upgradeLevel = characterData.characterAbilities[i].upgrades[j].upgradeLevel;

                leftSkillPoints -= upgradeLevel;

            }

        }
    }

    void Save()
    {
        // File.Create overwrites any existing file; experience is written as invariant-culture
        // integer text.
        FileStream fileStream = File.Create(dataPath);


        int data = 0;

        data =  playerExp;

        StreamWriter writer = new StreamWriter(fileStream);
        writer.Write(data.ToString(CultureInfo.InvariantCulture));
        writer.Close();

    }

    void Load()
    {
        if (File.Exists(dataPath))
        {
            FileStream fileStream = File.Open(dataPath, FileMode.Open);

            int data = 0;

            StreamReader reader = new StreamReader(fileStream);
            // A failed parse sets data to 0, so an empty or unreadable file loads as zero
            // experience.
            int.TryParse(reader.ReadToEnd(), NumberStyles.Integer, CultureInfo.InvariantCulture, out data);
            reader.Close();


            playerExp =  data;
        }
    }


}
