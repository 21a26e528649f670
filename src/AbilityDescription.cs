using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description panel of the ability screen: shows the ability or upgrade clicked in
/// AbilityUISetter or AbilityUpgradeSetter. Its upgrade button spends the hero's skill points.
/// </summary>
public class AbilityDescription : MonoBehaviour
{
    [SerializeField] private Text nameText;
    [SerializeField] private Image abilityImage;
    [SerializeField] private Text descriptionText;
    /// <summary>
    /// One line per stat, main stat first; a null stat hides its line.
    /// </summary>
    [SerializeField] private Text[] statTexts = new Text[4];
    [Header("Hero level to unlock, or upgrade level")]
    [SerializeField] private Text levelText;
    [SerializeField] private Button upgradeButton;

    private PlayerAblityUpgrade currentUpgrade;
    private bool upgradeUnlocked, abilityUnlocked;

    private void Awake()
    {
        upgradeButton.onClick.AddListener(UpgradeCurrentUpgrade);
        upgradeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// While the ability is locked, the hero level that unlocks it is shown too.
    /// </summary>
    public void ShowAbility(PlayerAbility ability, bool unlocked)
    {
        currentUpgrade = null;
        upgradeButton.gameObject.SetActive(false);

        nameText.text = ability.aName;
        abilityImage.sprite = ability.aSprite;
        descriptionText.text = ability.description;
        SetStatLines(ability.GetMainStat(), ability.GetSecondStat(), ability.GetThirdStat(), ability.GetFourthStat());

        levelText.text = "Unlocks at hero level " + ability.levelToUnlockAbility;
        levelText.gameObject.SetActive(!unlocked);
    }

    public void ShowUpgrade(PlayerAblityUpgrade upgrade, bool upgradeUnlocked, bool abilityUnlocked)
    {
        currentUpgrade = upgrade;
        this.upgradeUnlocked = upgradeUnlocked;
        this.abilityUnlocked = abilityUnlocked;

        nameText.text = upgrade.aName;
        abilityImage.sprite = upgrade.aSprite;
        descriptionText.text = upgrade.description;
        SetStatLines(upgrade.GetMainStat(), upgrade.GetSecondStat(), upgrade.GetThirdStat(), null);

        levelText.text = "Level: " + upgrade.upgradeLevel + "/" + upgrade.maxUpgradeLevel;
        levelText.gameObject.SetActive(true);
        upgradeButton.gameObject.SetActive(true);
    }

    private void SetStatLines(params string[] lines)
    {
        for (int i = 0; i < statTexts.Length; i++)
        {
            string line = i < lines.Length ? lines[i] : null;
            statTexts[i].text = line;
            statTexts[i].gameObject.SetActive(line != null);
        }
    }

    /// <summary>
    /// Raises the shown upgrade one level for one skill point, only while ability and upgrade are
    /// unlocked, the upgrade is below its max level and the hero has a point left. Then the upgrade
    /// buttons are refreshed, so the next upgrade in the chain can unlock.
    /// </summary>
    private void UpgradeCurrentUpgrade()
    {
        if (currentUpgrade == null || !upgradeUnlocked || !abilityUnlocked)
        {
            return;
        }
        if (currentUpgrade.upgradeLevel >= currentUpgrade.maxUpgradeLevel)
        {
            return;
        }
        Player player = FindObjectOfType<Player>();
        if (player.GetLeftSkillPoints() <= 0)
        {
            return;
        }

        currentUpgrade.upgradeLevel++;
        currentUpgrade.Save();
        player.ReduceLeftSkillPointsByOne();

        AbilityUpgradeSetter[] upgradeSetters = FindObjectsOfType<AbilityUpgradeSetter>();
        for (int i = 0; i < upgradeSetters.Length; i++)
        {
            upgradeSetters[i].UpdatePicture();
        }
        ShowUpgrade(currentUpgrade, upgradeUnlocked, abilityUnlocked);
    }
}
