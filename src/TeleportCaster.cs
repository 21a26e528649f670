/*
 * Two-step teleport. TeleportTriggered arms it and shows the info screen, then Update waits for a
 * touch that begins over an object tagged Ground and starts the Teleport coroutine. The coroutine
 * disarms, stops the NavMeshAgent, hides the screen, waits half a second and moves the agent's
 * transform to the touched point. Depending on level, it also explodes at the start point and at
 * the destination. ExplodeOnTeleport uses the same sphere-and-deduplicate damage pass as the area
 * ability, with a percentage multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TeleportCaster : MonoBehaviour
{
    [HideInInspector]public int abilityLevel;
    [HideInInspector]public int[] needLevelToExplode;
    [HideInInspector]public GameObject TeleportDamagePrefab;
    [HideInInspector]public int explosionRadius;
    [HideInInspector]public float damageMultiplier;
    [HideInInspector]public Ability myAbility;

    private bool teleport;

    private NavMeshAgent PlayerNavAgent;
    private Animator anim;
    private CharacterStats characterStats;
    private GameObject currentInfoScreen;

    private AudioSource audioSource;
    private PlayerMovementManager playerMovementManager;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        PlayerNavAgent = GetComponentInParent<NavMeshAgent>();
        anim = GetComponentInParent<Animator>();
        characterStats = GetComponentInParent<CharacterStats>();
        // FindObjectOfType skips inactive objects, and AbilityInfoScreen hides its object half a
        // second after its own Start, so this lookup relies on running before that.
        currentInfoScreen = FindObjectOfType<AbilityInfoScreen>().gameObject;
        playerMovementManager = FindObjectOfType<PlayerMovementManager>();
    }

    private void Update()
    {
        if (teleport)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Each active touch is checked in turn; the first that begins on Ground teleports.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray rayTouch = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    // RaycastAll returns hits in no set order, so the first Ground hit found is
                    // used, not necessarily the nearest.
                    RaycastHit[] hitArray = Physics.RaycastAll(rayTouch, 100f);
                    foreach (RaycastHit hit in hitArray)
                    {
                        if (hit.collider.CompareTag("Ground"))
                        {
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

    IEnumerator Teleport(RaycastHit hit)
    {
        audioSource.PlayOneShot(myAbility.aSound);

        playerMovementManager.DestroyMoveHighlighter(GetComponentInParent<Player>().GetCharID());

        anim.SetTrigger("CastAE");

        Time.timeScale = 1;
        // With needLevelToExplode {5, 15}: below 5 there is no blast, 5 to 14 gives a blast at the
        // start point, and exactly 15 gives a blast at both ends.
        if (abilityLevel >= needLevelToExplode[0])
        {
            ExplodeOnTeleport();
        }
        currentInfoScreen.SetActive(false);

        PlayerNavAgent.isStopped = true;
        // Cleared before the wait so touches during the half second start no second teleport.
        teleport = false;

        yield return new WaitForSeconds(.5f);

        PlayerNavAgent.transform.position = hit.point;

        // Runs after the move, so this blast is centred on the destination.
        if (abilityLevel == needLevelToExplode[1])
        {
            ExplodeOnTeleport();
        }
    }

    void ExplodeOnTeleport()
    {
        GameObject novaGameObj = Instantiate(TeleportDamagePrefab, this.transform.position, this.transform.rotation); //Spawnt das Nova
        ParticleSystem.ShapeModule shape = novaGameObj.GetComponent<ParticleSystem>().shape;
        shape.radius = explosionRadius;
        novaGameObj.GetComponent<ParticleSystem>().Play();    //spielt das Nova Effekt ab

        Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius); //Checkt die Colliders in einem Radius
        List<Rigidbody> hitBodies = new List<Rigidbody>();
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].isTrigger)
            {
                continue;
            }

            Rigidbody rigidbody = hitColliders[i].GetComponent<Rigidbody>();
            // A rigidbody with several colliders in range is hit once.
            if (!rigidbody || hitBodies.Contains(rigidbody))
            {
                continue;
            }
            hitBodies.Add(rigidbody);

            EnemyHealth enemyHealth = rigidbody.GetComponent<EnemyHealth>();

            if (!enemyHealth)
            {
                continue;
            }

            enemyHealth.TakeDamage(CalculateDamage());
        }
    }

    //Calculates the AbilityDamage
    private int CalculateDamage()
    {
        // Example: power 50 and damageMultiplier 120 give (int)60.
        return (int)(characterStats.power.GetValue() * (damageMultiplier / 100));
    }
}
