/*
 * Abstract base for enemy attacks. Subclasses supply start, stop and a clear-path check, and they
 * share the power, range and cooldown fields.
 */
using UnityEngine;

public abstract class EnemyAttack : MonoBehaviour
{
    [Header("Base Attack")]
    public int attackPower = 5;
    public float attackRange = 4f;
    public float timeBetweenAttacks = 1.5f;

    public abstract void StartAttacking();
    public abstract void StopAttacking();
    public abstract bool PathIsClear();

    /// <summary>
    /// In the editor, draws attackRange as a red wire sphere while the enemy is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
