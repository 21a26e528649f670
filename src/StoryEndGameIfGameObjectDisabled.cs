using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Once the level is won and objectToCheck has gone inactive, ends the game by animation, once.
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
            gameFinished = false;
            LevelWinManager.instance.EndGameByAnimation();
        }
    }

    private void ActivateOnEndAnimation()
    {
        gameFinished = true;
    }
}
