/*
 * Stuns the player it is added to for stunDuration seconds. The coroutine tells SetMovementSpeed
 * to stun and sets the animator's Stun flag. After the wait it clears the flag, resets movement
 * speed, disables the stun and removes this component. Initialize must be called before
 * StartStunningPlayer.
 */
using System.Collections;
using UnityEngine;

public class StunPlayer : MonoBehaviour
{

    [HideInInspector] public float stunDuration;

    Animator playerAnimator;
    SetMovementSpeed movementSpeedManager;

    public void Initialize()
    {
        playerAnimator = GetComponent<Animator>();
        movementSpeedManager = GetComponent<SetMovementSpeed>();
    }
    public void StartStunningPlayer()
    {
        StartCoroutine(Stun());
    }

    IEnumerator Stun()
    {
        movementSpeedManager.StunPlayer();
        playerAnimator.SetBool("Stun", true);

        yield return new WaitForSeconds(stunDuration);

        playerAnimator.SetBool("Stun", false);
        movementSpeedManager.ResetToBaseMovementSpeed();
        movementSpeedManager.DisableStun();
        Destroy(this);
    }
}
