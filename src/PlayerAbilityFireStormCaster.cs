/*
 * Uses the same ground-targeting flow as the fire ball caster: CastAbility sets a flag and shows
 * the info screen, and Update spawns prefabToSpawn at the first "Ground" ray hit of a new touch.
 * It then animates, plays the sound and raises onStart and onEnd with the spawn point. Its public
 * fields also serve as the store that FireStormManager reads on the spawned storm.
 */
using UnityEngine;

public class PlayerAbilityFireStormCaster : PlayerAbilityCaster
{
    /// <summary>
    /// Whole numbers only; FireStormManager copies this into the storm's collision handler.
    /// </summary>
    [HideInInspector]
    public int explosionRadius;
    [HideInInspector]
    public float damageMultiplier;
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

    override public event OnStart onStart;
    override public event OnEnd onEnd;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponentInParent<Animator>();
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
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);

                    // Only hits within 100 units along the ray are considered.
                    RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.CompareTag("Ground"))
                        {
                            Time.timeScale = 1;
                            Vector3 clickPoint = hit.point;
                            clickPoint += abilityOffset;
                            // The spawned storm's FireStormManager reads this component's damage,
                            // radius and duration in its Start, so later changes here do not reach
                            // that storm.
                            Instantiate(prefabToSpawn, clickPoint, Quaternion.identity);
                            anim.SetTrigger("RightThrow");
                            // Cleared before returning, so later frames ignore touches until the
                            // next CastAbility.
                            castAbility = false;
                            currentInfoScreen.SetActive(false);
                            audioSource.PlayOneShot(myAbility.aSound);

                            if (onStart != null)
                            {
                                onStart(clickPoint);
                            }
                            if (onEnd != null)
                            {
                                onEnd(clickPoint);
                            }
                            return;
                        }
                    }
                }
            }
        }
    }
}
