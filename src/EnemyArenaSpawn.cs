/*
 * Spawns one wave of leveled enemies at distinct random spawn points and gives each enemy a random
 * Player-tagged object as its EnemyAI target. Start caches the players and the enemy level from
 * LevelWinManager, and EnemySpawnManager calls SpawnWaveNumber once per wave. Points used during a
 * wave are taken out of spawnPoints so no two enemies share one, then put back after the wave.
 * GetEnemyCount totals the counts of all waves.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyArenaSpawn : MonoBehaviour
{
    [SerializeField] private GameObject enemyToSpawn;

    [Header("Enemys in a wave may not be more then spawnPoints")]
    [SerializeField] private List<Transform> spawnPoints;

    private List<Transform> removedSpawnPoints = new List<Transform>();

    [SerializeField] private int[] enemyCountInWave;

    private int enemyLevel = 0;

    private GameObject[] players;
    // Start is called before the first frame update
    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");

        enemyLevel = LevelWinManager.instance.GetLevelData().GetEnemyLevel();
    }

    public void SpawnWaveNumber(int waveNumber)
    {
        // Each spawn removes a point, so a wave's count must not exceed spawnPoints.Count.
        for (int i = 0; i < enemyCountInWave[waveNumber]; i++)
        {

            // The integer overload excludes the upper bound, so the index is valid for the list as
            // it currently stands.
            int randomPos = Random.Range(0, spawnPoints.Count);

            Transform spawnLocation = spawnPoints[randomPos];

            GameObject enemy = Instantiate(enemyToSpawn, spawnLocation.position, spawnLocation.rotation);

            EnemyCharacter enemyChar = enemy.GetComponent<EnemyCharacter>();

            enemyChar.SetLevel(enemyLevel);

            enemyChar.AddCompononetsFromEnemy();

            SetRandomPlayerAsTarget(enemyChar);
            
            // The side list remembers used points so they can be restored once the wave is done.
            removedSpawnPoints.Add(spawnLocation);

            spawnPoints.RemoveAt(randomPos);

        }

        // Walking backwards lets RemoveAt(i) shrink the list without skipping entries; restored
        // points go to the end of spawnPoints, so the list order changes between waves.
        for (int i = removedSpawnPoints.Count - 1; i >= 0; i--)
        {
            Transform removedSpawnPoint = removedSpawnPoints[i];

            spawnPoints.Add(removedSpawnPoint);

            removedSpawnPoints.RemoveAt(i);
        }

    }

    /// <summary>
    /// For counts {3, 5} this returns 8.
    /// </summary>
    public int GetEnemyCount()
    {
        int enemyCount = 0;

        for (int i = 0; i < enemyCountInWave.Length; i++)
        {
            enemyCount += enemyCountInWave[i];

        }
        return enemyCount;
    }

    void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        int playerIndex = UnityEngine.Random.Range(0, players.Length);

        GameObject target = players[playerIndex];

        enemyChar.GetComponent<EnemyAI>().SetTarget(target, true);
    }


}
