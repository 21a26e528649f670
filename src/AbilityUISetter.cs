/*
 * Drives one ability button. On Awake it loads the ability's sprite and reads the player level
 * once. If that level is below the unlock level, it greys the button and its child images and
 * locks every upgrade setter under the same horizontal layout group. A click shows the ability's
 * description, has the shared reset object recolour all buttons, and then tints this button with
 * the selection colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityUISetter : MonoBehaviour
{
    [SerializeField]
    private PlayerAbility ability;

    [Header("visuals")]
    [SerializeField]
    private Color visualUpgradeColor;

    private AbilityDescription abilityDescription;
    private AbilityAndUpgradeImageReset resetButtonColors;

    private Image abilityImage;
    private Image[] images;
    private Button button;

    private bool abilityUnlocked;
    private int heroLevel;

    private void Awake()
    {
        resetButtonColors = FindObjectOfType<AbilityAndUpgradeImageReset>();
        abilityDescription = FindObjectOfType<AbilityDescription>();
        // The level is read only here, so SetImageColor always compares against this cached value
        // rather than the player's current level.
        heroLevel = FindObjectOfType<Player>().GetPlayerLevel();
        abilityImage = GetComponent<Image>();
        images = GetComponentsInChildren<Image>();
        button = GetComponent<Button>();

        button.onClick.AddListener(ShowAbility);
        abilityImage.sprite = ability.aSprite;

        SetImageColor();
    }

    public void UpdatePicture()
    {
        SetImageColor();
    }

    private void SetImageColor()
    {
        abilityUnlocked = heroLevel >= ability.levelToUnlockAbility;

        if (!abilityUnlocked)
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.grey;
            }
            // When this runs from Awake, it comes before the upgrade setters' Start, whose
            // UpdatePicture then draws them locked.
            HorizontalLayoutGroup parent = GetComponentInParent<HorizontalLayoutGroup>();
            AbilityUpgradeSetter[] upgradeSetters = parent.GetComponentsInChildren<AbilityUpgradeSetter>();
            for (int i = 0; i < upgradeSetters.Length; i++)
            {
                upgradeSetters[i].LockUpgrade();
            }
        }
        else
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.white;
            }
        }
    }

    private void ShowAbility()
    {
        if (ability != null)
            abilityDescription.ShowAbility(ability, abilityUnlocked);
        // The reset also recolours this button, so the selection tint has to be applied after it.
        resetButtonColors.ResetAbilityAndUpgradeButtons();
        abilityImage.color = visualUpgradeColor;
    }

    public void ResetButtonColor()
    {
        SetImageColor();
    }
}
