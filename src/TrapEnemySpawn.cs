/*
 * Springs a one-time ambush: once any tagged player comes within triggerRange, it plays an
 * optional particle effect and spawns random enemy prefabs at distinct spawn points, each set to
 * the level's enemy level and aimed at a random player.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapEnemySpawn : MonoBehaviour
{
    [SerializeField] [Header("Enemys")] private GameObject[] enemysToSpawn;
    private int enemyLevel;
    private GameObject[] players;
    private ParticleSystem spawnEffekt;
    private List<Transform> spawns = new List<Transform>();
    private TrapSpawnPoint[] spawnPoints;
    private bool triggered;
    [SerializeField] [Header("misc")] private float triggerRange = 5.0f;

    // Use this for initialization
    private void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        enemyLevel = LevelWinManager.instance.GetLevelData().GetEnemyLevel();
        spawnPoints = GetComponentsInChildren<TrapSpawnPoint>();
        // Spawn points are the transforms of TrapSpawnPoint components on this object or its
        // children; each is used at most once.
        for (var i = 0; i < spawnPoints.Length; i++) spawns.Add(spawnPoints[i].transform);
        spawnEffekt = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!triggered)
            for (var i = 0; i < players.Length; i++)
            {
                var distanceToPlayer = Vector3.Distance(transform.position, players[i].transform.position);
                if (distanceToPlayer <= triggerRange)
                {
                    SpawnEnemys();
                    break;
                }
            }
    }

    private void SpawnEnemys()
    {
        // Set first so Update never spawns a second wave.
        triggered = true;
        if (spawnEffekt != null) spawnEffekt.Play();
        // Unity's int Random.Range excludes the upper bound: with 4 prefabs the count is 1, 2 or
        // 3, capped by the number of spawn points.
        var randomEnemysToSpawn = Random.Range(1, enemysToSpawn.Length);
        for (var i = 0; i < randomEnemysToSpawn && spawns.Count > 0; i++)
        {
            // Prefabs are drawn with replacement, so the same enemy type can appear more than
            // once.
            var randomEnemyIndex = Random.Range(0, enemysToSpawn.Length);
            var randomSpawnIndex = Random.Range(0, spawns.Count);
            var randomSpawnPoint = spawns[randomSpawnIndex];
            var spawnedEnemy = Instantiate(enemysToSpawn[randomEnemyIndex], randomSpawnPoint.position,
                randomSpawnPoint.rotation);
            var enemyChar = spawnedEnemy.GetComponent<EnemyCharacter>();
            enemyChar.SetLevel(enemyLevel);
            enemyChar.AddCompononetsFromEnemy();
            SetRandomPlayerAsTarget(enemyChar);
            // Removing the used point shrinks the pool; spawning stops once every point is used.
            spawns.RemoveAt(randomSpawnIndex);
        }
    }

    private void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        var randomPlayer = Random.Range(0, players.Length);
        var target = players[randomPlayer];
        enemyChar.GetComponent<EnemyAI>().SetTarget(target, true);
    }

    /// <summary>
    /// Draws the trigger radius in the editor when the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, triggerRange);
    }
}
