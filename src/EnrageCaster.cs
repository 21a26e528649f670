/*
 * Temporarily boosts its own enemy. After castTime it scales movement speed and attack power from
 * values cached in Start, tints the main mesh and leaves the casting state. After enrageDuration
 * it restores the speed and attack power and sets the color to white. If Die interrupts the
 * coroutine during the enrage, the restore steps never run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnrageCaster : EnemyAbilityCaster
{
    [HideInInspector]
    public float percentDamageMultiplier;
    [HideInInspector]
    public float enrageDuration;
    [HideInInspector]
    public float percentOfTotalMovementSpeed;
    [HideInInspector]
    public Color colorToChangeTo;
    [HideInInspector]
    public EnemyAbility myAbility;

    private EnemyAI enemyAI;
    private EnemyClass enemyClass;
    private EnemyAttack enemyAttack;
    private SkinnedMeshRenderer mainMesh;
    private Material mainMeshMaterial;
    private float originalMovementSpeed;
    private float originalAttackDamage;
    private Animator anim;
    private EnemySpeedManager speedManager;
    private GameObject spawnedHighlighter;

    private void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
        speedManager = GetComponent<EnemySpeedManager>();
        enemyAttack = GetComponent<EnemyAttack>();

        mainMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        // Reading .material gives this renderer its own material instance, so the tint affects
        // only this enemy.
        mainMeshMaterial = mainMesh.material;

        enemyClass = GetComponent<EnemyCharacter>().GetEnemyClass();
        // These values are cached once, so every enrage scales and restores from them rather than
        // from whatever value was current.
        originalMovementSpeed = enemyClass.GetMovementSpeed();
        originalAttackDamage = enemyAttack.attackPower;
    }

    public override void Cast()
    {
        StartCoroutine(Enrage());
    }

    public override void Die()
    {
        StopAllCoroutines();
        Destroy(spawnedHighlighter);

    }

    private IEnumerator Enrage()
    {
        //Plays Animation
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");

        //Creat the highlighter
        spawnedHighlighter = Instantiate(highlighter, transform);
        // The highlighter was parented to the enemy, so after this placement it follows the enemy
        // for the whole cast.
        spawnedHighlighter.transform.position = transform.position;

        //Delay
        yield return new WaitForSeconds(castTime);

        //Destroys the highlighter
        Destroy(spawnedHighlighter);

        //Change , Speed ,Damage and Color
        speedManager.ChangeEnemySpeed(originalMovementSpeed * (percentOfTotalMovementSpeed / 100));
        // Both values are percentages: attack 30 at 150 becomes 45, and speed 4 at 50 is passed on
        // as 2.
        enemyAttack.attackPower = (int)(originalAttackDamage * (percentDamageMultiplier / 100));
        mainMeshMaterial.color = colorToChangeTo;

        // This is called before the enrage wait, so the enemy acts normally while it is enraged.
        enemyAI.DisAbleCastingState();

        //delay effekts duration
        yield return new WaitForSeconds(enrageDuration);

        //Reset changes.
        speedManager.ResetMoveSpeed();
        enemyAttack.attackPower = (int)originalAttackDamage;
        mainMeshMaterial.color = Color.white;
    }
}
