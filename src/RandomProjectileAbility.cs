/*
 * Ability asset that fires a burst of projectiles in random directions. Initialize adds a
 * ShootRandomProjectiles component to the given object, makes that object's transform the shooter,
 * and copies the count, force, prefab and rotation limits onto it. TriggerAbility fires one burst.
 */
using UnityEngine;

[CreateAssetMenu(menuName="Abilities/RadomProjectileAbility")]
public class RandomProjectileAbility : Ability
{
    public int projectileCount;
    public int projectileForce;
    public Rigidbody projectile;

    public int upperXRotation = 20;
    public int lowerXRotation = -40;
    public int upperYRotation = 0;
    /// <summary>
    /// These limits are copied into the shooter, which draws pitch between the X pair and yaw
    /// between the Y pair.
    /// </summary>
    public int lowerYRotation = 360;

    ShootRandomProjectiles randomShooter;


    public override void Initialize(GameObject obj)
    {
        // A new shooter is added per call; it shoots from the object it is added to.
        randomShooter = obj.AddComponent<ShootRandomProjectiles>();
        randomShooter.shooter = obj.transform;
        randomShooter.projectileCount = projectileCount;
        randomShooter.projectileForce = projectileForce;
        randomShooter.projectile = projectile;

        randomShooter.upperXRotation = upperXRotation;
        randomShooter.lowerXRotation = lowerXRotation;
        randomShooter.upperYRotation = upperYRotation;
        randomShooter.lowerYRotation = lowerYRotation;

    }
    public override void TriggerAbility()
    {
        randomShooter.ShootRandom();
    }
}
