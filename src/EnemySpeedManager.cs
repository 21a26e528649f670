/*
 * Controls an enemy NavMeshAgent's speed and stopping distance. Setup must run before the other
 * calls: it caches the agent, records the default speed and original stopping distance, applies
 * the speed and allows slowing. ChangeEnemySpeed obeys the flag that NotSlowAble and IsSlowAble
 * toggle, while IncreaseMoveSpeed and ResetMoveSpeed ignore it.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySpeedManager : MonoBehaviour
{
    private float enemyDefaultSpeed;

    private float agentDefaultStoppingDistance;

    private NavMeshAgent agent;
    private bool isSlowAble;

    public void Setup(float moveSpeed)
    {
        agent = GetComponent<NavMeshAgent>();

        enemyDefaultSpeed = moveSpeed;

        // Captured once, so ResetStoppdingDistance returns to the agent's value at Setup, not to a
        // later SetStoppingDistance.
        agentDefaultStoppingDistance = agent.stoppingDistance;

        agent.speed = enemyDefaultSpeed;

        isSlowAble = true;

    }

    public void ChangeEnemySpeed(float moveSpeed)
    {
        if (isSlowAble)
        {
            agent.speed = moveSpeed;

        }
    }

    public void NotSlowAble()
    {
        isSlowAble = false;
    }

    public void IsSlowAble()
    {
        isSlowAble = true;
    }

    public void SetStoppingDistance(float distance)
    {
        agent.stoppingDistance = distance;
    }
    public void ResetStoppdingDistance()
    {
        agent.stoppingDistance = agentDefaultStoppingDistance;
    }
    public float GetDefaultSpeed()
    {
        return enemyDefaultSpeed;
    }
    public void IncreaseMoveSpeed(float moveSpeed)
    {
        agent.speed = moveSpeed;
    }

    public void ResetMoveSpeed()
    {
        agent.speed = enemyDefaultSpeed;
    }
}
