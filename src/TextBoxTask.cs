/*
 * Task that only shows its text and the continue button. It has no completion check of its own,
 * and EndTask hides the button again.
 */
using UnityEngine;

public class TextBoxTask : Task
{
    public override void Update()
    {

    }
    public override void StartTask()
    {
        base.StartTask();

        TaskHandler.instance.continueButton.gameObject.SetActive(true);
    }

    public override void EndTask()
    {
        base.EndTask();
        
        TaskHandler.instance.continueButton.gameObject.SetActive(false);
    }

}
