/*
 * Prepares enemies already placed under this object: on Start, each child EnemyCharacter gets the
 * enemy level from LevelWinManager and then adds its class components.
 */
using UnityEngine;

public class EnemySetupOnStart : MonoBehaviour
{
    private EnemyCharacter[] enemyCharacters;
    // Start is called before the first frame update
    void Start()
    {
        enemyCharacters = GetComponentsInChildren<EnemyCharacter>();

        for (int i = 0; i < enemyCharacters.Length; i++)
        {
            enemyCharacters[i].SetLevel(LevelWinManager.instance.GetLevelData().GetEnemyLevel());
            enemyCharacters[i].AddCompononetsFromEnemy();
        }
    }

   
}
