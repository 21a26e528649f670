using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the menu, which is the scene at build index 0.
/// </summary>
public class SceneLoadManager : MonoBehaviour
{
    private const int menuSceneIndex = 0;

    public void LoadMenu()
    {
        SceneManager.LoadScene(menuSceneIndex);
    }
}
