/*
 * Counts the enemies a level must defeat: initalEnemyCount plus whatever each EnemyArenaSpawn
 * reports at Start. It raises onLevelWon two seconds after ReduceEnemyCount brings the count to
 * exactly zero.
 */
using System.Collections;
using UnityEngine;

public class CheckIfEnemysDead : MonoBehaviour
{

    [SerializeField]
    private int initalEnemyCount;

    private EnemyArenaSpawn[] enemySpawns;

    private int enemycount;
    public event OnLevelWon onLevelWon;


    public delegate void OnLevelWon();


    void Start()
    {
        enemycount += initalEnemyCount;
        enemySpawns = FindObjectsOfType<EnemyArenaSpawn>();
        for (int i = 0; i < enemySpawns.Length; i++)
        {
            enemycount += enemySpawns[i].GetEnemyCount();
        }
    }

    private IEnumerator EndLevel()
    {
        yield return new WaitForSeconds(2f);
        if (onLevelWon != null)
        {
            onLevelWon();
        }
    }

    public void ReduceEnemyCount()
    {
        enemycount--;
        // This is an equality test. For example, 3 initial enemies plus 2 spawned need five calls,
        // and a count that drops below zero never fires the event.
        if (enemycount == 0)
        {
            StartCoroutine(EndLevel());
        }
    }

    public void AddOneToEnemyCount()
    {
        enemycount += 1;
    }

}
