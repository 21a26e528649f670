/*
 * Component with empty Start and Update methods. Task uses only its GameObject to show and hide
 * its text.
 */
using UnityEngine;

public class TextBox : MonoBehaviour
{

    void Start()
    {

    }


    void Update()
    {

    }
}
