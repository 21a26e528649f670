/*
 * Shows three difficulty buttons, taken from the children in order. It highlights the selected one
 * and makes those not yet unlocked non-interactable. Only easy is unlocked at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetDifficulty : MonoBehaviour {

    /// <summary>
    /// The values 0, 1 and 2 index both difficultyUnlocked and the child buttons, so the button
    /// order must match.
    /// </summary>
    private enum difficulty
    {
        easy,
        normal,
        hard
    }

    [SerializeField] private Color highlightedColor;
    [SerializeField] private Color normalColor;

    [Header("Debug")]
    [SerializeField] private bool debug;
    SetDifficulty.difficulty currentDifficulty;
    Button[] difficultyButtons;
    /// <summary>
    /// More than three Button children would run past this array in the loops.
    /// </summary>
    bool[] difficultyUnlocked = new bool[3];

    private void Start()
    {
        difficultyUnlocked[(int)difficulty.easy] = true;

        difficultyButtons = GetComponentsInChildren<Button>();

        for (int i = 0; i < difficultyButtons.Length; i++)
        {
            if (!difficultyUnlocked[i])
            {
                difficultyButtons[i].interactable = false;
            }
        }

        HighlightCurrentSelectedDifficulty();
    }

    void HighlightCurrentSelectedDifficulty()
    {
        for (int i = 0; i < difficultyButtons.Length; i++)
        {
            difficultyButtons[i].GetComponent<Image>().color = normalColor;
        }
        // currentDifficulty starts at easy (0), so the first button is highlighted in Start.
        difficultyButtons[(int)currentDifficulty].GetComponent<Image>().color = highlightedColor;

    }

    public void SetDifficultyLevel(int newDiffculty)
    {
        // The int is cast as is, so 2 becomes hard. Values outside 0 to 2 would index past the
        // buttons in the highlight.
        currentDifficulty = (SetDifficulty.difficulty)newDiffculty;
        HighlightCurrentSelectedDifficulty();
        //This Methods gets called by Unity Event 
    }

    public void UnlockDifficulty(int unlockedDifficutly)
    {

        difficultyUnlocked[unlockedDifficutly] = true;

        // Button interactability is refreshed here only when debug is set.
        if (debug)
        {

            for (int i = 0; i < difficultyButtons.Length; i++)
            {
                if (!difficultyUnlocked[i])
                {
                    difficultyButtons[i].interactable = false;
                }
                else
                {
                    difficultyButtons[i].interactable = true;
                }
            }
        }
    }
}
