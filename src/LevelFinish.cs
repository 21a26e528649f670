/*
 * Level exit trigger that wins the level only after the nearby enemies are dead. Five seconds
 * after Start it finds the non-trigger colliders within searchRadius whose object has a Rigidbody
 * and EnemyHealth, counts them and subscribes to their OnDeath. When those deaths bring the count
 * to zero, the box collider is enabled. The first Player-tagged collider inside it then calls
 * LevelWinManager.WinLevel, and only once.
 */
using System.Collections;
using UnityEngine;

public class LevelFinish : MonoBehaviour
{
    public float searchRadius;
    private int enemycount;
    private bool allEnemysDead;
    private bool levelWonTriggered;
    private LevelWinManager levelWinManager;
    private BoxCollider boxCollider;

    private void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        // Disabled at start so no trigger callbacks happen before the area is cleared.
        boxCollider.enabled = false;
        levelWinManager = FindObjectOfType<LevelWinManager>();
        StartCoroutine(SearchForEnemysNearby());
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!allEnemysDead)
        {
            return;
        }
        if (levelWonTriggered)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            levelWonTriggered = true;
            levelWinManager.WinLevel();
        }

    }

    /// <summary>
    /// Repeats the Enter checks on every physics step while a collider stays inside.
    /// levelWonTriggered keeps WinLevel to a single call.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (!allEnemysDead)
        {
            return;
        }
        if (levelWonTriggered)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            levelWonTriggered = true;
            levelWinManager.WinLevel();
        }
    }

    private IEnumerator SearchForEnemysNearby()
    {

        yield return new WaitForSeconds(5);
        Collider[] colliders = Physics.OverlapSphere(this.transform.position, searchRadius);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].isTrigger)
            {
                continue;
            }
            // Colliders whose GameObject has no Rigidbody or no EnemyHealth are skipped.
            Rigidbody rigidbody = colliders[i].GetComponent<Rigidbody>();
            if (!rigidbody)
            {
                continue;
            }
            EnemyHealth enemyHealthScript = rigidbody.GetComponent<EnemyHealth>();
            if (!enemyHealthScript)
            {
                continue;
            }
            enemycount++;
            enemyHealthScript.OnDeath += ReduceEnemyCount;
        }
    }

    public void ReduceEnemyCount()
    {
        enemycount--;
        // This runs only from OnDeath callbacks, and a count of exactly zero enables the exit.
        if (enemycount == 0)
        {
            allEnemysDead = true;
            boxCollider.enabled = true;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, this.searchRadius);
    }

}
