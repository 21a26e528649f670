using UnityEngine;

/// <summary>
/// Sits on each hero; PlayerMovementManager calls OnTouch when the hero is touched.
/// </summary>
public class OnPlayerTouch : MonoBehaviour
{
    [SerializeField] private AudioClip touchSound;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the touch clip once through the hero's AudioSource.
    /// </summary>
    public void OnTouch()
    {
        audioSource.PlayOneShot(touchSound);
    }
}
