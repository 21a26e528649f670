/*
 * Empty component that marks the objective. GameOverAnimation finds it and subscribes to the
 * health event on its CharacterStats.
 */
using UnityEngine;

public class LevelObjective : MonoBehaviour
{

}
