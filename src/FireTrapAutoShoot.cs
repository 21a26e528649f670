/*
 * Turret behaviour for a spawned fire trap. Start finds the player whose character ID matches
 * charID, copies radius, fire rate, duration and percentage multiplier from that player's
 * PlayerAbilityFireBallCaster, sets the trap's lifetime and writes the computed damage into the
 * child ParticleDamage. Each frame without a live target it stops shooting and searches the
 * radius; with a target it turns toward it and replays the shooting particles every shootRate
 * seconds. The target's OnDeath event restarts the search, and OnDisable removes that
 * subscription.
 */
using UnityEngine;

public class FireTrapAutoShoot : MonoBehaviour
{
    [SerializeField] private CharakterID charID;
    [HideInInspector]public float abilityRadius;
    [HideInInspector]public float damageMulti;
    [HideInInspector]public float abilityDuration;

    //rest
    private ParticleSystem shootingPS;

    private Transform enemyTransform;
    private EnemyHealth enemyHealth;

    private CharacterStats characterStats;

    [HideInInspector]public float shootRate = 2f;
    private bool hasTarget;
    private float timer;

    void Start()
    {
        shootingPS = GetComponentInChildren<ParticleSystem>();
        ParticleDamage damage = GetComponentInChildren<ParticleDamage>();

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            Player playerScript = players[i].GetComponent<Player>();
            if (playerScript.GetCharID() == charID)
            {
                characterStats = players[i].GetComponent<CharacterStats>();

                PlayerAbilityFireBallCaster fireBallcaster = players[i].GetComponentInChildren<PlayerAbilityFireBallCaster>();
                damageMulti = fireBallcaster.damageMulitplier;
                abilityRadius = fireBallcaster.abilityRadius;
                shootRate = fireBallcaster.shootRate;
                abilityDuration = fireBallcaster.abilityDuration;
                SetAbilityDuration();

                // Example: power 40 and damageMulti 150 give 40 * 1.5 = 60; the cast drops any
                // fraction.
                damage.damage = (int)CalculateDamage();
                break;
            }
        }  
    }

    private void SetAbilityDuration()
    {
        // DestroyGameObject reads this particle duration 0.1 seconds after its own Start and
        // destroys its fireTrap after duration plus delay, so the value written here sets the
        // trap's lifetime.
        GameObject fireTrapDespawn = GetComponentInParent<FireBall>().GetComponentInChildren<DestroyGameObject>().gameObject;
        ParticleSystem fireTrapDepsawnPS = fireTrapDespawn.GetComponent<ParticleSystem>();
        var main = fireTrapDepsawnPS.main;
        main.duration = abilityDuration;
        fireTrapDepsawnPS.Play();
    }

    void Update()
    {
        if (enemyHealth == null)
        {
            shootingPS.Stop();
            hasTarget = false;
            FindEnemy();
        }

        if (hasTarget && Time.time > timer)
        {
            // timer starts at 0, so the first shot fires on the frame a target is found; with
            // shootRate 2 the next comes two seconds later.
            timer = Time.time + shootRate;
            FaceTarget();
            shootingPS.Play();
        }
    }

    private void FindNewEnemyOnDeath()
    {
        if (shootingPS != null)
        {
            shootingPS.Stop();
            hasTarget = false;
            FindEnemy();
        }
    }

    private void FindEnemy()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, abilityRadius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            // Takes the first non-trigger collider tagged Enemy in overlap order, not the nearest
            // one.
            if (hitColliders[i].tag == "Enemy" && hitColliders[i].isTrigger == false)
            {
                enemyTransform = hitColliders[i].transform;
                hasTarget = true;
                enemyHealth = enemyTransform.GetComponent<EnemyHealth>();
                if (enemyHealth != null)
                {
                    enemyHealth.OnDeath += FindNewEnemyOnDeath;
                }
                break;
            }
        }
    }

    private void FaceTarget()
    {
        Vector3 dir = (enemyTransform.position - this.transform.position).normalized;
        // The y component is dropped so the trap only turns about the vertical axis.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
        this.transform.rotation = lookRotation;
    }

    private float CalculateDamage()
    {
        return characterStats.power.GetValue() * (damageMulti / 100);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 6f);
    }

    void OnDisable()
    {
        if (enemyHealth != null)
        {
            enemyHealth.OnDeath -= FindNewEnemyOnDeath;
        }
    }
}
