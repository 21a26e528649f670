/*
 * Slows the enemy it is attached to for a set time. StartOfSloweffekt must run first, to cache the
 * speed manager, the default speed and a spawned visual. RestartSlowEffekt then starts or restarts
 * the timed slow. When it ends, speed is reset and both the visual and this component are
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowEffekt : MonoBehaviour
{
    [HideInInspector]
    public float slowInPercent;

    [HideInInspector]
    public float slowDuration;

    [HideInInspector]
    public GameObject slowEffektEffekt;

    // Private Fields
    private EnemySpeedManager enemySpeedManager;
    private float agentDefaultSpeed;

    private GameObject currentslowEffektEffekt;

    // For res call it
    public void StartOfSloweffekt()
    {
        enemySpeedManager = GetComponent<EnemySpeedManager>();
        agentDefaultSpeed = enemySpeedManager.GetDefaultSpeed();
        currentslowEffektEffekt = Instantiate(slowEffektEffekt, transform);
    }

    public IEnumerator SlowAgent()
    {
        if(enemySpeedManager != null)
        {
            // Example: a default of 6 at 50 percent gives 3. Each call scales the default speed,
            // so repeated slows never stack.
            enemySpeedManager.ChangeEnemySpeed(agentDefaultSpeed - agentDefaultSpeed * (slowInPercent / 100));
        }
        yield return new WaitForSeconds(slowDuration);
        if (enemySpeedManager != null)
        {
            enemySpeedManager.ResetMoveSpeed();
        }

        Destroy(currentslowEffektEffekt);
        Destroy(this);
    }

    public void RestartSlowEffekt()
    {
        StopAllCoroutines();
        StartCoroutine(SlowAgent());
    }
}
