/*
 * Sets the hero's NavMeshAgent speed from its PlayerStats and from whether an enemy is close.
 * After a 0.1 s delay, the combat speed is computed from the movement-speed stat. A loop then
 * scans a sphere every 3 s for non-trigger colliders whose Rigidbody carries EnemyHealth, using
 * the combat speed when one is found and speedWhenNoEnemyNear otherwise, until the hero dies.
 * Other scripts override the speed directly through the public setters for stuns, story scenes and
 * attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SetMovementSpeed : MonoBehaviour
{
    PlayerStats myStats; //colects players modifier stats
    NavMeshAgent agent;

    [SerializeField] float baseMovementSpeed = 1f;
    [SerializeField] float speedWhenNoEnemyNear = 2.5f;

    float movementSpeedModifier;
    float calculatedMoveSpeed;
    int enemyChaseRange = 25;

    bool enemyNearby;
    bool isStunned;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        myStats = GetComponent<PlayerStats>();

        if (myStats != null)
        {
            // Without PlayerStats no coroutine runs, and calculatedMoveSpeed stays 0.
            StartCoroutine(StartWithDelay());
        }
    }

    public float GetMovementSpeed() //movement speed on charakter
    {
        return calculatedMoveSpeed;
    }

    public void SetMovmentSpeed(float speed) //manual movement speed
    {
        agent.speed = speed;
    }

    public void SetStoryMovementSpeed(float speed)
    {
        // Stopping the scan keeps the story speed from being overwritten at the next 3 s check.
        StopAllCoroutines();
        agent.speed = speed;
        agent.isStopped = false;
    }

    public void ResetToBaseMovementSpeed()
    {
        if (agent != null)
        {
            agent.speed = calculatedMoveSpeed;
        }
    }

    public void DisableStun()
    {
        isStunned = false;
    }

    public void StunPlayer()
    {
        isStunned = true;
        // Speed 0 freezes the agent; DisableStun only clears the flag, so speed returns at the
        // next scan or setter call.
        agent.speed = 0f;
    }

    public bool IsPlayerStunned()
    {
        return isStunned;
    }

    public void EnemysNearby()
    {
        agent.speed = calculatedMoveSpeed;
        enemyNearby = true;
    }

    IEnumerator StartWithDelay()
    {
        // Waiting 0.1 s means the stat is read after PlayerStats.Start has added its level
        // modifiers.
        yield return new WaitForSeconds(0.1f);

        if (myStats != null)
        {
            movementSpeedModifier = myStats.movementSpeedModifier.GetValue();
            // The modifier is a percentage: base 1 with modifier 20 gives 1 + 1 * 0.2 = 1.2.
            calculatedMoveSpeed = baseMovementSpeed + baseMovementSpeed * (movementSpeedModifier / 100);

            agent.speed = calculatedMoveSpeed;
            StartCoroutine(SearchForEnemysAndSetMovespeed());
        }
    }

    IEnumerator SearchForEnemysAndSetMovespeed() //if no enemy around the speed changes, if enemy around speed changes, if hit speed chages
    {
        while (!myStats.isDead)
        {
            if (isStunned)
            {
                // While stunned, the scan is held back by an extra 3 s.
                yield return new WaitForSeconds(3f);
            }

            // The radius is enemyChaseRange + 2, which is 27 units.
            Collider[] colliders = Physics.OverlapSphere(transform.position, enemyChaseRange + 2);
            for (int i = 0; i < colliders.Length; i++)
            {
                // Each rejected collider resets enemyNearby, so a flag set earlier, for example by
                // EnemysNearby, does not outlast a scan that finds no enemy.
                if (colliders[i].isTrigger)
                {
                    enemyNearby = false;
                    continue;
                }

                Rigidbody enemy = colliders[i].GetComponent<Rigidbody>();

                if (!enemy)
                {
                    enemyNearby = false;
                    continue;
                }

                EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();

                if (!enemyHealth)
                {
                    enemyNearby = false;
                    continue;
                }

                agent.speed = calculatedMoveSpeed;
                enemyNearby = true;
                break;
            }
            if (!enemyNearby)
            {
                agent.speed = speedWhenNoEnemyNear;
            }
            yield return new WaitForSeconds(3f);
        }
    }
}
