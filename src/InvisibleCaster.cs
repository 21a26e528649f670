/*
 * Makes the player's skinned meshes invisible for a set time. Start caches every
 * SkinnedMeshRenderer under the parent Rigidbody along with its current material.
 * InvisButtonTriggered swaps them all to invisMaterial and raises onInvisible. Update fades the
 * material's _Blending value and restores the cached materials once the timer reaches
 * invisDuration. Start must have run before a trigger, since the renderer arrays are built there.
 */
using UnityEngine;

public class InvisibleCaster : MonoBehaviour
{
    [HideInInspector] public Material invisMaterial;
    [HideInInspector] public int abilityLevel;
    [HideInInspector] public float movementSpeedAtMaxLevel;
    [HideInInspector] public Ability myAbility;

    private Renderer[] playerSkinnedRenderes;
    /// <summary>
    /// The original materials, one for each skinned renderer; sized in Start.
    /// </summary>
    private Material[] playerAddedMaterial;

    [HideInInspector] public float invisDuration;
    [HideInInspector] public bool isInvis;
    [HideInInspector]public float invisBlendSpeed = 2.5f;

    private float timer;
    private float t;
    private GameObject[] enemys;
    
    private EnemyAI enemyAI;
    private Animator anim;
    private SetMovementSpeed speedmanager;

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        speedmanager = GetComponentInParent<SetMovementSpeed>();
        isInvis = false;
        playerSkinnedRenderes = GetComponentInParent<Rigidbody>().GetComponentsInChildren<SkinnedMeshRenderer>();
        playerAddedMaterial = new Material[playerSkinnedRenderes.Length];
        for (int i = 0; i < playerSkinnedRenderes.Length; i++)
        {
            playerAddedMaterial[i] = playerSkinnedRenderes[i].material;
        }

        anim = GetComponentInParent<Animator>();
    }

    public bool IsPlayerInvis()
    {
        return isInvis;
    }

    public float GetInvisDurationLeft()
    {
        // timer keeps counting after the effect ends, so this turns negative: duration 5 and timer
        // 6 give -1.
        return invisDuration - timer;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (isInvis)
        {
            // MoveTowards(1, 0, t) equals max(1 - t, 0); with invisBlendSpeed 2.5 the value
            // reaches 0 after 0.4 seconds.
            invisMaterial.SetFloat("_Blending", Mathf.MoveTowards(1, 0, t));
            t += invisBlendSpeed * Time.deltaTime;
        }

        if (timer >= invisDuration && isInvis)
        {
            for (int i = 0; i < playerSkinnedRenderes.Length; i++)
            {
                playerSkinnedRenderes[i].material = playerAddedMaterial[i];
            }
            isInvis = false;
            // Runs at every expiry, whether or not the level-15 bonus was added.
            speedmanager.ResetToBaseMovementSpeed();
        }
    }

    public void InvisButtonTriggered()
    {
        audioSource.PlayOneShot(myAbility.aSound);

        Time.timeScale = 1;

        timer = 0;
        t = 0;
        isInvis = true;
        for (int i = 0; i < playerSkinnedRenderes.Length; i++)
        {
            playerSkinnedRenderes[i].material = invisMaterial;
        }

        invisMaterial.SetFloat("_Blending", 1);

        anim.SetTrigger("CastAE");
        // Only exactly level 15 gets the bonus, which is added to the current speed rather than to
        // a base value.
        if (abilityLevel == 15)
        {
            speedmanager.SetMovmentSpeed(speedmanager.GetMovementSpeed() + movementSpeedAtMaxLevel);
        }

        if (onInvisible != null)
        {
            onInvisible(invisDuration);
        }
    }

    public delegate void OnInvisible(float duration);
    public event OnInvisible onInvisible;
}
