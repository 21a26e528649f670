/*
 * Base asset for a player ability. It holds inspector data, its stat list and its upgrade list,
 * and declares abstract hooks for subclasses. Subclasses set the ability up on a GameObject, fire
 * it, and format up to four stat lines for display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PlayerAbility : ScriptableObject
{

    [Header("Ability Stats")]
    public string aName = "New Ability";
    public Sprite aSprite;
    public AudioClip aSound;
    public int levelToUnlockAbility;

    [Header("Ability Descriptions")]
    public string description;

    /// <summary>
    /// Rich-text tags that subclasses wrap around a stat value in a formatted line so the value
    /// shows bold and coloured.
    /// </summary>
    [HideInInspector] public string startHighlighter = "<b><color=#FFB024>"; 
    [HideInInspector] public string endHighlighter = "</color></b>";

    private string dataPath;
    private string abilityDataPath = "\\Ability";


    [Header("Stats")]
    public List<AbilityStats> stats = new List<AbilityStats>();

    [Header("Upgrades")]
    public List<PlayerAblityUpgrade> upgrades = new List<PlayerAblityUpgrade>();



    public abstract void Initialize(GameObject obj);
    public abstract void TriggerAbility();
    public abstract string GetMainStat();
    public abstract string GetSecondStat();
    public abstract string GetThirdStat();
    public abstract string GetFourthStat();



    /// <summary>
    /// The path joins the persistent data folder, the Ability segment, this object's instance ID
    /// and aName, with no separators, as they stand when the asset is enabled.
    /// </summary>
    void OnEnable()
    {
        dataPath = GetInstanceID().ToString() + aName;
        dataPath = Application.persistentDataPath + abilityDataPath + dataPath;
    }

    private void OnDisable()
    {
    }

}
