using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Do not use please use the second Script
/// </summary>
public class StorySpawnUi : MonoBehaviour
{
    [Header("Gereral things you need to spawn")]
    [SerializeField]
    string textToShow;

    [SerializeField]
    GameObject uiToSpawn;

    [Header("only is active when game Finished")]
    [SerializeField]
    bool activateOnEndAnimation;

    /// <summary>
    /// Need to win game after the last Cutscene
    /// </summary>
    [Header("should trigger WinCanvas")]
    [SerializeField]
    bool isLastAnimation;

    [Header("Should the players be stopped and look at the Target")]
    [SerializeField]
    bool stopPlayers;

    GameObject[] players;

    bool gameFinished;

    bool triggered;

    /// <summary>
    /// Instanzierte UI
    /// </summary>
    GameObject spawnedUI;

    /// <summary>
    /// Activation radius
    /// </summary>
    [SerializeField]
    float spawnRadius = 5f;

    /// <summary>
    /// For how long the UI should be active
    /// </summary>
    [SerializeField]
    float displayDuration = 4f;

    // Start is called before the first frame update
    void Start()
    {
        // Players are collected once here, so a player spawned after Start is never checked
        // against the radius.
        players = GameObject.FindGameObjectsWithTag("Player");

        if(activateOnEndAnimation)
        {
            LevelWinManager.instance.levelWon += ActivateOnEndAnimation;
        }
        else
        {
            // Without the end-animation flag, the proximity check is armed 1.5 seconds after Start
            // instead of waiting for the level-won event.
            StartCoroutine(ActiveWithSmallDelay());
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The check runs only once armed. It stops for good once SpawnUI sets triggered, so the UI
        // spawns at most once.
        if (gameFinished && !triggered)
        {
            for (int i = 0; i < players.Length; i++)
            {

                float distance = Vector3.Distance(transform.position, players[i].transform.position);

                if (distance <= spawnRadius)
                {
                    if(stopPlayers)
                    {
                        StopPlayersAndFaceHint();
                    }

                    StartCoroutine(SpawnUI());
                    // One player in range is enough; break keeps the remaining players from
                    // starting another spawn in the same frame.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Activates the Check for triggering
    /// </summary>
    void ActivateOnEndAnimation()
    {
        gameFinished = true;
    }

    void StopPlayersAndFaceHint()
    {
        for (int i = 0; i < players.Length; i++)
        {
            players[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            players[i].transform.LookAt(transform.position);
        }
    }

    /// <summary>
    /// instanziert die UI, zerstört sie nach displayDuration und beendet bei isLastAnimation das Spiel
    /// </summary>
    /// <returns>nothing</returns>
    IEnumerator SpawnUI()
    {
        spawnedUI = Instantiate(uiToSpawn);
        // The prefab needs a Text somewhere among its children; its text is replaced by
        // textToShow.
        spawnedUI.GetComponentInChildren<Text>().text = textToShow;
        // Set before the wait, so the following Updates do not trigger again while the UI is
        // shown.
        triggered = true;

        yield return new WaitForSeconds(displayDuration);
        Destroy(spawnedUI);

        // The game ends only after the UI is destroyed, displayDuration seconds after the trigger.
        if(isLastAnimation)
        {
            LevelWinManager.instance.EndGameByAnimation();
        }

    }

    /// <summary>
    /// only Called if the Just by Start activated
    /// (for use in the Tutorial Stage for example)
    /// </summary>
    /// <returns>nothing</returns>
    IEnumerator ActiveWithSmallDelay()
    {
        yield return new WaitForSeconds(1.5f);
        gameFinished = true;
    }


    // Drawning gizmos in the Unity Editor
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, spawnRadius);
    }
}
