/*
 * Configures a caster enemy type. After the base setup, it adds an EnemyParticleAttack to the
 * enemy and copies this asset's damage, range, attack interval, animation speed and particle
 * prefab into it. SetValues writes to the component that AddComponents stored, so AddComponents
 * must run first.
 */
using UnityEngine;

[CreateAssetMenu( menuName = "EnemyClass/CasterEnemy")]
public class CasterClass : EnemyClass
{
    [Header("CasterClass")]
    [SerializeField] float damageMultiplier;
    [SerializeField] float animationSpeedMulitplier;
    [SerializeField] GameObject particleSystem;
    EnemyParticleAttack enemyParticleAttack;

    public override void AddComponents(GameObject enemy, int enemyLevel)
    {
        base.AddComponents(enemy, enemyLevel);
        enemyParticleAttack = enemy.AddComponent<EnemyParticleAttack>();
        SetValues();
    }

    public override void SetValues()
    {
        base.SetValues();
        // damage is the value that base.SetValues has just recomputed from the current level.
        enemyParticleAttack.attackPower = damage;
        enemyParticleAttack.damageMultiplier = damageMultiplier;
        enemyParticleAttack.attackRange = GetAttackRange();
        enemyParticleAttack.timeBetweenAttacks = GetAttackSpeed();
        enemyParticleAttack.attackAnimationSpeedMulitplier = animationSpeedMulitplier;
        enemyParticleAttack.particleGameObject = particleSystem;
    }
}
