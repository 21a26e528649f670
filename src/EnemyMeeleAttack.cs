/*
 * Performs melee attacks. EnemyAI calls StartAttacking and StopAttacking. While attacking is
 * enabled, Update calls Attack whenever the cooldown has passed and the target is alive; Attack
 * picks a random animator override and triggers the swing. The AttackEvent animation event clears
 * isAttacking and then deals damage if the target is still close enough. MeeleClass sets
 * attackPower, range, interval and animation speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyMeeleAttack : EnemyAttack
{
   
    CharacterStats characterStats;
    GameObject target;

    Animator anim;

    EnemyAI enemyAI;


    float nextFire;

    bool playerInRange;

    const float damageRangetreshhold = 0.8f;

    EnemyClass enemyClass;
    EnemyHealth enemyHealth;
    AnimatorOverrideController[] animatorOverride;
    AudioSource audioSource;
    AudioClip[] audioClips;

    [Header("MeeleClass")]
    public float attackAnimationSpeedMultiplier = 1f;
    private void Start()
    {
        enemyClass = GetComponent<EnemyCharacter>().GetEnemyClass();
        audioSource = GetComponent<AudioSource>();
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
        enemyHealth = GetComponent<EnemyHealth>();
        animatorOverride = enemyClass.GetAnimatorOverrideController();
        audioClips = enemyClass.GetPlayerHittingClips();
      
    }

    /// <summary>
    /// Update's &amp;&amp; short-circuits, so characterStats is only read after StartAttacking has
    /// set it here.
    /// </summary>
    void GetCurrentTarget()
    {
       
        target = enemyAI.selectedTarget;
        characterStats = target.GetComponent<CharacterStats>();
    }

    private void Update()
    {
        if(Time.time >= nextFire && playerInRange && characterStats.currentHealth > 0)
        {
            Attack();
        }
      
       
    }

    void Attack()
    {
        // The cooldown is measured from the start of the swing, not from when it lands.
        nextFire = Time.time +timeBetweenAttacks;
        int rand = Random.Range(0, animatorOverride.Length);
        anim.runtimeAnimatorController = animatorOverride[rand];
        anim.SetFloat("AttackSpeedMultiplier", attackAnimationSpeedMultiplier);
        anim.SetTrigger("Attack");
        enemyAI.isAttacking = true;
    }

    public void AttackEvent()
    {
        // isAttacking is cleared before the death check, so a dead enemy does not stay flagged as
        // attacking.
        enemyAI.isAttacking = false;
        if (enemyHealth.IsEnemyDead()) { return; }
       
        // Uses EnemyAI's distance from its last Update, with 1 unit of slack: with attackRange 2,
        // a hit lands up to 3 units away.
        bool inRange = enemyAI.distanceToTarget <= attackRange + 1f;
        if (inRange)
        {
            int rand = Random.Range(0, audioClips.Length);
            audioSource.PlayOneShot(audioClips[rand]);
            if(characterStats.currentHealth > 0)
            {
                characterStats.TakeDamage(attackPower);
            }
           
        }
      
    }

    public override void StartAttacking()
    {
        GetCurrentTarget();
        playerInRange = true;
    }

    public override void StopAttacking()
    {
        playerInRange = false;
        anim.StopPlayback();
        DontDealDamageIfPlayerAway();
    }

    /// <summary>
    /// Stops any coroutines running on this component once the target is more than attackRange +
    /// 0.8 away.
    /// </summary>
    void DontDealDamageIfPlayerAway()
    {
        if(target != null)
        {
            float distance =Vector3.Distance(transform.position, target.transform.position);
            if(distance > attackRange + damageRangetreshhold)
            {
                StopAllCoroutines();
            }
        }
    }

    /// <summary>
    /// Melee never reports a blocked path, so EnemyAI never switches to Chase because of walls.
    /// </summary>
    public override bool PathIsClear()
    {
        return true;
    }
}
