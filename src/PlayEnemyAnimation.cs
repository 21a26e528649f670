/*
 * Fires a named animation trigger on start, then after waitTimeUntilSlowAnimation sets the
 * BossCastSpeedMultiplier parameter to animatonSpeedMulti, so the animation plays at its normal
 * speed first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class PlayEnemyAnimation : MonoBehaviour
{
    [SerializeField] float waitTimeUntilSlowAnimation;
    [SerializeField] float animatonSpeedMulti;

    Animator anim;
    [SerializeField] string animationString;


    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        anim.SetTrigger(animationString);
        yield return new WaitForSeconds(waitTimeUntilSlowAnimation);
        anim.SetFloat("BossCastSpeedMultiplier", animatonSpeedMulti);
    }

}
