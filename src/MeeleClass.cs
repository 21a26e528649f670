/*
 * Configures a melee enemy type. After the base setup, it adds EnemyMeeleAttack and copies damage,
 * range, attack interval and animation speed into it. SetValues writes to the component that
 * AddComponents stored, so AddComponents must run first.
 */
using UnityEngine;


[CreateAssetMenu(menuName ="EnemyClass/MeeleEnemy")]
public class MeeleClass : EnemyClass
{
    [Header("MeeleClass")]
    public float attackSpeedMultiplier = 1f;
    EnemyMeeleAttack enemyMeeleAttack;
   
    AudioSource audioSource;

    public override void AddComponents(GameObject enemy, int enemyLevel)
    {
        base.AddComponents(enemy, enemyLevel);
        enemyMeeleAttack = enemy.AddComponent<EnemyMeeleAttack>();
        SetValues();
    }

    public override void SetValues()
    {
        base.SetValues();
        enemyMeeleAttack.attackPower = damage;
        enemyMeeleAttack.attackAnimationSpeedMultiplier = attackSpeedMultiplier;
        enemyMeeleAttack.attackRange = GetAttackRange();
        enemyMeeleAttack.timeBetweenAttacks = GetAttackSpeed();
    }

}
