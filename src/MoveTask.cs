/*
 * Tutorial task that completes when a player comes within moveTaskRadius of targetTransform. With
 * moveWithSpecific off, any Player-tagged object counts. With it on, only the player whose
 * Player.GetCharID matches specificCharID counts, and that player is found once in Start.
 * StartTask spawns a particle effect at the target and points the move highlighter there, and
 * EndTask removes both.
 */
using UnityEngine;

public class MoveTask : Task
{

    [Header("MoveTask Specific")]
    [SerializeField]
    private Transform targetTransform;
    [SerializeField]
    private GameObject particleEffekt;
    [SerializeField]
    private int moveTaskRadius = 2;
    [SerializeField]
    private GameObject moveHighlighter;
    [Header("Move with Specific Char")]
    [SerializeField]
    private bool moveWithSpecific;
    [SerializeField]
    private CharakterID specificCharID;
    private GameObject[] players;
    private GameObject particle;
    private GameObject theOnePlayer;

    private void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // If several players match, the last one in the array is kept. If none match, theOnePlayer
        // stays null.
        FindSpecificHero();
    }

    private void FindSpecificHero()
    {
        if (moveWithSpecific)
        {
            for (int i = 0; i < players.Length; i++)
            {
                Player playerScript = players[i].GetComponent<Player>();
                if (playerScript.GetCharID() == specificCharID)
                {
                    theOnePlayer = players[i];
                }
            }
        }
    }

    public override void Update()
    {
        if (taskIsEneabled && !moveWithSpecific)
        {
            for (int i = 0; i < players.Length; i++)
            {
                // Vector3.Distance is the straight-line distance in 3D, so height differences
                // count too. With a radius of 2, a player 1.5 units away completes the task.
                float distance = Vector3.Distance(targetTransform.position, players[i].transform.position);

                if (distance <= moveTaskRadius)
                {
                    taskIsEneabled = false;
                    TaskHandler.instance.GoToNextTask();
                    // One player in range is enough, and the loop stops so GoToNextTask runs only
                    // once.
                    break;
                }
            }
        }

        if (taskIsEneabled && moveWithSpecific)
        {
            float distance = Vector3.Distance(targetTransform.position, theOnePlayer.transform.position);

            if (distance <= moveTaskRadius)
            {
                taskIsEneabled = false;
                TaskHandler.instance.GoToNextTask();
            }
        }

    }

    public override void StartTask()
    {
        base.StartTask();
        // Parented to the target so it moves with it; EndTask destroys it.
        particle = Instantiate(particleEffekt, targetTransform);
        TaskHandler.instance.continueButton.gameObject.SetActive(false);
        if (moveHighlighter != null)
        {
            moveHighlighter.GetComponent<MoveToHighlighter>().ShowMoveHighighter(targetTransform);
        }

    }

    public override void EndTask()
    {
        base.EndTask();
        Destroy(particle);

        if (moveHighlighter != null)
        {
            moveHighlighter.GetComponent<MoveToHighlighter>().StopMoveHighlighter();
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // Editor gizmo that shows the completion radius around the target.
        Gizmos.DrawWireSphere(targetTransform.position, moveTaskRadius);
    }

}
