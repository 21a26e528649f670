/*
 * Keeps the menu copies of the selected heroes. At start it spawns one prefab per selected
 * CharakterData under the matching spawn point. Whenever AllCharakterDataHolder raises
 * onHeroChanged, it destroys those copies and spawns the new selection. The copies stay in
 * currentAktiveChars by slot, so other code can show all, one or none of them and fetch one by
 * index. The static instance is set in Awake so other scripts can reach it from their Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawnerUI : MonoBehaviour
{
    public static PlayerSpawnerUI instance; 
    private const string playerTag = "Player";
    public Transform[] heroSpawns;
    /// <summary>
    /// Two slots: the selection must not have more than two entries, and heroSpawns needs one entry
    /// for each.
    /// </summary>
    GameObject[] currentAktiveChars = new GameObject[2];
    private CharakterData[] currentCharakterData = new CharakterData[2];

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        currentCharakterData = AllCharakterDataHolder.instance.GetSelectedChars();

        // Unlike SetSelectedChar, this loop does not skip null entries.
        for (int i = 0; i < currentCharakterData.Length; i++)
        {
            currentAktiveChars[i] = Instantiate(currentCharakterData[i].CharakterPrefab, heroSpawns[i]);
        }

        AllCharakterDataHolder.instance.onHeroChanged += SetSelectedChar;
    }

    public void SetSelectedChar(CharakterData[] chardata)
    {
        for (int i = 0; i < currentAktiveChars.Length; i++)
        {
            Destroy(currentAktiveChars[i]);
        }

        currentCharakterData = chardata;

        for (int i = 0; i < currentCharakterData.Length; i++)
        {
            if (currentCharakterData[i] != null)
            {
                currentAktiveChars[i] = Instantiate(currentCharakterData[i].CharakterPrefab, heroSpawns[i]);
            }
        }
    }
    public void DisableAllChars()
    {
        for (int i = 0; i < currentAktiveChars.Length; i++)
        {
            if (currentAktiveChars[i] != null)
            {
                currentAktiveChars[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shows only the first spawned hero whose Player reports charID. If none matches, all heroes
    /// stay hidden.
    /// </summary>
    public void EneableChar(CharakterID charID)
    {
        DisableAllChars();

        for (int i = 0; i < currentAktiveChars.Length; i++)
        {
            if (currentAktiveChars[i] != null && currentAktiveChars[i].GetComponent<Player>().GetCharID() == charID)
            {
                currentAktiveChars[i].SetActive(true);
                break;
            }

        }
    }
    public void EneableAllChars()
    {
        for (int i = 0; i < currentAktiveChars.Length; i++)
        {
            if (currentAktiveChars[i] != null)
            {
                currentAktiveChars[i].SetActive(true);
            }


        }
    }

    public GameObject GetAktiveChar(int index)
    {
        return currentAktiveChars[index];
    }
    IEnumerator FindPlayers()
    {
        yield return new WaitForSeconds(0.5f);
        currentAktiveChars = GameObject.FindGameObjectsWithTag(playerTag);
    }

}
