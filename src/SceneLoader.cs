/*
 * Loads the scene at sceneIndex, a build index, 0.1 seconds after LoadScene is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	[HideInInspector] public int sceneIndex;

    public void LoadScene()
    {
        StartCoroutine(WaitSomeSeconds());
    }

    /// <summary>
    /// Deactivating this object during the wait stops the coroutine, so the load never happens.
    /// </summary>
    IEnumerator WaitSomeSeconds()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(sceneIndex);
    }

}
