using UnityEngine;

/// <summary>
/// Marker only; TrapEnemySpawn finds these among its children to use as spawn positions.
/// </summary>
public class TrapSpawnPoint : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
