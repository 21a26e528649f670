using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnUIwhenPlayerNear : MonoBehaviour
{
    /// <summary>
    /// When u get this close to the axe the hint appear
    /// </summary>
    [SerializeField]
    float spawnRadius;

    /// <summary>
    /// How long the hint axe is visible
    /// </summary>
    [SerializeField]
    float displayDuration;

    /// <summary>
    /// The hint UI that should be spawned
    /// </summary>
    [SerializeField]
    GameObject uiToSpawn;

    /// <summary>
    /// Should the players be stopped and looked at the UI
    /// </summary>
    [SerializeField]
    bool stopPlayers;

    GameObject[] players;

    /// <summary>
    /// Has the UI already spawned
    /// </summary>
    bool triggered;

    /// <summary>
    /// The instanziated hint UI 
    /// </summary>
    GameObject spawnedThing;


    // Start is called before the first frame update
    void Start()
    {
        // Players are collected once here, so a player spawned after Start is ignored.
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // One-shot: once the hint has spawned it never spawns again, even after it is destroyed.
        if (!triggered)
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
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes the Player stand still and loook at the hint uI
    /// </summary>
    void StopPlayersAndFaceHint()
    {
        for (int i = 0; i < players.Length; i++)
        {
            // Every object tagged Player must carry a NavMeshAgent, or this throws.
            players[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            players[i].transform.LookAt(transform.position);
        }
    }

    IEnumerator SpawnUI()
    {
        spawnedThing = Instantiate(uiToSpawn);

        // Set before the wait, so the next Update does not spawn a second hint while this one is
        // shown.
        triggered = true;
        yield return new WaitForSeconds(displayDuration);
        Destroy(spawnedThing);        
    }
}
