/*
 * Holds an enemy's EnemyClass and level; spawners call SetLevel first, then
 * AddCompononetsFromEnemy passes this GameObject and the stored level to the class. The level
 * stays 0 if SetLevel is skipped.
 */
using UnityEngine;

public class EnemyCharacter : MonoBehaviour
{
    [SerializeField] private EnemyClass enemyClass;

    private int enemyLevel = 0; 

    public void SetLevel(int level)
    {
        enemyLevel = level;

    }

    public void AddCompononetsFromEnemy()
    {
        enemyClass.AddComponents(gameObject, enemyLevel);

    }

    public EnemyClass GetEnemyClass() { return enemyClass; }


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 12f);
    }
}
