/*
 * Performs a projectile attack. Update aims the muzzle at the target at its own height and calls
 * Attack on cooldown while attacking is enabled. Attack stops the agent by setting its speed to 0
 * and triggers the animation. The AttackEvent animation event restores the speed, spawns the
 * projectile with a force along the muzzle, sets its damage and hooks a hit sound to it.
 * RangedClass sets damage, range, interval, animation speed, prefab and force.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyRangedAttack : EnemyAttack
{
  
    public GameObject projectile;

    GameObject target;

    Animator anim;
    EnemyAI enemyAI;
    Transform projectileStart;
    float distanceToPlayer;
    float nextFireTime;

    bool playerInRange;
    NavMeshAgent agent;
    float agentDefaultSpeed;
    EnemyClass enemyClass;
    EnemyHealth enemyHealth;
    AnimatorOverrideController[] animatorOverride;
    AudioClip[] audioClips;
    AudioSource audioSource;

    [Header("Projectile Attack")]
    public float animationSpeedMulitplier = 1;
    public float projectileForce = 700;
  

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        enemyClass = GetComponent<EnemyCharacter>().GetEnemyClass();
        enemyAI = GetComponent<EnemyAI>();
        target = enemyAI.selectedTarget;
        anim = GetComponent<Animator>();
        projectileStart = GetComponentInChildren<WeaponMarker>().transform;
        enemyHealth = GetComponent<EnemyHealth>();
        agent = GetComponent<NavMeshAgent>();
        // The agent's speed at Start is kept so AttackEvent can restore it after each shot.
        agentDefaultSpeed = agent.speed;
        animatorOverride = enemyClass.GetAnimatorOverrideController();
        audioClips = enemyClass.GetPlayerHittingClips();
    }

    private void Update()
    {
        if (playerInRange && Time.time >= nextFireTime)
        {
            // The muzzle is aimed before Attack so that AttackEvent later fires along this
            // direction.
            Vector3 targetPosition = target.transform.position;
            targetPosition.y = projectileStart.position.y;
            projectileStart.LookAt(targetPosition);
            Attack();
        }
    }
    void Attack()
    {
        if (enemyHealth.IsEnemyDead()) { return; }

        nextFireTime = Time.time +timeBetweenAttacks;
        int rand = Random.Range(0, animatorOverride.Length);
        anim.runtimeAnimatorController = animatorOverride[rand];
        anim.SetFloat("AttackSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Attack");
        // The speed is set to 0 rather than disabling the agent, so its path is kept and resumes
        // once AttackEvent restores the speed.
        agent.speed = 0;
        enemyAI.isAttacking = true;
    }

    public void AttackEvent()
    {
        if (enemyHealth.IsEnemyDead()) { return; }
        enemyAI.isAttacking = false;
        agent.speed = agentDefaultSpeed;
        // The projectile spawns at the muzzle's position and rotation but is not parented to it, so
        // it flies on its own whatever the enemy does.
        GameObject projectileInstance = Instantiate(projectile, projectileStart.position, projectileStart.rotation) as GameObject;
        // AddForce in its default Force mode is applied once, so the launch speed depends on
        // projectileForce and the projectile's Rigidbody mass.
        projectileInstance.GetComponent<Rigidbody>().AddForce(projectileStart.forward * projectileForce);
        projectileInstance.GetComponent<ProjectileDamage>().damage = attackPower;
        // Subscribed per projectile, so each hit plays a random clip from this enemy's
        // AudioSource.
        projectileInstance.GetComponent<ProjectileDamage>().OnDamageDealt += PlaySound;
    }

    void PlaySound()
    {
        int rand = Random.Range(0, audioClips.Length);
        audioSource.PlayOneShot(audioClips[rand]);
    }

    public override void StartAttacking()
    {
        target = enemyAI.selectedTarget;
        playerInRange = true;
    }

    public override void StopAttacking()
    {
        playerInRange = false;
        anim.StopPlayback();
    }

    /// <summary>
    /// Returns false if any "Wall" collider lies on the aimed ray between the muzzle and the target,
    /// whatever lies in front of it.
    /// </summary>
    public override bool PathIsClear()
    {
        
        bool noPath = false;
        if (target == null)
        {
            target = enemyAI.selectedTarget;

        }
        Vector3 targetPosition = target.transform.position;
        targetPosition.y = projectileStart.position.y;
        projectileStart.LookAt(targetPosition);


        RaycastHit[] hits;

        // The ray length is the distance to the target measured at muzzle height, so objects
        // beyond the target are not tested.
        hits = Physics.RaycastAll(projectileStart.position, projectileStart.forward, Vector3.Distance(projectileStart.position, targetPosition));
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.CompareTag("Wall"))
            {
                noPath = true;
            }

        }
        if (noPath)
        {
            return false;
            

        }
        

        return true;
    }
}
