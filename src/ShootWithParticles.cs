/*
 * Makes a hero chase and auto-attack one enemy. TryToShootAt stores the target and its EnemyHealth
 * and switches SetMovementSpeed to combat speed. Each Update then steers the agent to the target,
 * halts it within shootDistance and turns the hero toward it. Once nextFire has passed, it fires
 * the AutoAttack trigger and the weapon sound, and the particle burst itself starts from
 * AttackEvent. StopShooting only clears the flag, so the agent keeps its last destination and
 * stopped state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ShootWithParticles : MonoBehaviour
{
    public ParticleSystem weaponParticle;

    NavMeshAgent playerAgent;
    Animator anim;

    bool tryToShoot;

    Transform targedEnemyTransform;

    PlayerStats myStats;

    EnemyHealth enemyHealth;
    SetMovementSpeed setMovementSpeed;

    float attackSpeedModifier;
    public float baseShootRate = 1.3f;
    float shootRate;

    public float shootDistance = 20f; 
    float distance;
    float nextFire;

    AudioSource weaponAudioSource;

    void Start()
    {
        anim = GetComponent<Animator>();
        playerAgent = GetComponent<NavMeshAgent>();
        myStats = GetComponent<PlayerStats>();

        weaponAudioSource = weaponParticle.GetComponent<AudioSource>();
        // Found on this object or one of its parents.
        setMovementSpeed = GetComponentInParent<SetMovementSpeed>();

        StartCoroutine(StartWithDelay());
    }

    IEnumerator StartWithDelay()
    {
        yield return new WaitForSeconds(0.1f);
        if (myStats != null)
        {
            attackSpeedModifier = myStats.attackSpeedModifier.GetValue();

            if (attackSpeedModifier != 0)
            {
                // Attack speed shortens the interval by a percentage: base 1.3 s with modifier 20
                // gives 1.3 - 0.26 = 1.04 s. A modifier of 100 or more gives 0 or less, which
                // allows a shot every frame while in range.
                shootRate = baseShootRate - baseShootRate * (attackSpeedModifier / 100);

            }
            else
            {
                shootRate = baseShootRate;
            }
        }
        else
        {
            // shootRate then stays 0.
            Debug.Log(gameObject.name +" is missing playerStats, add it");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (tryToShoot)
        {
            if (targedEnemyTransform != null)
            {
                Vector3 enemyDirection = targedEnemyTransform.position;
                // Height is flattened so LookAt turns the hero only around its vertical axis.
                enemyDirection.y = transform.position.y;

                playerAgent.destination = targedEnemyTransform.position;

                distance = Vector3.Distance(playerAgent.transform.position, targedEnemyTransform.position);

                // if enemy away from player
                if (distance >= shootDistance)
                {
                    playerAgent.isStopped = false;
                }

                // if enemy close to players
                if (distance <= shootDistance)
                {
                    playerAgent.isStopped = true;

                    // if enemy is killed
                    if (enemyHealth.IsEnemyDead())
                    {
                        StopShooting();
                        return;
                    }

                    transform.LookAt(enemyDirection);

                    if (Time.time > nextFire)
                    {
                        Shoot();
                    }
                }
            }
            else
            {
                // A destroyed target compares equal to null, which also ends shooting.
                StopShooting();
            }
        }
    }

    public void TryToShootAt(Transform enemy)
    {
        // Switches to combat speed at once instead of waiting for the next 3 s scan.
        setMovementSpeed.EnemysNearby(); // check for enemys arround 
        enemyHealth = enemy.GetComponent<EnemyHealth>();
        tryToShoot = true;
        targedEnemyTransform = enemy;
    }

    public void StopShooting()
    {
        tryToShoot = false;
    }

    void Shoot() //called in update
    {
        // Flattened to the hero's height, as in Update, so the hero does not tilt.
        Vector3 enemyPosition = targedEnemyTransform.position;
        enemyPosition.y = playerAgent.transform.position.y;
        playerAgent.transform.LookAt(enemyPosition);
        // nextFire is only set here, so a new target can be shot as soon as the previous interval
        // has passed; the first shot after startup fires at once.
        nextFire = Time.time + shootRate;

        anim.SetTrigger("AutoAttack");
        weaponAudioSource.Play();
    }

    public void AttackEvent() //called in animator
    {
        weaponParticle.Play();
    }
}
