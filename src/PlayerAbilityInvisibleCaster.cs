/*
 * Makes the player invisible for a set time. At Start it caches every skinned mesh renderer under
 * the parent rigidbody, together with their own materials. TriggerAbility swaps all of them to the
 * shared invisibility material, animates its _Blending value from 1 down to 0, and starts a
 * coroutine that raises movement speed and fires onStart and onInvisible. Update restores the
 * cached materials once the duration passes. After the same wait, the coroutine resets speed and
 * fires onEnd.
 */
using System.Collections;
using UnityEngine;

public class PlayerAbilityInvisibleCaster : PlayerAbilityCaster
{
    // Material which is shown when invisible
    [HideInInspector]
    public Material invisMaterial;

    // Speed at which invis color radius spread out
    [HideInInspector]
    public float invisBlendSpeed = 2.5f;

    [HideInInspector]
    public float aditionalMovespeedInPercent;

    // Material which is the character material and shown when player is visible
    private Material[] playerAddedMaterial;

    private Renderer[] playerSkinnedRenderes;

    [HideInInspector]
    public float invisDuration;

    [HideInInspector]
    public bool isInvis;

    [HideInInspector]
    public PlayerAbility myAbility;

    private float timer, t;

    private GameObject[] enemys;
    private EnemyAI enemyAI;
    private Animator anim;
    private SetMovementSpeed speedmanager;
    private AudioSource audioSource;

    public delegate void OnInvisible(float duration);
    public event OnInvisible onInvisible;

    // AbilityStart- and AbilityEnd-Stuff
    public override event OnStart onStart;
    public override event OnEnd onEnd;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        speedmanager = GetComponentInParent<SetMovementSpeed>();
        isInvis = false;
        playerSkinnedRenderes = GetComponentInParent<Rigidbody>().GetComponentsInChildren<SkinnedMeshRenderer>();
        playerAddedMaterial = new Material[playerSkinnedRenderes.Length];

        for (int i = 0; i < playerSkinnedRenderes.Length; i++)
        {
            // Reading .material returns each renderer's own instance, and these are what get put
            // back when invisibility ends.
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
        // Example: a duration of 5 with 2 seconds elapsed leaves 3. Since the timer keeps running
        // afterwards, the result goes negative.
        return invisDuration - timer;
    }

    // Animation of invisible material
    private void Update()
    {
        timer += Time.deltaTime;

        // Animate material when invis ist triggered
        if (isInvis)
        {
            // t grows by invisBlendSpeed per second, so at 2.5 the blending reaches 0 after 0.4
            // seconds; MoveTowards then holds it at 0.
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
            // Speed is reset here and reset again when the coroutine's wait ends.
            speedmanager.ResetToBaseMovementSpeed();
        }
    }

    public void TriggerAbility()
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

        StartCoroutine(OnInvisibleCast());
    }

    private IEnumerator OnInvisibleCast()
    {
        float movespeed = speedmanager.GetMovementSpeed();
        // Example: a speed of 4 with a 25 percent bonus gives 5.
        movespeed += (movespeed * (aditionalMovespeedInPercent / 100));

        speedmanager.SetMovmentSpeed(movespeed);

        if (onStart != null)
        {
            onStart(transform.position);
        }

        if (onInvisible != null)
        {
            onInvisible(invisDuration);
        }

        // The wait runs on scaled time, as the Update timer does.
        yield return new WaitForSeconds(invisDuration);

        speedmanager.ResetToBaseMovementSpeed();

        if (onEnd != null)
        {
            onEnd(transform.position);
        }
    }
}
