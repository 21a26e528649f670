/*
 * Makes this enemy's death end the level: one second after Start it subscribes to its EnemyHealth
 * OnDeath, and when that fires it deactivates every other EnemyHealth object, stops all
 * ShootWithParticles shooters and tells LevelWinManager the level is won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStartEndingLevel : MonoBehaviour
{
    private EnemyHealth enemyHealth;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartWithDelay());
    }

    IEnumerator StartWithDelay()
    {
        // A death within this first second happens before the handler is attached.
        yield return new WaitForSeconds(1f);
        enemyHealth = GetComponent<EnemyHealth>();
        enemyHealth.OnDeath += EndLevel;

    }

    void EndLevel()
    {
        DisableOtherEnemys();
        StopPlayerAttack();
        LevelWinManager.instance.WinLevel();
    }

    void StopPlayerAttack()
    {
        ShootWithParticles[] shootWithParticles = FindObjectsOfType<ShootWithParticles>();

        foreach (ShootWithParticles playerShooting in shootWithParticles)
        {
            playerShooting.StopShooting();
        }
    }

    void DisableOtherEnemys()
    {
        EnemyHealth[] allHealth = FindObjectsOfType<EnemyHealth>();

        for (int x = 0; x < allHealth.Length; x++)
        {
            // Skips this enemy itself so it stays active.
            if (allHealth[x] == enemyHealth)
            {
                continue;
            }
            allHealth[x].gameObject.SetActive(false);
        }
    }
}
