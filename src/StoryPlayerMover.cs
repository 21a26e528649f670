/*
 * On level win, takes input away from the players and walks each one by NavMeshAgent to a matching
 * target at story speed. When a particle object is set, the second player's arrival within 4 units
 * of the second target plays every child particle system once and, a third of the first system's
 * duration later, hides an optional object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class StoryPlayerMover : MonoBehaviour
{
    [SerializeField] [Header("Player Move to")]
    private Transform[] playerTargetTransform;
    private GameObject[] players;
    [SerializeField] private float playerSpeed = 2.5f;
    private PlayerMovementManager playerMovementManager;
    private PlayerMovementDoubleTab playerDoubleTabManager;
    [SerializeField] [Header("optional: Play animation")]
    private GameObject particleGameObject;
    [SerializeField]
    [Header("optional: GameObjectToDisable")]
    private GameObject objectToDisable;
    private bool animationStarted;
    private bool particlePlayed;
    // Use this for initialization
    private void Start()
    {
        LevelWinManager.instance.levelWon += MovePlayerToPosition;
        playerMovementManager = FindObjectOfType<PlayerMovementManager>();
        playerDoubleTabManager = FindObjectOfType<PlayerMovementDoubleTab>();
        players = GameObject.FindGameObjectsWithTag("Player");
        
       

    }

    // Update is called once per frame
    private void Update()
    {
        if (animationStarted && particleGameObject != null)
        {
            // Uses index 1 for both arrays, so this needs at least two players and two targets.
            var playerDistanceToLocation = Vector3.Distance(players[1].transform.position,
                playerTargetTransform[1].position) < 4.0f;
            if (playerDistanceToLocation && !particlePlayed)
            {
                
                StartCoroutine(StartParticleEffektAndDisableObject());
                // Set so the effect starts only once, though Update keeps checking the distance.
                particlePlayed = true;
            }
        }
    }

    private IEnumerator StartParticleEffektAndDisableObject()
    {
        var allSystems = particleGameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < allSystems.Length; i++)
        {
            allSystems[i].Play();
        }
        // A first system lasting 3 s gives a 1 s wait.
        yield return new WaitForSeconds(allSystems[0].main.duration / 3.0f);
        if (objectToDisable != null)
        {
            objectToDisable.SetActive(false);
        }
    }

    private void MovePlayerToPosition()
    {
        playerMovementManager.enabled = false;
        playerDoubleTabManager.enabled = false;
        // Player i goes to target i, so there must be at least as many tagged players as targets.
        for (var i = 0; i < playerTargetTransform.Length; i++)
        {
            var playerNavmesh = players[i].GetComponent<NavMeshAgent>();
            playerNavmesh.SetDestination(playerTargetTransform[i].position);
            var playerMovementSpeed = playerNavmesh.GetComponent<SetMovementSpeed>();
            playerMovementSpeed.SetStoryMovementSpeed(playerSpeed);
        }
        animationStarted = true;
    }
}
