/*
 * Enemy teleport ability asset. Initialize adds an EnemyTeleportCaster to the enemy object and
 * copies the asset's settings onto it. SetValues passes the enemy's power, and TriggerAbility
 * starts the caster's cast. Initialize must run first, because both of the others use the caster
 * it creates.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/Enemys/EnemyTeleport")]
public class EnemyAbilityTeleport : EnemyAbility
{
    [Header("Teleport")]
    public GameObject teleportEffekt;
    public float teleportRange;
    
    EnemyTeleportCaster caster;
    public override void Initialize(GameObject obj)
    {
        
        caster = obj.AddComponent<EnemyTeleportCaster>();
        caster.highlighter = highLighter;
        caster.castTime = castTime;
        caster.animationSpeedMulitplier = animationSpeedMulitplier;
        caster.teleportEffekt = teleportEffekt;
        caster.teleportRange = teleportRange;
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
