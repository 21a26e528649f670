/*
 * Component with empty Start and Update methods, so it adds no behavior of its own.
 */
using UnityEngine;

public class HighLighter : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
