/*
 * Configures a ranged enemy type. After the base setup, it adds EnemyRangedAttack and copies
 * damage, range, interval, animation speed, the projectile prefab and the force into it. SetValues
 * writes to the stored component, so AddComponents must run first.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemyClass/RangedEnemy")]
public class RangedClass : EnemyClass
{
  
    [Header("RangedClass")]
    public float animationSpeedMulitplier = 1;
    /// <summary>
    /// This default of 1000 replaces the component's own default of 700 when SetValues copies it
    /// across.
    /// </summary>
    public float projectileForce = 1000f;
    public GameObject projectile;
    EnemyRangedAttack enemyRangedAttack;

    public override void AddComponents(GameObject enemy, int enemyLevel)
    {
        base.AddComponents(enemy, enemyLevel);
        enemyRangedAttack = enemy.AddComponent<EnemyRangedAttack>();
        SetValues();
    }

    public override void SetValues()
    {
        base.SetValues();
        enemyRangedAttack.attackPower = damage;
        enemyRangedAttack.attackRange = GetAttackRange();
        enemyRangedAttack.timeBetweenAttacks = GetAttackSpeed();
        enemyRangedAttack.animationSpeedMulitplier = animationSpeedMulitplier;
        enemyRangedAttack.projectile = projectile;
        enemyRangedAttack.projectileForce = projectileForce;
    }
}
