/*
 * Waits for a ground tap after CastAbility has shown the ability info screen and armed the
 * component. Each frame while armed, every touch that has just begun is raycast up to 100 units
 * into the scene. The first hit tagged Ground restores normal time scale and spawns prefabToSpawn
 * at the hit point plus abilityOffset. It then plays the throw animation and sound, hides the info
 * screen and disarms.
 */
using UnityEngine;

public class InstatiateAtLokation2 : MonoBehaviour
{
    [HideInInspector] public int explosionRadius;
    [HideInInspector] public float damageMultiplier;
    [HideInInspector] public float abilityRadius;
    [HideInInspector] public float abilityDuration;
    [HideInInspector] public int abilityLevel;
    [HideInInspector] public GameObject prefabToSpawn;
    [HideInInspector] public Vector3 abilityOffset;
    [HideInInspector] public Ability myAbility;

    private bool castAbility;
    private Animator anim;
    private GameObject currentInfoScreen;
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        // The info screen is found once at start and must be active then, since FindObjectOfType
        // ignores inactive objects.
        currentInfoScreen = FindObjectOfType<AbilityInfoScreen>().gameObject;
    }

    public void CastAbility()
    {
        castAbility = true;
        currentInfoScreen.SetActive(true);
    }

    private void Update()
    {
        if (castAbility)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Each active touch is tested in turn.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    // The foreach has no braces; its body is the single if below, checking the
                    // hits in the unordered sequence RaycastAll returns.
                    foreach (var hit in Physics.RaycastAll(ray, 100.0F))

                        if (hit.collider.CompareTag("Ground"))
                        {
                            // This sets game speed back to normal after the 0.3 slowdown from
                            // AbilityCoolDown's button press.
                            Time.timeScale = 1;
                            Vector3 pui = hit.point;
                            pui += abilityOffset;
                            Instantiate(prefabToSpawn, pui, Quaternion.identity);
                            anim.SetTrigger("RightThrow");
                            castAbility = false;
                            currentInfoScreen.SetActive(false);
                            audioSource.PlayOneShot(myAbility.aSound);
                            // Leaving here ends the frame's search, so only one prefab is spawned
                            // per armed cast.
                            return;
                        }
                }
            }
        }

    }
}
