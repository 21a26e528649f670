using UnityEngine;

/// <summary>
/// Hitscan shot. Damage lands on the frame Shoot is called, and the line renderer shows the tracer
/// briefly.
/// </summary>
public class PlayerShooting : MonoBehaviour
{
    public int damagePerShot = 20;                  // The damage
    public float range = 10f;                       // The distance bull cane travel
    public float timeBetweenBullets = 0.15f;        // Time between each shot

    float timer;                                    // A timer to determine when to fire.
    Ray shootRay = new Ray();                           // A ray from the gun end forwards.
    RaycastHit shootHit;                                // A raycast hit to get information about what was hit.
    /// <summary>
    /// Only colliders on the "Shootable" layer can stop or take the shot.
    /// </summary>
    int shootableMask;                                  // A layer mask so the raycast only hits things on the shootable layer.
    LineRenderer gunLine;                               // Reference to the line renderer.
    /// <summary>
    /// The tracer stays visible for timeBetweenBullets * effectsDisplayTime seconds. With 0.15 and
    /// 0.5, the line hides 0.075 s after a shot.
    /// </summary>
    private float effectsDisplayTime = 0.5f;                  // The proportion of the timeBetweenBullets that the effects will display for.

    void Awake()
    {
        shootableMask = LayerMask.GetMask("Shootable");
        gunLine = GetComponent<LineRenderer>();
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= timeBetweenBullets * effectsDisplayTime)
        {
            gunLine.enabled = false;
        }
    }

    public void Shoot(Vector3 shootdir)
    {
        // Restarting the timer reopens the window before Update hides the line.
        timer = 0f;

        gunLine.enabled = true;

        gunLine.SetPosition(0, transform.position);

        shootRay.origin = transform.position;
        shootRay.direction = shootdir;

        if (Physics.Raycast(shootRay, out shootHit, range, shootableMask))
        {
            EnemyHealth enemyHealth = shootHit.collider.GetComponent<EnemyHealth>();

            if (enemyHealth != null)
            {
                enemyHealth.TakeDamage(damagePerShot);
            }

            gunLine.SetPosition(1, shootHit.point);
        }
        else
        {
            gunLine.SetPosition(1, shootRay.origin + shootRay.direction * range);
        }
    }
}
