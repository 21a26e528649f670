/*
 * Drives one level button on the map. It colours the button by whether its LevelData is won, shows
 * or hides the buttons of the following levels, and highlights itself when clicked. Start caches
 * the child images and their starting colours, applies the unlock state, and repeats that whenever
 * the LevelData raises OnReset. A click first lets the parent LevelButtonHighlighter restore every
 * active button, then paints this one highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonSetter : MonoBehaviour {

    public LevelData levelData;
    public Button[] nextLevelButtons;
    public bool isAlwaysAktiv;
    public Color colorWhenFinished;
    public Color highlightedColor;

    /// <summary>
    /// Starting colour of each image in myImages, at the same index; ResetColor restores from it.
    /// </summary>
    Color[] defaultColor;

    Image[] myImages;
    LevelButtonHighlighter levelButtonHighlighter;

    private void Start()
    {
        myImages = GetComponentsInChildren<Image>();
        defaultColor = new Color[myImages.Length];
        for (int i = 0; i < myImages.Length; i++)
        {
            defaultColor[i] = myImages[i].color;
        }

        TrytoUnlockNextLevels();

        levelData.OnReset += TrytoUnlockNextLevels;

        levelButtonHighlighter = GetComponentInParent<LevelButtonHighlighter>();

        GetComponent<Button>().onClick.AddListener(ChangeColor);
    }
    private void OnDestroy()
    {
        // The level data outlives the scene, so a destroyed button stops listening to its reset.
        levelData.OnReset -= TrytoUnlockNextLevels;
    }
    public void SetCurrentLevelData()
    {
        LevelDescription description = FindObjectOfType<LevelDescription>();
        description.SetCurrentLevel(levelData);
    }

    public void ResetColor()
    {
        for (int i = 0; i < myImages.Length; i++)
        {
            if (levelData.IsLevelWon())
            {
                myImages[i].color = colorWhenFinished;
            }
                else
            {
            myImages[i].color = defaultColor[i];
            }
        }                   
            
    }
    void ChangeColor()
    {
        // The reset must come first because it also repaints this button, which would wipe the
        // highlight if done afterwards.
        levelButtonHighlighter.ResetAllButtonsColor();

        for (int i = 0; i < myImages.Length; i++)
        {
            myImages[i].color = highlightedColor;
        }
    }
    void TrytoUnlockNextLevels()
    {
        if(isAlwaysAktiv)
        {
            Button myButton = GetComponent<Button>();
            myButton.interactable = true;
        }

        // A button with no following levels stops here, after the isAlwaysAktiv check.
        if(nextLevelButtons == null)
        {
            //Boss LevelButton
            return;
        }

        if (levelData.IsLevelWon())
        {
            for (int i = 0; i < myImages.Length; i++)
            {
                myImages[i].color = colorWhenFinished;
            }

            for (int i = 0; i < nextLevelButtons.Length; i++)
            {
                nextLevelButtons[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // When the level is not won, colours return to their defaults and every following
            // button is hidden. Buttons flagged isAlwaysAktiv are shown again.
            ResetColor();

            for (int i = 0; i < nextLevelButtons.Length; i++)
            {
                nextLevelButtons[i].gameObject.SetActive(false);

                // Each following button must carry a LevelButtonSetter, or this lookup yields
                // null.
                if(nextLevelButtons[i].GetComponent<LevelButtonSetter>().isAlwaysAktiv)
                {
                    nextLevelButtons[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
