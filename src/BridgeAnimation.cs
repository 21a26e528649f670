/*
 * Plays a scripted bridge collapse on scene start while the main camera's CameraControl is off,
 * showing one UI prefab before the animation and another after it.
 */
using System.Collections;
using UnityEngine;

public class BridgeAnimation : MonoBehaviour
{
    [SerializeField] private GameObject uiToSpawn;
    [SerializeField] private GameObject uiToSpawnSecond;
    private Animator anim;
    private const string animationString = "Destroy";
    [SerializeField] private int animationDuration = 2;
    private CameraControl cameraControl;

    // Use this for initialization
    private void Start()
    {
        anim = GetComponent<Animator>();
        DisableCamerControl();
        StartCoroutine(StartAnimation());
    }

    private void DisableCamerControl()
    {
        var camera = Camera.main;
        cameraControl = camera.GetComponent<CameraControl>();
        cameraControl.enabled = false;
    }

    /// <summary>
    /// Timeline: after 1.5 s the first UI appears; 2 s later the Destroy trigger fires; after
    /// animationDuration seconds camera control returns and the second UI replaces the first for 4
    /// s. With the default 2, the sequence ends at 9.5 s.
    /// </summary>
    private IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        var firstText = Instantiate(uiToSpawn);
        yield return new WaitForSeconds(2f);
        anim.SetTrigger(animationString);
        yield return new WaitForSeconds(animationDuration);
        cameraControl.enabled = true;
        Destroy(firstText);
        var secontText=Instantiate(uiToSpawnSecond);
        yield return new WaitForSeconds(4f);
        Destroy(secontText);
    }
}
