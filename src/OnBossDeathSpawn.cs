using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Instanziert ein Zusätzlichenboss wenn der Endboss stirbt
/// </summary>
public class OnBossDeathSpawn : MonoBehaviour
{
    [Header("EnemyPrefab")]

    /// <summary>
    /// Zu spawnender Enemy
    /// </summary>
    [SerializeField]
    private GameObject prefabToSpawn;

    /// <summary>
    /// Stelle an der der Enemy gespawned wird (-20 Richtung Spawn)
    /// </summary>
    [SerializeField]
    private Transform spawnPoint;


    /// <summary>
    /// Endboss
    /// </summary>
    private GameObject boss;

    /// <summary>
    /// Endboss Health
    /// </summary>
    private EnemyHealth bossHealth;

    private GameObject[] players;

    private int enemyLevel;

    /// <summary>
    /// Abstand von der Kameraposition
    /// </summary>
    [SerializeField]
    private Vector3 baseOffset = new Vector3(20.0f, 0.0f, 0.0f);

    private float onMeshThreshold = 3;

    private Vector3 bossDefaultSpawn;
    #region LifeCycle methods
    void Start()
    {
        enemyLevel = LevelWinManager.instance.GetLevelData().GetEnemyLevel();
        // The boss and players are looked up one second after Start, so a boss death before then
        // spawns nothing.
        StartCoroutine(StartWithDelay());

        // The Inspector position is kept as a fallback because SpawnOnDeath moves spawnPoint
        // itself.
        bossDefaultSpawn = spawnPoint.position;

    }

    IEnumerator StartWithDelay()
    {
        yield return new WaitForSeconds(1.0f);

        players = GameObject.FindGameObjectsWithTag("Player");

        // A scene object with OnDeathFlyAway is required; the first one found is treated as the
        // boss.
        boss = FindObjectOfType<OnDeathFlyAway>().gameObject;
        bossHealth = boss.GetComponent<EnemyHealth>();
        bossHealth.OnDeath += SpawnOnDeath;
    }
    #endregion

    /// <summary>
    /// Charakter am Spawnpunkt Spawnen und Target auswählen
    /// </summary>
    void SpawnOnDeath()
    {
        Vector3 cameraTarget = Camera.main.GetComponent<CameraControl>().GetDesiredCameraPosition();
        // Example: a desired camera position of (5, 12, -3) becomes (25, 1, -3) with the default
        // baseOffset.
        cameraTarget.y = 1.0f;
        cameraTarget += baseOffset;

        spawnPoint.position = cameraTarget;

        GameObject enemySpawn = Instantiate(prefabToSpawn, spawnPoint.position, spawnPoint.rotation);
        if (!IsAgentOnNavMesh(enemySpawn))
        {
            Debug.Log("Boss is not over NavMesh changing to default spawn");
            // The enemy is inactive while it is moved and comes back active at the fallback, which
            // is not checked again.
            enemySpawn.SetActive(false);
            enemySpawn.transform.position = bossDefaultSpawn;
            enemySpawn.SetActive(true);
        }

        EnemyCharacter enemy = enemySpawn.GetComponent<EnemyCharacter>();
        enemy.SetLevel(enemyLevel);
        enemy.AddCompononetsFromEnemy();

        SetRandomPlayerAsTarget(enemy);
    }


    public bool IsAgentOnNavMesh(GameObject agentObject)

    {
        Vector3 agentPosition = agentObject.transform.position;

        NavMeshHit hit;

        // Check for nearest point on navmesh to agent, within onMeshThreshold
        if (NavMesh.SamplePosition(agentPosition, out hit, onMeshThreshold, NavMesh.AllAreas))

        {
            // Check if the positions are vertically aligned

            if (Mathf.Approximately(agentPosition.x, hit.position.x)

                && Mathf.Approximately(agentPosition.z, hit.position.z))

            {
                // Only a mesh point straight below or level with the agent counts: same x and z,
                // and a y no higher.
                return agentPosition.y >= hit.position.y;
            }
        }

        return false;

    }

    private void SetRandomPlayerAsTarget(EnemyCharacter enemyChar)
    {
        // The integer Random.Range excludes its maximum, so the index stays within the players
        // array; at least one player is needed.
        int randomPlayerIndex = Random.Range(0, players.Length);
        GameObject randomPlayer = players[randomPlayerIndex];
        enemyChar.GetComponent<EnemyAI>().SetTarget(randomPlayer, true);
    }

}
