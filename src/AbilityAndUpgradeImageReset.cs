/*
 * Gathers every upgrade and ability button setter beneath this object at Start, and can tell each
 * of them to redraw its unselected colours.
 */
using UnityEngine;

public class AbilityAndUpgradeImageReset : MonoBehaviour
{
    private AbilityUpgradeSetter[] upgradeSetters;
    private AbilityUISetter[] abilityUISetters;

    private void Start()
    {
        upgradeSetters = GetComponentsInChildren<AbilityUpgradeSetter>();
        abilityUISetters = GetComponentsInChildren<AbilityUISetter>();
    }

    /// <summary>
    /// Button click handlers call this before tinting themselves, so only the clicked button keeps
    /// the highlight.
    /// </summary>
    public void ResetAbilityAndUpgradeButtons()
    {
        for (int i = 0; i < upgradeSetters.Length; i++)
        {
            upgradeSetters[i].ResetButtonColor();
        }

        for (int i = 0; i < abilityUISetters.Length; i++)
        {
            abilityUISetters[i].ResetButtonColor();
        }
    }
}
