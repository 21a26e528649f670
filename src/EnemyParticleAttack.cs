/*
 * Performs an attack through a particle system. Start spawns the particle prefab under the
 * WeaponMarker, sets its damage and assigns a random hit clip to the child AudioSource. Update
 * calls Attack on cooldown while attacking is enabled; Attack aims, triggers the animation and
 * stops movement through EnemySpeedManager. AttackEvent fires the particles and restores speed.
 * CasterClass fills the public fields before Start runs.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyParticleAttack : EnemyAttack
{
   
    [Header("Particle Attack")]
    public float damageMultiplier;
    public float attackAnimationSpeedMulitplier;
    public GameObject particleGameObject;

    GameObject target;

    Animator anim;
    EnemyAI enemyAI;
    Transform shooterTransform;
    float distanceToPlayer;
    float nextFireTime;

    bool playerInRange;
    EnemySpeedManager mySpeedManager;
    EnemyClass enemyClass;
    EnemyHealth enemyHealth;
    AnimatorOverrideController[] animatorOverride;
    AudioClip[] audioClips;

    private void Start()
    {
        enemyClass = GetComponent<EnemyCharacter>().GetEnemyClass();
        enemyAI = GetComponent<EnemyAI>();
        // May still be null at Start; StartAttacking and PathIsClear fetch the target again from
        // EnemyAI.
        target = enemyAI.selectedTarget;
        anim = GetComponent<Animator>();
        mySpeedManager = GetComponent<EnemySpeedManager>();
        enemyHealth = GetComponent<EnemyHealth>();

        WeaponMarker parentObject = GetComponentInChildren<WeaponMarker>();
        if(parentObject == null)
        {
            Debug.Log("no WeaponMarker Script attached to Shooter");
        }

        // parentObject is dereferenced here, so a WeaponMarker child is required.
        Instantiate(particleGameObject, parentObject.transform);
        var particleDamage = parentObject.GetComponentInChildren<EnemyParticleDamage>();
        // Computed once: attackPower 10 with a multiplier of 1.5 gives 15, and later changes to
        // attackPower do not reach the particles.
        particleDamage.damage = (int)(attackPower * damageMultiplier);
        audioClips = enemyClass.GetPlayerHittingClips();
        int rand = Random.Range(0, audioClips.Length);
        parentObject.GetComponentInChildren<AudioSource>().clip = audioClips[rand];
        // Aiming rotates the EnemyParticleDamage object itself, so the particles fire along its
        // forward direction.
        shooterTransform = particleDamage.transform;
        animatorOverride = enemyClass.GetAnimatorOverrideController();
    }

    private void Update()
    {
        if(playerInRange && Time.time >= nextFireTime)
        {
            Attack();
        }
    }
    void Attack()
    {
        nextFireTime = Time.time +timeBetweenAttacks;
        Vector3 targetPosition = target.transform.position;
        // Height is flattened so the shot aims horizontally.
        targetPosition.y = shooterTransform.position.y;
        shooterTransform.LookAt(targetPosition);
        int rand = Random.Range(0, animatorOverride.Length);
        anim.runtimeAnimatorController = animatorOverride[rand];
        anim.SetFloat("AttackSpeedMultiplier", attackAnimationSpeedMulitplier);
        anim.SetTrigger("Attack");
        // Movement stops while the animation plays; AttackEvent restores it, except for a dead
        // enemy, where it returns early.
        mySpeedManager.ChangeEnemySpeed(0f);
        enemyAI.isAttacking = true;
    }

    public void AttackEvent()
    {
        if (enemyHealth.IsEnemyDead()) { return; }

        // The ParticleSystem is read from the same object that was aimed, so the burst goes toward
        // the target.
        shooterTransform.GetComponent<ParticleSystem>().Play();
        mySpeedManager.ResetMoveSpeed();
        enemyAI.isAttacking = false;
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
    /// Also re-aims the shooter as a side effect; only colliders tagged "Wall" between the shooter
    /// and the target block, other obstacles do not.
    /// </summary>
    public override bool PathIsClear()
    {
        if(target == null)
        {
            target = enemyAI.selectedTarget;

        }
        Vector3 targetPosition = target.transform.position;
        targetPosition.y = shooterTransform.position.y;
        shooterTransform.LookAt(targetPosition);


        RaycastHit[] hits;

        hits = Physics.RaycastAll(shooterTransform.position, shooterTransform.forward, Vector3.Distance(shooterTransform.position, targetPosition));
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.CompareTag("Wall"))
            {
                return false;
                
            }
          
        }
        return true;
    }
}
