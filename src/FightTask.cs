/*
 * Tutorial task that spawns a single enemy at enemySpawn with a set health and can point the move
 * highlighter at that spawn. It advances TaskHandler once the enemy object is destroyed. StartTask
 * sets enemySpawned, which Update needs before it checks anything, and the continue button stays
 * hidden until the fight ends.
 */
using UnityEngine;

public class FightTask : Task
{

    [Header("FightTask Specific")]
    [SerializeField]
    private GameObject enemy;
    [SerializeField]
    private int enemyHealthAtTask;
    [SerializeField]
    private Transform enemySpawn;

    [SerializeField]
    private GameObject moveHighlighter;

    private bool enemySpawned = false;
    private GameObject enemyInstance;


    public override void Update()
    {
        if (taskIsEneabled && enemySpawned)
        {
            // A destroyed Unity object compares equal to null, so this test catches the enemy's
            // death.
            if (enemyInstance == null)
            {
                TaskHandler.instance.continueButton.gameObject.SetActive(true);
                // Cleared before moving on so Update does not call GoToNextTask again on later
                // frames.
                taskIsEneabled = false;
                if (moveHighlighter != null)
                {
                    moveHighlighter.GetComponent<MoveToHighlighter>().StopMoveHighlighter();
                }
                TaskHandler.instance.GoToNextTask();
            }
        }

    }

    public override void StartTask()
    {
        base.StartTask();
        TaskHandler.instance.continueButton.gameObject.SetActive(false);
        enemyInstance = Instantiate(enemy, enemySpawn);
        EnemyHealth enemyHealthscript = enemyInstance.GetComponent<EnemyHealth>();
        if (enemyHealthscript != null)
        {
            enemyHealthscript.startingHealth = enemyHealthAtTask;
            enemyHealthscript.currentHealth = enemyHealthAtTask;
        }
        enemySpawned = true;
        if (moveHighlighter != null)
        {
            moveHighlighter.GetComponent<MoveToHighlighter>().ShowMoveHighighter(enemySpawn);
        }

    }

    public override void EndTask()
    {
        base.EndTask();
        TaskHandler.instance.continueButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// A red sphere of radius 1 marks the spawn point in the editor while the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        if (enemySpawn != null)
        {
            Gizmos.DrawWireSphere(enemySpawn.position, 1f);
        }

    }

}
