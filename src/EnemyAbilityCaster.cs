/*
 * Caster fields are hidden in the Inspector and filled by ability assets; animation speed defaults
 * to 1 when not set.
 */
using UnityEngine;

// Base for all Enemy Ability Casters
public abstract class EnemyAbilityCaster : MonoBehaviour {
    [HideInInspector]
    public int enemyPower;
    [HideInInspector]
    public GameObject highlighter;
    [HideInInspector]
    public float castTime;
    [HideInInspector]
    public float animationSpeedMulitplier = 1;
    public abstract void Cast();
    public abstract void Die();
}
