/*
 * Spawns one enemy at each spawn point, using the point's position and rotation, shortly after
 * Start. Each instance is leveled with the enemy level read from LevelWinManager before its class
 * components are added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnemySpawn : MonoBehaviour
{
    [Header("Spawn")]
    public Transform[] spawnPoints; 

    [Header("EnemyPrefab")]
    public GameObject enemy; 

    private int enemyLevel = 0;  

    void Start() 
    {
        enemyLevel = LevelWinManager.instance.GetLevelData().GetEnemyLevel();
        
        StartCoroutine(Spawn());

    }

    IEnumerator Spawn()
    {
        // Waits 0.1 seconds of scaled time before the first instance.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < spawnPoints.Length; i++)
        {

            GameObject prefab = Instantiate(
                enemy, 
                spawnPoints[i].position, 
                spawnPoints[i].rotation
            ) as GameObject;

            EnemyCharacter enemyChar = prefab.GetComponent<EnemyCharacter>();

            enemyChar.SetLevel(enemyLevel);
            enemyChar.AddCompononetsFromEnemy();

        }
    }
}
