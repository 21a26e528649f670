/*
 * Describes an enemy type as an asset. AddComponents builds an enemy at runtime: it adds health,
 * speed and AI components, chooses a random animator override, computes damage from the level and
 * may assign an ability. Subclasses then add their attack component and call SetValues, which
 * derives health from the level and recomputes damage. level, damage and enemyHealth are fields of
 * the asset instance, so each AddComponents call on the same instance overwrites them.
 */
using UnityEngine;

public class EnemyClass : ScriptableObject
{
    [Header("EnemyClass Attack")]
    [SerializeField] float basePower;
    [SerializeField] float powerPerLevel;

    [SerializeField] float attackRange;
    [SerializeField] float timeBetweenAttacks;

    [Header("EnemyClass Movement")]
    [SerializeField] float chaseRange = 22;
    [SerializeField] float moveSpeed = 1f;

    [Header("EnemyClass Health")]
    [SerializeField] int startingHealth = 100;

    [Header("EnemyClass Death")]
    [SerializeField] float sinkSpeed = 0.5f;
    [SerializeField] float destroyAfter = 2f;

    [Header("EnemyClass Animations")]
    [SerializeField] AnimatorOverrideController[] animatorOverride;

    [Header("EnemyClass Ability")]
    [SerializeField] EnemyAbility[] abilitys;
    /// <summary>
    /// Percentage points added to the level when rolling for an ability.
    /// </summary>
    [SerializeField] int increaseChanceToHaveAbiltiy;
    /// <summary>
    /// When set, abilitys[0] is always used, so the array must not be empty.
    /// </summary>
    [SerializeField] bool hasAlwaysAbility;
    

    [SerializeField] float healtPerLevel;
    [SerializeField] float quadraticHealthPerLevel;

    [Header("EnemyClass Audio")]
    [SerializeField] AudioClip[] hittingPlayerClips;

    [HideInInspector]public int level;
    [HideInInspector] public int damage;
  
    

    EnemyHealth enemyHealth;

    public virtual void AddComponents(GameObject enemy, int enemyLevel)
    {
        enemyHealth = enemy.AddComponent<EnemyHealth>();
        enemy.AddComponent<SetRunningAnimation>();
        enemy.AddComponent<EnemySpeedManager>();
        enemy.GetComponent<EnemySpeedManager>().Setup(moveSpeed);
        level = enemyLevel;
        EnemyAI currentEnemyAI = enemy.AddComponent<EnemyAI>();
        currentEnemyAI.SetChaseRange(chaseRange);

        // animatorOverride must have at least one entry.
        int rand = Random.Range(0, animatorOverride.Length);
        enemy.GetComponent<Animator>().runtimeAnimatorController = animatorOverride[rand];

        // Damage is computed before any ability is set up, because SetValues passes it to the
        // ability.
        CalculateDamage();

        if (hasAlwaysAbility)
        {
            abilitys[0].Initialize(enemy);
            abilitys[0].SetValues(damage);
            currentEnemyAI.SetAbility(abilitys[0]);
        }
        else
        {
            if(abilitys.Length == 0) { return; }

            float randChance = Random.Range(0f, 100f);
            // With level 5 and an increase of 10, a roll from 0 to 100 at or below 15 grants an
            // ability, about 15%; a sum of 100 or more always grants one.
            bool roleForAbility = randChance <= level + increaseChanceToHaveAbiltiy;
            if (roleForAbility)
            {
                int randAbility = Random.Range(0, abilitys.Length);
                abilitys[randAbility].Initialize(enemy);
                abilitys[randAbility].SetValues(damage);
                currentEnemyAI.SetAbility(abilitys[randAbility]);
            }
            
        }
        
    }

    public virtual void SetValues()
    {
        // Each term is truncated on its own. With quadratic 2, per-level 10, level 3 and start
        // 100: (int)18 + (int)30 + 100 = 148.
        int increaseStarthealth = (int)(quadraticHealthPerLevel * Mathf.Pow(level, 2)) +(int)( healtPerLevel * level) +startingHealth;
        enemyHealth.startingHealth = increaseStarthealth;
        enemyHealth.currentHealth = increaseStarthealth;
        enemyHealth.sinkSpeed = sinkSpeed;
        enemyHealth.destroyAfter = destroyAfter;
        CalculateDamage();
    }
    public AudioClip[] GetPlayerHittingClips()
    {
        return hittingPlayerClips;
    }
    public int GetAttackDamage() { return damage; }
    public float GetAttackRange() { return attackRange; }
    public float GetAttackSpeed() { return timeBetweenAttacks; }
    public float GetMovementSpeed() { return moveSpeed; }
    public int GetHealth() { return startingHealth; }
    public float GetSinkSpeed() { return sinkSpeed; }
    public float GetChaseRange() { return chaseRange; }

    public AnimatorOverrideController[] GetAnimatorOverrideController()
    {
        return animatorOverride;
    }

    void CalculateDamage()
    {
        // For example, basePower 10, powerPerLevel 2.5 and level 3 give 17.5, truncated to 17.
        damage = (int)(basePower + (level * powerPerLevel));
    }

}
