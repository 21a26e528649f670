using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Records when the level is won and checks whether objectToCheck has gone inactive.
/// </summary>
public class StoryEndGameIfGameObjectDisabled : MonoBehaviour
{
    [SerializeField]private GameObject objectToCheck;
    private bool gameFinished;
    // Use this for initialization
    private void Start()
    {
        LevelWinManager.instance.levelWon += ActivateOnEndAnimation;
    }

    private void Update()
    {
        if (gameFinished && !objectToCheck.activeInHierarchy)
        {
        }
    }

    private void ActivateOnEndAnimation()
    {
        gameFinished = true;
    }
}
