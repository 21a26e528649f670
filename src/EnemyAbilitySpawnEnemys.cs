/*
 * Ability asset that adds a SpawnEnemysCaster to an enemy and gives it the prefab to summon, how
 * many to summon, and how far from the target to place them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/SpawnEnemys")]
public class EnemyAbilitySpawnEnemys : EnemyAbility
{
    [Header("Spawn Enemys")]
    public GameObject enemyToSpawn;
    /// <summary>
    /// The caster's Start reads this to size its arrays. That works because Start runs after this
    /// Initialize has assigned the value.
    /// </summary>
    public int enemyCount;
    public float spawnRadius;

    private SpawnEnemysCaster caster;

    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<SpawnEnemysCaster>();

        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;

        caster.enemyToSpawn = enemyToSpawn;
        caster.enemyCount = enemyCount;
        caster.spawnRadius = spawnRadius;
        caster.myAbility = this;
    }

    public override void SetValues(int power)
    {
        caster.enemyPower = power;
    }

    public override void TriggerAbility()
    {
        caster.Cast();
    }
}
