using UnityEngine;

/// <summary>
/// Serves only as a marker; FireTrapAutoShoot finds the trap root through
/// GetComponentInParent&lt;FireBall&gt;.
/// </summary>
public class FireBall : MonoBehaviour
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
