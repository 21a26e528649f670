/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.AI;

public class SetNavObstacle : MonoBehaviour
{
}
