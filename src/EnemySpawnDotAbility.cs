/*
 * DoT ability asset. Initialize adds an EnemyDotCaster to the enemy and copies in its targeting
 * and damage settings; power and cast requests are then passed on to it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/DoT")]
public class EnemySpawnDotAbility : EnemyAbility
{
    [Header("DamageOverTime")]
    public GameObject dotEffekt;
    public float damageMultiplier;
    public float explosionRadius;
    public float duration;
    public bool randomTarget;
    public bool allHerosTarget;
    EnemyDotCaster caster;


    public override void Initialize(GameObject obj)
    {
        caster = obj.AddComponent<EnemyDotCaster>();
        caster.castTime = castTime;
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;
        caster.dotEffekt = dotEffekt;
        caster.explosionRadius = explosionRadius;
        caster.damageMultiplier = damageMultiplier;
        caster.duration = duration;
        caster.randomTarget = randomTarget;
        caster.allHerosTarget = allHerosTarget;

        // Gives the caster access to this asset, from which its PlayAudio reads the sound.
        caster.myAbility = this;
    }

    /// <summary>
    /// Valid only after Initialize has assigned caster.
    /// </summary>
    public override void SetValues(int power)
    {
        caster.enemyPower = power;
    }

    public override void TriggerAbility()
    {
        caster.Cast();
    }
}
