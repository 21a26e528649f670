/*
 * Fires the animator trigger named by animStartString on the assigned Animator when
 * StartHighlighter is called.
 */
using UnityEngine;

public class AbilityHighlighterIntroLevel : MonoBehaviour
{
    [SerializeField] Animator anim;
    [SerializeField] string animStartString;

    public void StartHighlighter()
    {
        anim.SetTrigger(animStartString);
    }
}
