/*
 * Fires a named trigger on the attached Animator 1.5 seconds after Start, when the level is won,
 * or both, depending on two independent flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TriggerAnimation : MonoBehaviour
{
    [Header("Trigger Name")]
    [SerializeField]
    string triggerString;

    [Header("When to Start")]
    [SerializeField]
    bool startOnStart;

    [SerializeField]
    bool startOnGameEnd;
    
    
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        // The Animator is fetched before either path can fire, and RequireComponent ensures one is
        // present.
        anim = GetComponent<Animator>();

        if(startOnStart)
        {
            StartCoroutine(StartWillSmallDelay());
        }

        if(startOnGameEnd)
        {
            LevelWinManager.instance.levelWon += StartAnimation;
        }
    }

    /// <summary>
    /// Gets the animation trigger
    /// </summary>
    void StartAnimation()
    {
        anim.SetTrigger(triggerString);
    }

    IEnumerator StartWillSmallDelay()
    {
        // Both paths send the same triggerString, and if neither flag is set nothing is ever
        // triggered.
        yield return new WaitForSeconds(1.5f);
        anim.SetTrigger(triggerString);
    }
}
