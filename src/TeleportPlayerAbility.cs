/*
 * Ability asset for teleport. Initialize adds a TeleportCaster to the given object and hands it
 * the level, prefab, radius, percentage multiplier and threshold array. TriggerAbility only arms
 * the teleport.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/TeleportAbility")]
public class TeleportPlayerAbility : Ability
{
    [Header("Teleport Ability Damage")]
    public int[] needLevelToExplode;
    [SerializeField] private GameObject TeleportDamagePrefab;
    public int explosionRadius;
    public float damageMultiplierInPercent;

    private TeleportCaster teleportCaster;
    public override void Initialize(GameObject obj)
    {
        teleportCaster = obj.AddComponent<TeleportCaster>();
        teleportCaster.abilityLevel = abilityLevel;
        // The array is passed by reference, so caster and asset share it; it needs at least two
        // entries, since the caster reads indices 0 and 1.
        teleportCaster.needLevelToExplode = needLevelToExplode;
        teleportCaster.TeleportDamagePrefab = TeleportDamagePrefab;
        teleportCaster.explosionRadius = explosionRadius;
        teleportCaster.damageMultiplier = damageMultiplierInPercent;
        teleportCaster.myAbility = this;
    }

    public override void TriggerAbility()
    {
        teleportCaster.TeleportTriggered();
    }
}
