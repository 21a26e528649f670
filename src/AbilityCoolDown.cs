/*
 * Drives one ability button's cooldown display. Initialize clears and upgrades the ability's
 * stats, reads its cooldown length, and then either arms the ability or hides the button if the
 * hero's level is too low. Pressing the button records when the cooldown ends, shows the dark mask
 * and countdown, disables the button, slows game time and fires the ability, unless the player is
 * stunned. Each frame, Update compares the clock with that end time. It counts the mask and text
 * down until that time passes, then restores the ready state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityCoolDown : MonoBehaviour
{
    public Image darkMask;
    public Text coolDownTextDisplay;
    public Button abilityButton;
    public AudioClip errorAudioClip;

    AudioSource audioSource;
    PlayerAbility ability;
    GameObject weaponHolder;
    Image myButtonImage;
    float coolDownDuration;
    float nextReadyTime; 
    float coolDownTimeLeft;
    int heroLevel;
    SetMovementSpeed myMoveSpeedManager;

    public void Initialize(PlayerAbility selectedAbility, GameObject weaponHolder)
    {
        audioSource = GetComponent<AudioSource>();
        myMoveSpeedManager = weaponHolder.GetComponentInParent<SetMovementSpeed>();
        ability = selectedAbility;
        myButtonImage = GetComponent<Image>();
        myButtonImage.sprite = ability.aSprite;
        darkMask.sprite = ability.aSprite;
        

        // Modifiers are cleared before the upgrades run, so none left from an earlier setup remain
        // when the upgrades are applied.
        for (int i = 0; i < ability.stats.Count; i++) //clearing all the modifiers for the new ability
        {
            ability.stats[i].ClearModifiers();
        }

        for (int i = 0; i < ability.upgrades.Count; i++)  //Initializing Upgrades
        {
            if (ability.upgrades[i] is PlayerAbilityUpgradeStat)
            {
                PlayerAbilityUpgradeStat temp = ability.upgrades[i] as PlayerAbilityUpgradeStat;
                temp.Initialize(ability);
            }
        }
        // This runs after the upgrades so the cooldown includes their modifiers. If several stats
        // carry the cooldown name, the last one wins.
        for (int i = 0; i < ability.stats.Count; i++) //getting the baseAbilityStats seconds amount for cooldown
        {
            if (ability.stats[i].abilityStat.name == Constants.COOLDOWNSTAT)
            {
                coolDownDuration = ability.stats[i].GetAmountWithModifier();
            }
        }


        // The Player is taken from the same object as the SetMovementSpeed found above
        // weaponHolder. For example, an unlock level of 5 with hero level 4 deactivates the button
        // object, which also stops its Update.
        heroLevel = myMoveSpeedManager.GetComponent<Player>().GetPlayerLevel();
        bool canSetAbility = ability.levelToUnlockAbility <= heroLevel;
        if (canSetAbility)
        {
            ability.Initialize(weaponHolder);
            AbilityReady();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // nextReadyTime starts at 0, so the button shows as ready from the first frame.
        // AbilityReady is then reapplied every frame until the next press.
        bool coolDownCompleted = Time.time > nextReadyTime;

        if (coolDownCompleted)
        {
            AbilityReady();
        }
        else
        {
            CoolDown();
        }
    }

    private void AbilityReady()
    {

        coolDownTextDisplay.enabled = false;
        darkMask.enabled = false;
        abilityButton.enabled = true;
    }

    private void CoolDown()
    {
        // Example: a duration of 10 with 7.4 s left shows "7" and fills the mask to 0.74.
        // deltaTime follows Time.timeScale, so the countdown runs slower while time is slowed.
        coolDownTimeLeft -= Time.deltaTime;
        float roundedCooldown = Mathf.Round(coolDownTimeLeft);
        coolDownTextDisplay.text = roundedCooldown.ToString();
        darkMask.fillAmount = (coolDownTimeLeft / coolDownDuration);
    }

    public void ButtonTriggered()
    {
        // A stunned player only hears the error sound, and no cooldown starts.
        if(myMoveSpeedManager.IsPlayerStunned())
        {
            audioSource.PlayOneShot(errorAudioClip);
            return;
        }
        // Example: a cooldown of 10 pressed at Time.time 50 gives a ready time of 60.
        nextReadyTime = coolDownDuration + Time.time; //time is current seconds
        coolDownTimeLeft = coolDownDuration;


        darkMask.enabled = true;
        coolDownTextDisplay.enabled = true;
        abilityButton.enabled = false;
        // Game time runs at 30% until timeScale is set back, as the ground-tap handlers in
        // InstatiateAtLokation and InstatiateAtLokation2 do.
        Time.timeScale = 0.3f;
        ability.TriggerAbility();
    }
}
