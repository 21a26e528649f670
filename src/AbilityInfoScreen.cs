/*
 * Hides its object half a second after Start; Start runs once, so later reactivation stays shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityInfoScreen : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DeaktiveSelf());
    }

    IEnumerator DeaktiveSelf()
    {
        yield return new WaitForSeconds(.5f);
        this.gameObject.SetActive(false);
    }
}
