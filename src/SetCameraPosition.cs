/*
 * Moves the main camera toward a set position, size and optionally rotation while CameraControl
 * and the ability canvas are off, either shortly after the scene starts or when the level is won.
 */
using System.Collections;
using UnityEngine;

public class SetCameraPosition : MonoBehaviour
{
    [SerializeField] private bool startOnStart;
    [SerializeField] private float durationWhenStartonStart;
    [SerializeField] private float movementSpeed = 1.0f;
    [SerializeField] private Vector3 cameraPosition;
    private bool startCameraMovement;
    [SerializeField] private float cameraSize = 14.0f;
    [SerializeField] private float delayWhenOnEnd;
    [SerializeField] [Header("Also rotated Camera")] private bool rotadeCamera;
    [SerializeField] private Vector3 cameraRotation;
    [SerializeField] [Header("Misc")]private GameObject abiityCanvas;
    private CameraControl camerControl;

    // Use this for initialization
    private void Start()
    {
        
        camerControl = Camera.main.GetComponent<CameraControl>();
        if (startOnStart)
        {
            StartCoroutine(StartWithDelay());
        }
        else
        {
            LevelWinManager.instance.levelWon += SetCamera;
        }
    }

   
    /// <summary>
    /// Hands the camera to Update after delayWhenOnEnd seconds; control and the canvas are only
    /// restored by StartWithDelay, the start-on-start path.
    /// </summary>
    public void SetCamera()
    {
        camerControl.enabled = false;
        abiityCanvas.SetActive(false);
        StartCoroutine(StartOnStartWithDelay());
    }

    private IEnumerator StartOnStartWithDelay()
    {
        yield return new WaitForSeconds(delayWhenOnEnd);
        startCameraMovement = true;
    }
        
    // Update is called once per frame
    private void Update()
    {
        if (startCameraMovement)
        {
            // Lerp by Time.deltaTime × movementSpeed covers a fraction of the remaining gap each
            // frame, so the camera eases in: at 60 fps and speed 1 it covers about 1/60 of the
            // distance per frame. Size eases at rate 1 regardless of movementSpeed.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraPosition,
            Time.deltaTime * movementSpeed);
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize,cameraSize,Time.deltaTime);
            if (rotadeCamera)
            {
                Camera.main.transform.rotation= Quaternion.Slerp(Camera.main.transform.rotation,Quaternion.Euler(cameraRotation),Time.deltaTime*movementSpeed);
            }
        }
    }

    private IEnumerator StartWithDelay()
    {
        yield return new WaitForSeconds(1.5f);
        SetCamera();
        yield return new WaitForSeconds(durationWhenStartonStart);
        abiityCanvas.SetActive(true);
        startCameraMovement = false;
        camerControl.enabled = true;
    }
    
}
