/*
 * ScriptableObject asset, created from the editor's asset menu, holding one hero's configuration.
 * Player reads charID to build its save path and walks characterAbilities to count spent skill
 * points.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Character")]
public class CharakterData : ScriptableObject
{
    public CharakterID charID;
    public GameObject CharakterPrefab;
    public GameObject abilityPanel;
    public GameObject MovaAndAttackHighlighter;
    public Color heroColor;

    [Header("visual")]
    public Sprite heroImage;
    public string heroDescription;

    public string heroName = "Default";

    public int startingHp = 100;

    public PlayerAbility[] characterAbilities = new PlayerAbility[4];

}
