/*
 * Waits for the player to tap the ground after the ability is armed. CastAbility shows the ability
 * info screen and sets a flag. While the flag is set, Update raycasts each new touch up to 100
 * units. On the first hit tagged Ground it restores normal time scale, spawns the prefab at the
 * hit point plus abilityOffset, plays the throw animation and sound, hides the info screen and
 * clears the flag.
 */
using UnityEngine;

public class InstatiateAtLokation : MonoBehaviour
{
    [HideInInspector] public float damageMulitplier;
    [HideInInspector] public float abilityRadius;
    [HideInInspector] public float abilityDuration;
    [HideInInspector] public GameObject thingToSpawn;
    [HideInInspector] public int abilityLevel;
    [HideInInspector] public Vector3 abilityOffset;
    [HideInInspector] public float shootRate;
    [HideInInspector] public Ability myAbility;

    private bool castAbility;
    private Animator anim;
    private GameObject currentInfoScreen;
    AudioSource audioSource;

    void Start()
    {

        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        // FindObjectOfType skips inactive objects, so the info screen must be active when this
        // Start runs.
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
                // Each active touch is checked in turn; the first tap on Ground places the prefab.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    // RaycastAll returns hits in no set order, so if several Ground colliders lie
                    // on the ray, any of them may be the one used.
                    foreach (var hit in Physics.RaycastAll(ray, 100.0F))
                    {
                        if (hit.collider.CompareTag("Ground"))
                        {
                            // Normal speed returns here, which undoes the 0.3 time scale
                            // AbilityCoolDown sets when its button is pressed.
                            Time.timeScale = 1;
                            Vector3 pui = hit.point;
                            pui += abilityOffset;
                            Instantiate(thingToSpawn, pui, Quaternion.identity);
                            anim.SetTrigger("RightThrow");
                            currentInfoScreen.SetActive(false);
                            castAbility = false;
                            PlayAudioSource();
                            // Returning stops checking further hits and touches once the prefab is
                            // placed, so one armed cast spawns one prefab.
                            return;
                        }
                    }
                }
            }
        }
    }

    void PlayAudioSource()
    {        
        audioSource.PlayOneShot(myAbility.aSound);        
    }
}
