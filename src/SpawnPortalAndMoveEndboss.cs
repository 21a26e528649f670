using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The added functionality to the story characters to use the portals at the end of the game
/// </summary>
public class SpawnPortalAndMoveEndboss : MonoBehaviour
{
    [SerializeField]
    private float initalDelay;

    [SerializeField]
    private Transform targetTransform;

    [SerializeField]
    private ParticleSystem portal;

    private GameObject king;
    private NavMeshAgent kingAgent;

    private Animator kingAnim;
    private Transform kingTransform;

    private bool kingMoved;
    private bool kingDisabled;

    // Start is called before the first frame update
    void Start()
    {
        LevelWinManager.instance.levelWon += StartMovingKing;
    }

    // Update is called once per frame
    void Update()
    {
        if (kingMoved)
        {
            // After Destroy the king compares equal to null, so Update stops checking.
            if (king == null)
                return;


            // Within 2 units of the portal target the king is destroyed, and kingDisabled keeps
            // this to once.
            bool approachedTarget = Vector3.Distance(kingTransform.position, targetTransform.position) < 2f;


            if (approachedTarget && !kingDisabled)
            {              
                Destroy(king);
                kingDisabled = true;
            }
        }
    }

    /// <summary>
    /// Called when the LevelWinManager Sends the LevelWon Event 
    /// </summary>
    void StartMovingKing()
    {
        StartCoroutine(MoveKingThroughPortal());

    }

    IEnumerator MoveKingThroughPortal()
    {
        yield return new WaitForSeconds(initalDelay);

        // Needs SpawnKing on the same object; both react to level won, and the delay lets
        // SpawnKing create the king first.
        king = GetComponent<SpawnKing>().GetKing();

        kingTransform = king.GetComponent<Transform>();
        kingAgent = king.GetComponent<NavMeshAgent>();
        kingAnim = king.GetComponent<Animator>();


        // The king's Animator must define a CastSpeedMultiplier float and a Cast trigger.
        kingAnim.SetFloat("CastSpeedMultiplier", 1.0f);
        kingAnim.SetTrigger("Cast");
        // This replaces the destination SpawnKing set, sending the king to the portal.
        kingAgent.destination = targetTransform.position;
        kingAgent.isStopped = false;
        kingMoved = true;
        portal.Play();
    }
}
