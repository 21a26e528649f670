/*
 * Guides the hero whose CharakterID matches charToMoveID toward a target by sending a highlighter
 * from above the hero to that target. ShowMoveHighighter spawns the highlighter spawnOffset units
 * above the hero, and Update then moves it at speed units per second. Within 0.5 units of the
 * target it snaps back above the hero, so the trip repeats. Once the hero is within 10 units of
 * the target while the highlighter has arrived, motion stops and its canvas is hidden.
 * StopMoveHighlighter ends the motion and destroys the instance.
 */
using UnityEngine;

public class MoveToHighlighter : MonoBehaviour
{
    [SerializeField] float speed;
    [SerializeField] GameObject moveHighlighter;
    [SerializeField] CharakterID charToMoveID;
    [SerializeField] float spawnOffset = 9;

    GameObject[] players;
    GameObject selectedPlayer;
    GameObject spawndHighlighter;

    bool highlighterSpawned;
    bool arrivedAtTarget;
    bool heroCloseToTarget;

    Transform moveToLokation;

    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");

        FindSpecificHero();
    }

    void FindSpecificHero()
    {
        for (int i = 0; i < players.Length; i++)
        {
            Player currentPlayer = players[i].GetComponent<Player>();

            // If several players match, the last one found is kept; if none match, selectedPlayer
            // stays null.
            if (currentPlayer.GetCharID() == charToMoveID)
            {
                selectedPlayer = players[i];
            }
        }
    }

    void Update()
    {
        if (highlighterSpawned)
        {
            float moveSpeed = speed * Time.deltaTime;

            // MoveTowards does not overshoot: at speed 20 and 0.02 s per frame it advances 0.4
            // units until it reaches the target.
            spawndHighlighter.transform.position = Vector3.MoveTowards(spawndHighlighter.transform.position, moveToLokation.position, moveSpeed);

            arrivedAtTarget = Vector3.Distance(spawndHighlighter.transform.position, moveToLokation.position) < 0.5f;
            if(arrivedAtTarget)
            {
                Vector3 playerPos = selectedPlayer.transform.position;
                playerPos.y += spawnOffset;
                spawndHighlighter.transform.position = playerPos;
            }

            heroCloseToTarget = Vector3.Distance(selectedPlayer.transform.position, moveToLokation.position) < 10f; ;
            if (heroCloseToTarget && arrivedAtTarget)
            {
                highlighterSpawned = false;
                spawndHighlighter.GetComponent<Canvas>().enabled = false;
            }
        }
    }

    public void ShowMoveHighighter(Transform target)
    {
        moveToLokation = target;

        Vector3 playerPos = selectedPlayer.transform.position;
        playerPos.y += spawnOffset;

        spawndHighlighter = Instantiate(moveHighlighter, playerPos, moveHighlighter.transform.rotation);
        spawndHighlighter.transform.position = playerPos;

        highlighterSpawned = true;
    }

    public void StopMoveHighlighter()
    {
        highlighterSpawned = false;
        Destroy(spawndHighlighter);
    }
}
