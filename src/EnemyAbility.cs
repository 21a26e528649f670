/*
 * Base for enemy ability assets: it holds the highlighter, cast time, animation speed and range
 * that subclasses copy into casters; its own overrides do nothing.
 */
using UnityEngine;

public class EnemyAbility : Ability
{
    [Header("Enemy Ability")]
    public GameObject highLighter;
    public float castTime;
    public float animationSpeedMulitplier;
    public float range;

    public override void Initialize(GameObject obj)
    {
    }

    public virtual void SetValues(int power)
    {
    }

    public override void TriggerAbility()
    {
    }
}
