/*
 * Fires projectileCount rigidbody projectiles from the shooter transform. For each one it turns
 * the shooter to a random pitch and yaw, then spawns the projectile at the shooter's position and
 * rotation. It pushes the projectile forward with projectileForce and resets the shooter's
 * rotation.
 */
using UnityEngine;


public class ShootRandomProjectiles : MonoBehaviour
{
    public Transform shooter;
    public int projectileCount;
    public int projectileForce;
    public Rigidbody projectile;

    public int upperXRotation = 20;
    public int lowerXRotation = -40;
    public int upperYRotation = 0;
    public int lowerYRotation = 360;

    Animator anim;


    private void Start()
    {
        anim = GetComponentInParent<Animator>();
    }

    void Update()
    {

    }

    public void ShootRandom()
    {
        anim.SetTrigger("CastAE");
        for (int i = 0; i < projectileCount; i++)
        {
            // Both bounds are ints, so the integer Random.Range is used. This gives whole degrees
            // with the upper bound excluded, for example -40 to 19 with the default X limits.
            float x = Random.Range(lowerXRotation, upperXRotation);
            float y = Random.Range(lowerYRotation, upperYRotation);
            shooter.eulerAngles = new Vector3(x, y, 0 );
            Rigidbody spawnedProjectile = Instantiate(projectile, shooter.position, shooter.rotation);
            spawnedProjectile.AddForce(shooter.transform.forward * projectileForce);

            // Rotation is reset to all zeros, not to the value the shooter had before the burst.
            shooter.eulerAngles = new Vector3(0, 0, 0);
        }
    }

 
}
