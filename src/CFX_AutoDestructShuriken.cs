using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    //If this script should just deactivate the particle system (so it can be pooled)
    public bool OnlyDeactivate = false;

    private void OnEnable()
    {
        // Runs on every enable, so a pooled instance that was switched off and reused is watched
        // again. Unity stops the coroutine when the object is deactivated.
        StartCoroutine("CheckIfAlive");
    }

    //Destroy the particle system when it is no longer alive
    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();

        while (ps != null)
        {
            // Polls every half second instead of every frame, so the object can outlive its
            // particles by up to 0.5 s.
            yield return new WaitForSeconds(0.5f);

            // The true argument also checks child particle systems.
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    Destroy(this.gameObject);
                }

                break;
            }
        }
    }
}
