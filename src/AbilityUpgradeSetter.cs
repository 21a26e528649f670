/*
 * Drives one upgrade button. It shows the upgrade's sprite, fills an optional bar with the ratio
 * of current to max level, and greys the button unless the upgrade is available. An upgrade is
 * available when its ability is not locked and, if a previous setter is linked, that previous
 * upgrade has reached its max level. A click shows the upgrade description, has the shared reset
 * object recolour all buttons, and then marks this one as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityUpgradeSetter : MonoBehaviour
{
    [SerializeField]
    private PlayerAblityUpgrade upgrade;
    [SerializeField]
    private AbilityUpgradeSetter previousUpgradeSetter;

    [Header("visuals")]
    [SerializeField]
    private Image visualUpgrade;
    [SerializeField]
    private Color visualUpgradeColor;

    private AbilityDescription abilityDescription;
    private AbilityAndUpgradeImageReset resetButtonColors;

    private Image abilityImage;
    private Image[] images;
    private Button button;

    /// <summary>
    /// isSelected survives redraws, because SetImageColor reapplies the selection tint while it is
    /// true; only ResetButtonColor clears it.
    /// </summary>
    private bool upgradeUnlocked, isSelected;
    /// <summary>
    /// Starts true and is only cleared by LockUpgrade; this class never sets it back to true.
    /// </summary>
    private bool abilityUnlocked = true;

    private void Start()
    {
        resetButtonColors = FindObjectOfType<AbilityAndUpgradeImageReset>();
        abilityDescription = FindObjectOfType<AbilityDescription>();
        abilityImage = GetComponent<Image>();
        images = GetComponentsInChildren<Image>();
        button = GetComponent<Button>();

		button.onClick.AddListener(ShowUpgrade);
        abilityImage.sprite = upgrade.aSprite;
        UpdatePicture();
    }

    public PlayerAblityUpgrade GetUpgrade()
    {
        return upgrade;
    }

    public void UpdatePicture()
    {
        // Example: level 2 of max 4 gives a fill of 0.5. The float casts keep the division from
        // truncating to 0.
        float maxUpgradeLevel = (float)upgrade.maxUpgradeLevel;
        float upgradeLevel = (float)upgrade.upgradeLevel;
        float temp = upgradeLevel / maxUpgradeLevel;
        if (visualUpgrade != null)
            visualUpgrade.fillAmount = temp;
        CheckIfUpgradeable();
        SetImageColor();
    }

    private void CheckIfUpgradeable()
    {
        if (previousUpgradeSetter != null)
        {
            PlayerAblityUpgrade prevUpgrade = previousUpgradeSetter.GetUpgrade();
            // Example: a previous upgrade at 3 of 3 opens this one, while one at 2 of 3 keeps it
            // locked.
            bool temp = (prevUpgrade.maxUpgradeLevel == prevUpgrade.upgradeLevel);
            if (temp && abilityUnlocked)
                upgradeUnlocked = true;
            else
                upgradeUnlocked = false;
        }
        else if (!abilityUnlocked)
            upgradeUnlocked = false;
        else
            upgradeUnlocked = true;
    }

    private void SetImageColor()
    {
        if (upgradeUnlocked)
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.white;
            }
            if (visualUpgrade != null)
                visualUpgrade.color = visualUpgradeColor;
            if (isSelected)
                abilityImage.color = visualUpgradeColor;
        }
        else
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.grey;
            }
        }
    }

    public void LockUpgrade()
    {
        abilityUnlocked = false;
    }

    public bool IsUpgradeUnlocked()
    {
        return upgradeUnlocked;
    }

    private void ShowUpgrade()
    {
        abilityDescription.ShowUpgrade(upgrade, upgradeUnlocked, abilityUnlocked);
        resetButtonColors.ResetAbilityAndUpgradeButtons();
        abilityImage.color = visualUpgradeColor;
        isSelected = true;
    }

    public void ResetButtonColor()
    {
        isSelected = false;
        SetImageColor();
    }
}
