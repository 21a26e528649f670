/*
 * Loads the scene at the given build index in place of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartLevel : MonoBehaviour
{
    public void StartTheLevel(int levelToStart)
    {
        SceneManager.LoadScene(levelToStart);
    }
}
