using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys fireTrap once this object's particle system has run its duration plus delay.
/// </summary>
public class DestroyGameObject : MonoBehaviour
{
    public GameObject fireTrap; //taking in a game object to destroy after x-amount of seconds
    public float delay; //delay after the duration to destory the given gameobject

    private float duration; //the duration of the ParticleSystem
    private float timer; //timer for destroying

    private ParticleSystem fireTrapPS;

    void Start()
    {
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        // Waits 0.1 seconds so that FireTrapAutoShoot.SetAbilityDuration can first overwrite the
        // particle duration that is read here.
        yield return new WaitForSeconds(0.1f);
        fireTrapPS = GetComponent<ParticleSystem>();
        duration = fireTrapPS.main.duration;
        Destroy(fireTrap, duration + delay); //destorys the given gameobject
    }
}
