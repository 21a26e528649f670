using UnityEngine;

/// <summary>
/// The heroes' double-tab movement control. StoryPlayerMover finds it and disables it when the
/// story takes the heroes over after the win.
/// </summary>
public class PlayerMovementDoubleTab : MonoBehaviour
{
}
