/*
 * Waits for a ground target after CastAbility: the flag makes Update check each new touch and
 * ray-cast it. On the first hit tagged "Ground" it spawns thingToSpawn at that point plus
 * abilityOffset, plays the throw animation and sound, hides the info screen and raises onStart,
 * then onEnd. PlayerAbilityFireBall.Initialize fills the public fields.
 */
using UnityEngine;

public class PlayerAbilityFireBallCaster : PlayerAbilityCaster
{
    [HideInInspector]
    public float damageMulitplier;
    [HideInInspector]
    public float abilityRadius;
    [HideInInspector]
    public float abilityDuration;
    [HideInInspector]
    public float shootRate;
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

    override public event OnStart onStart;
    override public event OnEnd onEnd;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
        // Needs an active AbilityInfoScreen in the scene when Start runs, since FindObjectOfType
        // skips inactive objects by default.
        currentInfoScreen = FindObjectOfType<AbilityInfoScreen>().gameObject;
    }
    public void CastAbility()
    {
        // Stays armed across frames until a touch lands on ground; touches that miss ground leave
        // it set.
        castAbility = true;
        currentInfoScreen.SetActive(true);
    }

    private void Update()
    {
        if (castAbility)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    // RaycastAll returns hits in no set order, so the first "Ground" hit in the
                    // array is used, not necessarily the nearest.
                    RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.CompareTag("Ground"))
                        {
                            Time.timeScale = 1;
                            Vector3 clickPoint = hit.point;
                            clickPoint += abilityOffset;
                            Instantiate(thingToSpawn, clickPoint, Quaternion.identity);
                            anim.SetTrigger("RightThrow");
                            currentInfoScreen.SetActive(false);
                            castAbility = false;
                            PlayAudioSource();

                            if (onStart != null)
                            {
                                onStart(clickPoint);
                            }
                            if (onEnd != null)
                            {
                                onEnd(clickPoint);
                            }
                            // Ends this frame's scan, so one cast spawns one prefab even if
                            // several touches began.
                            return;
                        }
                    }
                }
            }
        }
    }

    private void PlayAudioSource()
    {
        audioSource.PlayOneShot(myAbility.aSound);
    }
}
