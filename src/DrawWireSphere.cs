/*
 * Draws an editor wire sphere of sphereRadius in sphereColor around the object while it is
 * selected.
 */
using UnityEngine;

public class DrawWireSphere : MonoBehaviour
{
    public float sphereRadius = 1f;
    public Color sphereColor = Color.blue;


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = sphereColor;
        Gizmos.DrawWireSphere(transform.position, sphereRadius);
    }
}
