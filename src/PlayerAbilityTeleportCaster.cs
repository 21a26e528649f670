/*
 * Moves the player to a touched ground point. TeleportTriggered arms the caster and shows the info
 * screen, and Update waits for a new touch whose ray hits "Ground". The Teleport coroutine then
 * plays the cast, stops the NavMeshAgent and, after half a second, places the agent's transform at
 * the hit point. onStart carries the position before the move and onEnd the position after it.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerAbilityTeleportCaster : PlayerAbilityCaster
{
    [HideInInspector]
    public PlayerAbility myAbility;
    private bool teleport;
    private NavMeshAgent PlayerNavAgent;
    private Animator anim;
    private GameObject currentInfoScreen;
    private AudioSource audioSource;
    private PlayerMovementManager playerMovementManager;

    override public event OnStart onStart;
    override public event OnEnd onEnd;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        PlayerNavAgent = GetComponentInParent<NavMeshAgent>();
        anim = GetComponentInParent<Animator>();
        currentInfoScreen = FindObjectOfType<AbilityInfoScreen>().gameObject;
        // Needs an active AbilityInfoScreen and PlayerMovementManager when Start runs.
        playerMovementManager = FindObjectOfType<PlayerMovementManager>();
    }

    void Update()
    {
        if (teleport)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.CompareTag("Ground"))
                        {
                            // Return ends this frame's scan, so only one coroutine starts per
                            // armed touch.
                            StartCoroutine(Teleport(hit));
                            return;
                        }
                    }
                }
            }
        }
    }

    public void TeleportTriggered()
    {
        teleport = true;
        currentInfoScreen.SetActive(true);
    }
    private System.Collections.IEnumerator Teleport(RaycastHit hit)
    {
        if (onStart != null)
        {
            onStart(this.transform.position);
        }
        audioSource.PlayOneShot(myAbility.aSound);
        // Uses the CharakterID of the Player found above this object.
        playerMovementManager.DestroyMoveHighlighter(GetComponentInParent<Player>().GetCharID());
        anim.SetTrigger("CastAE");
        Time.timeScale = 1;
        currentInfoScreen.SetActive(false);
        PlayerNavAgent.isStopped = true;
        // Cleared before the yield, so Update does not start a second teleport during the wait.
        teleport = false;
        // WaitForSeconds uses scaled time; the time scale was set to 1 above, so this lasts half a
        // second at normal speed.
        yield return new WaitForSeconds(0.5f);
        PlayerNavAgent.transform.position = hit.point;
        if (onEnd != null)
        {
            onEnd(this.transform.position);
        }
    }
}
