/*
 * Tutorial task that spawns one enemy at each spawn transform with a set health, shows only its
 * assigned ability button with a highlighter, and advances TaskHandler once the enemy at the first
 * spawn point is gone. StartTask fills enemyInstance and sets enemySpawned, and Update checks
 * nothing until both have happened. EndTask hides the button, destroys the highlighter and shows
 * the continue button again.
 */
using UnityEngine;

public class AbilityTask : Task
{

    [Header("AbilityTask Specific")]
    [SerializeField]
    private GameObject enemy;
    [SerializeField]
    private int enemyHealthAtTask;
    [SerializeField]
    private Transform[] enemySpawns = new Transform[3];
    [SerializeField]
    private AbilityCoolDown coolDownButton;
    private bool enemySpawned = false;
    private GameObject[] enemyInstance;
    private AbilityHighlighterIntroLevel highlighter;

    private void Start()
    {
        // Sized to match enemySpawns so StartTask can use the same index i for both arrays.
        enemyInstance = new GameObject[enemySpawns.Length];
    }

    public override void Update()
    {

        if (taskIsEneabled && enemySpawned)
        {
            // Only slot 0 is checked. A destroyed Unity object compares equal to null, so the task
            // advances when that enemy dies, whatever state the other spawned enemies are in.
            if (enemyInstance[0] == null)
            {
                TaskHandler.instance.continueButton.gameObject.SetActive(true);
                // Cleared before GoToNextTask so later frames do not call it a second time.
                taskIsEneabled = false;

                TaskHandler.instance.GoToNextTask();
            }
        }
    }

    public override void StartTask()
    {
        base.StartTask();
        TaskHandler.instance.continueButton.gameObject.SetActive(false);
        for (int i = 0; i < enemySpawns.Length; i++)
        {
            enemyInstance[i] = Instantiate(enemy, enemySpawns[i]);
            EnemyHealth enemyHealthscript = enemyInstance[i].GetComponent<EnemyHealth>();
            if (enemyHealthscript != null)
            {
                // Both values are set so the enemy starts at full health, using the task-specific
                // amount.
                enemyHealthscript.startingHealth = enemyHealthAtTask;
                enemyHealthscript.currentHealth = enemyHealthAtTask;
            }
        }
        enemySpawned = true;
        SetUpAbilityButton();

    }

    public override void EndTask()
    {
        base.EndTask();
        TaskHandler.instance.continueButton.gameObject.SetActive(true);

        if (highlighter != null)
        {
            Destroy(highlighter.gameObject);
        }
        coolDownButton.gameObject.SetActive(false);

    }

    private void SetUpAbilityButton()
    {
        Canvas abilityCanvas = TaskHandler.instance.AbilityCanvas;
        abilityCanvas.enabled = true;
        // Turning every ability button off first leaves coolDownButton as the only one shown.
        AbilityCoolDown[] abilityCoolDowns = abilityCanvas.GetComponentsInChildren<AbilityCoolDown>();
        for (int i = 0; i < abilityCoolDowns.Length; i++)
        {
            abilityCoolDowns[i].gameObject.SetActive(false);
        }
        coolDownButton.gameObject.SetActive(true);
        highlighter = coolDownButton.GetComponentInChildren<AbilityHighlighterIntroLevel>();
        if (highlighter != null)
        {
            highlighter.StartHighlighter();
        }
    }
}
