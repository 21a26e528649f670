/*
 * Spawns a character prefab at this object's transform when the level is won, sends its
 * NavMeshAgent toward the target and hides an ability canvas. Update then checks the distance each
 * frame. Once the spawned character is within 2 units of the target, it instantiates the speech
 * prefab once and fires its animator trigger if an Animator exists. GetKing exposes the spawned
 * instance to other components.
 */
using UnityEngine;
using UnityEngine.AI;

public class SpawnKing : MonoBehaviour
{
    [Header("King")]

    [SerializeField]
    GameObject characterPrefab;

    [SerializeField]
    Transform target;

    [Header("Speach")]
    [SerializeField]
    GameObject speachPrefab;

    [Header("Misc")]
    [SerializeField]
    GameObject abilityCanvasToDisable;

    GameObject king;
    Transform kingTransform;
    NavMeshAgent kingAgent;

    GameObject speach;
    

    bool kingSpawned;
    bool speachStarted;

    // Start is called before the first frame update
    void Start()
    {
        LevelWinManager.instance.levelWon += SpawnKingAndSetTarget;
    }

    // Update is called once per frame
    void Update()
    {
        if(kingSpawned)
        {
            // Stops the distance check if the spawned character has been destroyed elsewhere.
            if (king == null)
                return;


            bool approachedTarget = Vector3.Distance(kingTransform.position, target.position) < 2f;


            // speachStarted keeps the speech from being instantiated again on later frames while
            // the character stays near the target.
            if (approachedTarget && !speachStarted)
            {
                speach = Instantiate(speachPrefab);

                Animator speachAnim = speach.GetComponentInChildren<Animator>();

                if (speachAnim != null)
                {
                    speachAnim.SetTrigger("KingsSpeach");
                }
                
                speachStarted = true;
            }
        }
    }

    public void SpawnKingAndSetTarget()
    {
        king = Instantiate(characterPrefab, transform.position, transform.rotation);

        kingTransform = king.GetComponent<Transform>();
        kingAgent = king.GetComponent<NavMeshAgent>();

        kingAgent.destination = target.transform.position;
        kingAgent.isStopped = false;

        kingSpawned = true;

        abilityCanvasToDisable.SetActive(false);
    }

    /// <summary>
    /// Returns null until SpawnKingAndSetTarget has run.
    /// </summary>
    public GameObject GetKing()
    {
        return king;
    }
}
