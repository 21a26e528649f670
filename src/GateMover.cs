using UnityEngine;

public class GateMover : MonoBehaviour
{
    [SerializeField]
    private GameObject gate;

    private Animator gateAnimator;
    // Start is called before the first frame update
    void Start()
    {
        gateAnimator = gate.GetComponent<Animator>();
        LevelWinManager.instance.levelWon += MoveGateUp;
    }

    public void MoveGateUp()
    {
        // The gate's Animator must define a trigger named "GateUp".
        gateAnimator.SetTrigger("GateUp");
    }
}
