/*
 * Shakes this object's local position for a set time after a delay, optionally started by the
 * level-won event that Start subscribes to. The coroutine stores the starting position, replaces x
 * and y each frame with random values between -magnitude and +magnitude while keeping z, and
 * restores the stored position once elapsed time reaches duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs attached to main camera
/// </summary>
public class CameraShake : MonoBehaviour
{
    [SerializeField]
    private bool debugMode;

    [SerializeField]
    private bool startOnEndLevel;

    [SerializeField]
    private float delay;

    [SerializeField]
    private float duration;

    [SerializeField]
    private float magnitude;
    
    void Start()
    {
        if(startOnEndLevel)
        {
            LevelWinManager.instance.levelWon += StartShake;
        }
    }

    void StartShake()
    {
        StartCoroutine(Shake(duration, magnitude));
    }

    public IEnumerator Shake(float duration, float magnitude)
    {
        // The serialized delay applies on every call, including direct calls to the public Shake,
        // and the position is captured only after it.
        yield return new WaitForSeconds(delay);

        Vector3 orignialPosition = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, orignialPosition.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // With zero or negative duration the loop never runs, so this just restores the position.
        transform.localPosition = orignialPosition;
    }
}
