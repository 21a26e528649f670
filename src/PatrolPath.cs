/*
 * Sets up one enemy to patrol this object's child waypoints: on Start it levels the enemy, adds
 * its class components and assigns itself as the enemy's EnemyAI patrol path. In the editor it
 * draws each child as a sphere, joined in hierarchy order by lines that close back to the first.
 */
using UnityEngine;

public class PatrolPath : MonoBehaviour
{
    [SerializeField]
    private GameObject enemyToPatrol;

    // Start is called before the first frame update

    private void Start()
    {
      EnemyCharacter enemyChar =  enemyToPatrol.GetComponent<EnemyCharacter>();
      enemyChar.SetLevel(LevelWinManager.instance.GetLevelData().GetEnemyLevel());
      enemyChar.AddCompononetsFromEnemy();
      enemyChar.GetComponent<EnemyAI>().patrolPath = this;
    }

    private void OnDrawGizmos()
    {
        // Needs at least one child; foreach over a Transform visits its direct children in
        // hierarchy order.
        Vector3 startPosition = transform.GetChild(0).position;
        Vector3 previousPosition = startPosition;

        foreach (Transform waypoints in transform)
        {
            Gizmos.DrawSphere(waypoints.position, 1);
            Gizmos.DrawLine(previousPosition, waypoints.position);
            previousPosition = waypoints.position;
        }
        Gizmos.DrawLine(previousPosition, startPosition);

    }

    
}
