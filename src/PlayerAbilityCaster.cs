/*
 * Base caster that exposes start and end events carrying a world position for upgrades to hook.
 */
using UnityEngine;

public abstract class PlayerAbilityCaster : MonoBehaviour
{
    public delegate void OnStart(Vector3 position);
    public delegate void OnEnd(Vector3 position);

    public abstract event OnEnd onEnd;
    public abstract event OnStart onStart;
}
