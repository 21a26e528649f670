using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Bringt den Endboss zum Wegfliegen nachdem er stirbt
/// </summary>
public class OnDeathFlyAway : MonoBehaviour
{
    /// <summary>
    /// Flugmodus Character
    /// </summary>
    [SerializeField]
    AnimatorOverrideController flyingAnimatorController;

    /// <summary>
    /// Anim
    /// </summary>
    Animator anim;

    /// <summary>
    /// Gesundheit
    /// </summary>
    EnemyHealth enemyHealth;

    /// <summary>
    /// Bewegt Character von Punkt A zu B
    /// </summary>
    LerpToPosition lerper;

    [SerializeField]
    float initalDelay = 2.0f;

    #region LifeCycle methods
    void Start()
    {
        StartCoroutine(StartWithDelay());
    }

    IEnumerator StartWithDelay()
    {
        // Components are fetched and OnDeath is subscribed one second after Start; a death before
        // then does not fly away.
        yield return new WaitForSeconds(1);
        anim = GetComponent<Animator>();
        enemyHealth = GetComponent<EnemyHealth>();
        lerper = GetComponent<LerpToPosition>();
        enemyHealth.OnDeath += FlyAway;
    }
    #endregion

    private void FlyAway()
    {
        StartCoroutine(FlyAwayWithDelay());
    }

    private IEnumerator FlyAwayWithDelay()
    {

        // The flying animations take effect at once, while the movement starts only after
        // initalDelay.
        anim.runtimeAnimatorController = flyingAnimatorController;

        yield return new WaitForSeconds(initalDelay);

        // Example: facing +z from (0, 0, 0), the target is (0, 10, 200), which is 200 units ahead
        // and 10 up.
        Vector3 targetToFlyTo = transform.position + (transform.forward * 200) + new Vector3(0.0f, 10.0f, 0.0f);
        lerper.StartMoving(targetToFlyTo);
    }
}
