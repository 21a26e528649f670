/*
 * Manages an enemy's hit points, an optional shield that temporarily replaces them, a health bar
 * and death. Awake caches the Animator, a scene CheckIfEnemysDead, the first Image under a child
 * Canvas with its original color, and a child CapsuleCollider. SetShield swaps the health values
 * for shield values and tints the bar blue; when damage drains the shield, DisableShield restores
 * the saved health. Die disables colliders and attacks, notifies the enemy counter and OnDeath
 * subscribers, and schedules destruction, while Update sinks the body until then.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EnemyHealth : MonoBehaviour
{
    [HideInInspector] public int startingHealth = 100;            
    public int currentHealth;                                   
    [HideInInspector] public float sinkSpeed = 0.5f;

    [HideInInspector] public float destroyAfter = 2f;


    private CheckIfEnemysDead checkIfEnemysDead;    
    private Image healthImage;                      
    private Animator anim;                          
    private CapsuleCollider capsuleCollider;        
    private bool isDead;                             
    private Color healthColor;
    private Color shieldColor = Color.blue;


    private bool shieldIsAktive;                
    /// <summary>
    /// Current and max health saved while the shield stands in for them; DisableShield copies them
    /// back.
    /// </summary>
    private int healtBevoreShield;
    private int startingHealtBevoreShield;
    

   


    public event Action OnDamaged;

    public event Action OnDeath;
    
    void Awake()
    {
        anim = GetComponent<Animator>();
        checkIfEnemysDead = FindObjectOfType<CheckIfEnemysDead>();
        healthImage = GetComponentInChildren<Canvas>().GetComponentInChildren<Image>();
        healthColor = healthImage.color;
        capsuleCollider = GetComponentInChildren<CapsuleCollider>();
    }

    void Update()
    {
        if (isDead)
        {
            transform.Translate(-Vector3.up * sinkSpeed * Time.deltaTime);
        }
    }


    public bool IsEnemyDead() { return isDead; }
    


    public void TakeDamage(int amount)
    {
        // Dead enemies ignore hits, so Die and the counter decrement run once.
        if (isDead)
            return;

        currentHealth -= amount;

        SetHealthBar();

        // Shield overflow is dropped: with shield 30 and saved health 80, a hit of 50 brings
        // current to -20, the shield ends and health returns to 80.
        if (currentHealth <= 0 && !shieldIsAktive)
        {
            Die();
        }else if(currentHealth <= 0 && shieldIsAktive){
            DisableShield();
        }


        // Checked after DisableShield, so the hit that breaks a shield raises OnDamaged, while
        // hits absorbed by a standing shield do not.
        if (OnDamaged != null && !shieldIsAktive)
        {
            OnDamaged();
        }

    }

    public void Heal(int amount)
    {
        // No upper cap, so health can rise above startingHealth.
        currentHealth += amount;
        SetHealthBar();
    }

    public void SetShield(int shieldAmount)
    {
        shieldIsAktive = true;
        // Saved before the shield amount overwrites both values.
        startingHealtBevoreShield = startingHealth;
        healtBevoreShield = currentHealth;
        startingHealth = shieldAmount;
        currentHealth = shieldAmount;

        healthImage.color = shieldColor;
        SetHealthBar();
    }

    public void DisableShield()
    {
        startingHealth = startingHealtBevoreShield;
        currentHealth = healtBevoreShield;

        healthImage.color = healthColor;
        
        SetHealthBar();
        shieldIsAktive = false;
    }

    void SetHealthBar()
    {
        // 40 of 100 gives a fill of 0.4.
        float fillAmount = (float)currentHealth / (float)startingHealth;

        healthImage.fillAmount = fillAmount;
    }

    void Die()
    {
        capsuleCollider.enabled = false;

        SphereCollider sphereCollider = GetComponent<SphereCollider>();

        anim.SetTrigger("Die");

        // The delay, 2 seconds by default, leaves time for the death animation and sinking.
        Destroy(gameObject, destroyAfter);

        if (sphereCollider != null)
        {
            sphereCollider.enabled = false;
        }
        
        // From here on TakeDamage returns early and Update starts sinking the body.
        isDead = true;

        // Kinematic so physics no longer moves the sinking body.
        GetComponent<Rigidbody>().isKinematic = true;

        if (checkIfEnemysDead != null)
        {
            checkIfEnemysDead.ReduceEnemyCount();
        }

        if (OnDeath != null)
        {
            OnDeath();
        }

        EnemyAttack enemyAttack = GetComponent<EnemyAttack>();

        if (enemyAttack != null)
        {
            enemyAttack.StopAllCoroutines();

            enemyAttack.enabled = false;
        } 

        EnemyAbilityCaster enemyAbilityCaster = GetComponent<EnemyAbilityCaster>();
        if(enemyAbilityCaster != null){
            enemyAbilityCaster.Die();
        }

       
    }


}
