/*
 * Shows the details of the level picked on the map and sets up the battle button to load it. With
 * no pick, or after the panel is disabled, it shows a prompt and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDescription : MonoBehaviour {

    public Text levelText;
    public Button battleButton;
    public Text description;
    public Text enemyLevel;

    LevelData levelData;

    private void Start()
    {
        DisplayDefaultText();
    }

    public void SetCurrentLevel(LevelData levelData)
    {
      
        this.levelData = levelData;

        UpdateUI();
    }
    public void ResetLevelDescription()
    {
        battleButton.gameObject.SetActive(false);
        DisplayDefaultText();
    }

    private void UpdateUI()
    {
        // The button's SceneLoader takes the build index, so a click loads the selected level.
        battleButton.GetComponent<SceneLoader>().sceneIndex = levelData.GetLevelToLoad();
        battleButton.gameObject.SetActive(true);
        levelText.text = levelData.GetLevelNumber();
        description.text = levelData.GetLevelDescription();
        enemyLevel.text = levelData.GetEnemyLevel().ToString();
    }

    /// <summary>
    /// Disabling clears the pick, so reopening the panel starts at the prompt.
    /// </summary>
    private void OnDisable()
    {
        ResetLevelDescription();
    }

    private void DisplayDefaultText()
    {
        levelText.text = string.Empty;
        description.text = "Select a Level";
        enemyLevel.text = string.Empty;
        battleButton.gameObject.SetActive(false);
    }
}
