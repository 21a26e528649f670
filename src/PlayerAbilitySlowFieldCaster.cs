/*
 * Handles placement of the slow field ability. CastAbility arms the caster and shows the ability
 * info screen. While armed, Update raycasts every newly begun touch up to 100 units. At the first
 * returned hit tagged Ground, it spawns the field prefab at the hit point plus the offset, plays
 * the throw animation and sound, hides the screen and disarms. It then raises onStart and onEnd
 * together with the spawn point.
 */
using UnityEngine;

public class PlayerAbilitySlowFieldCaster : PlayerAbilityCaster
{
    // Stats 
    [HideInInspector]
    public float slowAmount, slowDuration, fieldRadius, fieldDuration, damageMulitplier;

    [HideInInspector]
    public GameObject thingToSpawn;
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
        castAbility = true;
        // The ability stays armed until a touch hits Ground, so touches on other surfaces are
        // ignored.
        currentInfoScreen.SetActive(true);
    }

    private void Update()
    {
        if (castAbility)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Each touch is read in turn, so any finger that begins on Ground can place the
                // field.
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    RaycastHit[] hits;

                    hits = Physics.RaycastAll(ray, 100);

                    for (int j = 0; j < hits.Length; j++)
                    {
                        RaycastHit hit = hits[j];
                        if (hit.collider.CompareTag("Ground"))
                        {
                            Time.timeScale = 1;

                            Vector3 hitPos = hit.point;

                            hitPos += abilityOffset;

                            Instantiate(thingToSpawn, hitPos, Quaternion.identity);
                            anim.SetTrigger("RightThrow");
                            currentInfoScreen.SetActive(false);
                            castAbility = false;

                            PlayAudioSource();

                            //Start- und EndInvoke an Position spawn von Objekt am Boden
                            if(onStart != null)
                            {
                                onStart(hitPos);
                            }

                            if(onEnd != null)
                            {
                                onEnd(hitPos);
                            }

                            // Returning stops the scan after the first placement, so a single
                            // frame spawns at most one field.
                            return;
                        }
                    }
                }
            }
        }
    }

    private void PlayAudioSource()
    {
        // Plays the sound of the ability asset assigned to myAbility.
        audioSource.PlayOneShot(myAbility.aSound);
    }
}
