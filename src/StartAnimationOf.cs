/*
 * When the level is won, waits initalWaitTime seconds and then fires a named trigger on the
 * Animator of another GameObject, looked up once in Start.
 */
using System.Collections;
using UnityEngine;

public class StartAnimationOf : MonoBehaviour
{
    [SerializeField] private int initalWaitTime;
    [SerializeField] private GameObject thingToAnimate;
    [SerializeField] private string animationTrigger;
    private Animator anim;

    // Use this for initialization
    private void Start()
    {
        LevelWinManager.instance.levelWon += AnimateTheMap;
        anim = thingToAnimate.GetComponent<Animator>();
    }

    private void AnimateTheMap()
    {
        StartCoroutine(StartAnimationWithDelay());
    }
    private IEnumerator StartAnimationWithDelay()
    {
        yield return new WaitForSeconds(initalWaitTime);
        anim.SetTrigger(animationTrigger);
    }
}
