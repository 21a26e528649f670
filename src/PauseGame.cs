/*
 * Pauses and resumes play by setting the global time scale.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour
{
    public void PauseTheGame()
    {
        Time.timeScale = 0f;
    }
    
    public void UnpauseTheGame()
    {
        Time.timeScale = 1f;
    }
}
