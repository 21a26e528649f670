/*
 * Runs the targeting step of the implosion ability. CastAbility arms it and shows the ability info
 * screen. While armed, Update raycasts each newly begun touch. On the first returned hit tagged
 * Ground, it spawns the prefab at that point plus the offset, plays the throw animation and sound,
 * hides the screen, disarms, and raises onStart then onEnd at the spawn point.
 */
using UnityEngine;

public class PlayerAbilityImplosionCaster : PlayerAbilityCaster
{
    [HideInInspector]
    public float damageMultiplier;
    [HideInInspector]
    public float abilityRadius;
    [HideInInspector]
    public float abilityDuration;
    [HideInInspector]
    public GameObject prefabToSpawn;
    [HideInInspector]
    public Vector3 abilityOffset;
    [HideInInspector]
    public PlayerAbility myAbility;

    private bool castAbility;
    private Animator anim;
    private GameObject currentInfoScreen;
    private AudioSource audioSource;

    // AbilityStart- and AbilityEnd-Stuff
    public override event OnStart onStart;
    public override event OnEnd onEnd;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        currentInfoScreen = FindObjectOfType<AbilityInfoScreen>().gameObject;
    }

    public void CastAbility()
    {
        // Nothing further happens until a touch lands on Ground; touches that miss it leave the
        // ability armed.
        castAbility = true;
        currentInfoScreen.SetActive(true);
    }

    private void Update()
    {
        if(castAbility)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Each touch is checked in turn, so a tap beside a resting finger casts too.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    RaycastHit[] hits;

                    // Collecting every hit along the 100-unit ray lets Ground count even when
                    // other colliders lie in front of it.
                    hits = Physics.RaycastAll(ray, 100);

                    for (int j = 0; j < hits.Length; j++)
                    {
                        RaycastHit hit = hits[j];
                        if (hit.collider.CompareTag("Ground"))
                        {
                            Time.timeScale = 1;

                            Vector3 hitPos = hit.point;

                            hitPos += abilityOffset;

                            Instantiate(prefabToSpawn, hitPos, Quaternion.identity);
                            anim.SetTrigger("RightThrow");

                            castAbility = false;
                            currentInfoScreen.SetActive(false);
                            audioSource.PlayOneShot(myAbility.aSound);

                            //Start- und EndInvoke an Position spawn von Objekt am Boden
                            if (onStart != null)
                            {
                                // Both events fire in the same frame, so the ability reports its
                                // start and end together.
                                onStart(hitPos);
                            }

                            if (onEnd != null)
                            {
                                onEnd(hitPos);
                            }

                            // Returning ends the search after the first cast, so one frame cannot
                            // spawn several fields.
                            return;
                        }
                    }
                }
            }
        }
    }
}
