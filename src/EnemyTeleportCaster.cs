/*
 * Enemy teleport. Cast starts the animation, picks a random point on x and z within teleportRange
 * of the target, and shows a highlighter there. After castTime it moves the enemy to that point,
 * removes the highlighter and ends the casting state. Die removes the highlighter and stops the
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class EnemyTeleportCaster : EnemyAbilityCaster
{
    [Header("Teleport")]
    [HideInInspector] public GameObject teleportEffekt;
    [HideInInspector] public float teleportRange;

    [HideInInspector] public EnemyAbility myAbility;

    EnemyAI enemyAI;
    Animator anim;
    GameObject spawnedHighlighter;
    Vector3 positiontoTeleportTo;

    void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        anim = GetComponent<Animator>();
    }

    public override void Cast()
    {
        StartCoroutine(Teleport());
    }

    public override void Die()
    {
        Destroy(spawnedHighlighter);
        StopAllCoroutines();
    }

    IEnumerator Teleport()
    {
        anim.SetFloat("CastSpeedMultiplier", animationSpeedMulitplier);
        anim.SetTrigger("Cast");
        FindRandomLokation();

        // The highlighter is parented to the enemy's parent, not the enemy, and is then placed at
        // the chosen point.
        spawnedHighlighter = Instantiate(highlighter, transform.parent);
        spawnedHighlighter.transform.position = positiontoTeleportTo;

        yield return new WaitForSeconds(castTime);

        transform.position = positiontoTeleportTo;

        Destroy(spawnedHighlighter);
        enemyAI.DisAbleCastingState();

    }

    void FindRandomLokation()
    {
        // Offsets are uniform over a square. For example, a range of 5 gives each axis a value
        // from -5 to 5.
        float x = Random.Range(-teleportRange, teleportRange);
        float z = Random.Range(-teleportRange, teleportRange);

        // Only x and z are written. y keeps the field's previous value, which starts at 0.
        positiontoTeleportTo.x = enemyAI.selectedTarget.transform.position.x + x;
        positiontoTeleportTo.z = enemyAI.selectedTarget.transform.position.z + z;
    }
}
