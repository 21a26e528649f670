/*
 * Runs timed waves for every EnemyArenaSpawn on this GameObject: after initalWaitTime seconds each
 * spawner spawns wave 0, then after waveWaitTime seconds the next wave, until waveCount waves are
 * done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnemySpawnManager : MonoBehaviour
{

    private EnemyArenaSpawn[] enemyArenaSpawns;

    [SerializeField]
    private int initalWaitTime = 1;

    [SerializeField]
    private int waveCount = 1;

    [SerializeField]
    private int waveWaitTime = 2;

    // Start is called before the first frame update
    void Start()
    {
        enemyArenaSpawns = GetComponents<EnemyArenaSpawn>();
        StartCoroutine(StartSpawning());
    }

    IEnumerator StartSpawning()
    {
        yield return new WaitForSeconds(initalWaitTime);

        int currentWave = 0;

        // With waveCount 3 and waits of 1 and 2, waves start 1, 3 and 5 seconds after Start; each
        // spawner's enemyCountInWave needs at least waveCount entries.
        while (currentWave < waveCount)
        {

            for (int i = 0; i < enemyArenaSpawns.Length; i++)
            {
                enemyArenaSpawns[i].SpawnWaveNumber(currentWave);
            }
            currentWave++;

            yield return new WaitForSeconds(waveWaitTime);
        }

    }
}
