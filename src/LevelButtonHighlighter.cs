/*
 * Holds the level buttons and restores the colour of each active one, so that a newly clicked
 * button can take the highlight.
 */
using UnityEngine;

public class LevelButtonHighlighter : MonoBehaviour {

    [SerializeField] private LevelButtonSetter[] allLevelButtonsSetters;

    public void ResetAllButtonsColor()
    {
        for (int i = 0; i < allLevelButtonsSetters.Length; i++)
        {
            // Inactive buttons are skipped because one that never became active has not run Start,
            // so its image list is unset.
            if(allLevelButtonsSetters[i].gameObject.activeInHierarchy)
            {
                allLevelButtonsSetters[i].ResetColor();
            }
        }
    }
}
