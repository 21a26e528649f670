/*
 * Spawns each selected character at its spawn point and binds its abilities to the cooldown
 * widgets on its ability panel, all in Awake. Index i pairs the i-th selected character with
 * abilityPanels[i] and playerSpawnPoints[i], so both arrays need at least as many entries as there
 * are selected characters. Once every character is set up, the ability canvas is shown and
 * charIsSetup is raised.
 */
using UnityEngine;

public class CharSetup : MonoBehaviour
{
    public GameObject[] abilityPanels;
    public Transform[] playerSpawnPoints;
    public Canvas abilityCanvas;

    CharakterData[] currentChars;

    public delegate void CharIsSetup();
    public event CharIsSetup charIsSetup;

    void Awake()
    {
        currentChars = AllCharakterDataHolder.instance.GetSelectedChars();

        for (int i = 0; i < currentChars.Length; i++)
        {
            PlayerAbility[] abilitys = currentChars[i].characterAbilities;
            AbilityCoolDown[] coolDownOnPanels = abilityPanels[i].GetComponentsInChildren<AbilityCoolDown>();

            GameObject player = SpawnPlayer(i);
            WeaponMarker selectedChar = player.GetComponentInChildren<WeaponMarker>();

            for (int j = 0; j < coolDownOnPanels.Length; j++)
            {
                // Widget j takes ability j, so a character needs at least as many abilities as its
                // panel has cooldown widgets.
                coolDownOnPanels[j].Initialize(abilitys[j], selectedChar.gameObject);

                coolDownOnPanels[j].GetComponent<UnityEngine.UI.Image>().color = currentChars[i].heroColor;
            }
        }

        abilityCanvas.enabled = true;

        if (charIsSetup != null)
        {
            charIsSetup.Invoke();
        }
    }

    GameObject SpawnPlayer(int index)
    {
        GameObject player = Instantiate(currentChars[index].CharakterPrefab, playerSpawnPoints[index]);
        // The player is created as a child of the spawn point and then moved under this object's
        // parent; SetParent keeps the world position by default, so it stays at the spawn point.
        player.transform.SetParent(transform.parent);

        return player;
    }
}
