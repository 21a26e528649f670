/*
 * On the level-won event, waits initalWaitTime seconds, instantiates the UI prefab, then destroys
 * it after uiDisplayTime more seconds. With the defaults it appears 2 seconds after the win and is
 * gone at 6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorySpawnUIPrefab : MonoBehaviour
{
    [SerializeField]
    GameObject uiToSpawn;

    [SerializeField]
    float initalWaitTime = 2f;

    [SerializeField]
    float uiDisplayTime = 4f;

    // Start is called before the first frame update
    void Start()
    {
        LevelWinManager.instance.levelWon += SpawnUI;
    }

    void SpawnUI()
    {
        StartCoroutine(SpawnUIAfter());
    }

    IEnumerator SpawnUIAfter()
    {
        yield return new WaitForSeconds(initalWaitTime);

        GameObject spawnedUI = Instantiate(uiToSpawn);

        yield return new WaitForSeconds(uiDisplayTime);

        Destroy(spawnedUI);
    }

}
