/*
 * Base tutorial step. StartTask sets taskIsEneabled and shows the text box, and EndTask reverses
 * both. Subclasses override Update to check their own completion and call these base methods
 * first.
 */
using UnityEngine;

public class Task : MonoBehaviour
{
    [Header("Task Specific")]
    public TextBox textBox;
    public bool LastTask;
    [HideInInspector]
    public bool taskIsEneabled;

    public virtual void StartTask()
    {
        taskIsEneabled = true;
        textBox.gameObject.SetActive(true);
    }

    public virtual void EndTask()
    {
        taskIsEneabled = false;
        textBox.gameObject.SetActive(false);
    }

    public virtual void Update()
    { }
}
