using UnityEngine;

/// <summary>
/// Marker component. CharSetup finds it in a spawned hero's children to pick the object that
/// ability cooldowns are bound to.
/// </summary>
public class WeaponMarker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
