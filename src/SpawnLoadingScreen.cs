/*
 * Spawns a copy of the loading screen prefab whenever its Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SpawnLoadingScreen : MonoBehaviour {

    public GameObject loadingScreen;

    Button button;

    /// <summary>
    /// The listener is added on enable and removed on disable, so re-enabling does not stack
    /// duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(SpawnLoadingCanvas);
    }

    public void SpawnLoadingCanvas()
    {
        Instantiate(loadingScreen);

    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(SpawnLoadingCanvas);
    }
}
