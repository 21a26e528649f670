/*
 * Tracks a character's health, armor-based damage reduction and death, and mirrors health onto a
 * UI fill image. Start caches the Animator, a child ShootWithParticles, the Player component and
 * its level, then computes the reduction percent that TakeDamage applies. Health is zero until
 * SetInitialHealth copies maxHealth into it. TakeDamage raises OnDamaged for nonzero hits and,
 * once Death has set isDead, raises OnHealthReachedZero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStats : MonoBehaviour
{

    [Header("Character Stats")]

    public Stat maxHealth;                     
    public int currentHealth { get; protected set; } 

    public Stat power;
    public Stat armor;

    public Image healthImage;


    [Header("Spezial Stats")]

    public Stat movementSpeedModifier;

    public Stat attackSpeedModifier;

    public Stat lifeLeech;

    [HideInInspector] public bool isDead { get; protected set; }
    [HideInInspector] public bool damaged;
    [HideInInspector] public Animator anim;
    [HideInInspector] public ShootWithParticles playerShooting;
    [HideInInspector] public Player player;

    [HideInInspector] public int playerLevel;

    private const int MAXREDUCTION = 20;

    private int armorToHaveMaxReduction;

    private float currentDamageReduction;

    public event System.Action OnHealthReachedZero;
    public event System.Action OnDamaged;

    public virtual void Awake() { }

    public virtual void Start()
    {
        anim = GetComponent<Animator>();
        playerShooting = GetComponentInChildren<ShootWithParticles>();
        player = GetComponent<Player>();
        playerLevel = player.GetPlayerLevel();
        CalculateDamageReductionInPercent();
    }

    public void SetInitialHealth()
    {
        
        currentHealth = maxHealth.GetValue();
    }

    public void TakeDamage(int damage)
    {
        
        damaged = true;

        // The reduction is a percent, so a 50 damage hit at 20% loses (int)(50 * 0.2) = 10 and
        // lands as 40; the cast truncates the reduced part.
        damage -= (int)(damage * (currentDamageReduction / 100));

        // A negative input would otherwise raise health through the subtraction below.
        damage = Mathf.Clamp(damage, 0, int.MaxValue);

        currentHealth -= damage;

        if(damage != 0 && OnDamaged != null)
        {
            OnDamaged();
        }

        healthImage.fillAmount = GetHealthInPercent();

        // The isDead check makes Death and OnHealthReachedZero run once, even if more hits arrive
        // after health reaches zero.
        if (currentHealth <= 0 && !isDead)
        {
            Death();

            if (OnHealthReachedZero != null)
            {
                OnHealthReachedZero();
            }
        }
    }

    public float GetHealthInPercent()
    {
        return (float)currentHealth / (float)maxHealth.GetValue();
    }

    public void Heal(int amount)
    {
        currentHealth += amount;

        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth.GetValue());

        healthImage.fillAmount = GetHealthInPercent();
    }

    private void CalculateDamageReductionInPercent()
    {
        // At level 4, 15 armor reaches the 20% cap; armor 6 gives 6 * 20 / 15 = 8%.
        armorToHaveMaxReduction = 3 * playerLevel + 3;
        currentDamageReduction = armor.GetValue() * ((float)MAXREDUCTION / armorToHaveMaxReduction);
        currentDamageReduction = Mathf.Clamp(currentDamageReduction, 0f, MAXREDUCTION);
    }
    private void Death()
    {
        isDead = true;
        if (anim != null)
        {
            anim.SetTrigger("Die");
        }
        if(playerShooting != null)
        {
            playerShooting.enabled = false;
        }
    }


}
