/*
 * Drives the animator's speedPercent parameter from the NavMeshAgent's velocity and plays random
 * footstep clips at a rate tied to that velocity. When CharacterStats reports zero health, the
 * agent is stopped and destroyed, after which the parameter is damped toward 0.
 */
using UnityEngine;
using UnityEngine.AI;

public class SetRunningAnimation : MonoBehaviour
{
    public AudioClip[] footSteps;
    public bool playFootstepsAudio;
    public AudioSource audioSource;

    NavMeshAgent agent;
    Animator anim;

    float agentVelocity;
    Vector3 destination;

    const float MAXAGENTSPEED = 2.4f;

    float nextFootStepTime;
    bool playFootStep;

    CharacterStats characterStats;

    int maxFootStepAudioTime = 2;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        characterStats = GetComponent<CharacterStats>();

        if (characterStats != null)
        {
            characterStats.OnHealthReachedZero += Die;
        }
        nextFootStepTime = Time.time;
    }

    void FixedUpdate()
    {
        if (agent != null)
        {      
            // The value is velocity divided by 2.4 and damped over 1 s; at 1.2 units/s it tends
            // toward 0.5.
            anim.SetFloat("speedPercent", agent.velocity.magnitude / MAXAGENTSPEED, 1, Time.deltaTime); // get running animation prediction

            if (playFootstepsAudio)
            {
                if (agent.velocity.magnitude > 0.5f) // if moving
                {
                    playFootStep = Time.time > nextFootStepTime;
                    if (playFootStep) // play footsteps with the speed of the agent, controls interval
                    {
                        int num = Random.Range(0, footSteps.Length);
                        audioSource.PlayOneShot(footSteps[num]);

                        float agentSpeed = agent.velocity.magnitude;
                        agentSpeed = Mathf.Clamp(agentSpeed, 0, maxFootStepAudioTime);
                        // Speed is capped at 2, so steps are at least 0.5 s apart; at 1 unit/s
                        // they come every second. The 0.5 movement threshold keeps the divisor
                        // above zero.
                        nextFootStepTime = Time.time + 1 / agentSpeed;
                    }
                }           
            }

        }
        else
        {
            anim.SetFloat("speedPercent", 0, 1, Time.deltaTime);
        }
    }

    void Die()
    {
        agent.speed = 0;
        agent.isStopped = true;
        agent.enabled = false;
        Destroy(agent);
    }
}
