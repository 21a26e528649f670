using UnityEngine;

/// <summary>
/// Moves and zooms an orthographic camera rig so every active player stays in frame.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public float m_DampTime = 0.2f;                  // Approximate time for the camera to refocus.
    public float m_ScreenEdgeBuffer = 4f;            // Space between the top/bottom most target and the screen edge.
    public float m_MinSize = 6.5f;                   // The smallest orthographic size the camera can be.
    /// <summary>
    /// Upper limit on orthographic size, applied after the minimum, so it wins if the two conflict.
    /// </summary>
    public float m_MaxSize = 12;
    /// <summary>
    /// Subtracted from the averaged player position in x and z, so the rig sits at this offset from the
    /// group centre; the rig keeps its height.
    /// </summary>
    public Vector3 offsetPosition;


    private Transform[] m_Targets;
    private Camera m_Camera;
    private float m_ZoomSpeed;
    private Vector3 m_MoveVelocity;
    private Vector3 m_DesiredPosition;


    private void Start()
    {
        m_Camera = GetComponentInChildren<Camera>();
        // Targets are gathered once; players tagged later are never followed.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        m_Targets = new Transform[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            m_Targets[i] = players[i].transform;
        }
    }

    /// <summary>
    /// Runs in the physics step so following stays in step with physics-driven movement.
    /// </summary>
    private void FixedUpdate()
    {
        Move();
        Zoom();

        

    }

   
    private void Move()
    {
        // Find the average position of the targets.
        FindAveragePosition();

        // Smoothly transition to that position.
        transform.position = Vector3.SmoothDamp(transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
    }

    /// <summary>
    /// Target point of the move, not the current smoothed position.
    /// </summary>
    public Vector3 GetDesiredCameraPosition()
    {
        return m_DesiredPosition;
    }


    private void FindAveragePosition()
    {
        Vector3 averagePos = new Vector3();
        int numTargets = 0;

        for (int i = 0; i < m_Targets.Length; i++)
        {
            // If the target isn't active, go on to the next one.
            if (!m_Targets[i].gameObject.activeSelf)
                continue;

            averagePos += m_Targets[i].position;
            numTargets++;
        }

        // If there are targets divide the sum of the positions by the number of them to find the average.
        if (numTargets > 0)
            averagePos /= numTargets;

        // Keep the same y value; the offset's y is added here so the subtraction below leaves it.
        averagePos.y = transform.position.y + offsetPosition.y;

        averagePos -= offsetPosition;

        m_DesiredPosition = averagePos;


    }


    private void Zoom()
    {
        // Find the required size based on the desired position and smoothly transition to that size.
        float requiredSize = FindRequiredSize();
        // Shares the move damping time, so position and zoom settle together.
        m_Camera.orthographicSize = Mathf.SmoothDamp(m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
    }


    private float FindRequiredSize()
    {
        // Find the position the camera rig is moving towards in its local space.
        Vector3 desiredLocalPos = transform.InverseTransformPoint(m_DesiredPosition);

        // Start the camera's size calculation at zero.
        float size = 0f;

        // Go through all the targets...
        for (int i = 0; i < m_Targets.Length; i++)
        {
            // If the target isn't active, go on to the next one.
            if (!m_Targets[i].gameObject.activeSelf)
                continue;

            // Otherwise, find the position of the target in the camera's local space.
            Vector3 targetLocalPos = transform.InverseTransformPoint(m_Targets[i].position);

            // Find the position of the target from the desired position of the camera's local space.
            Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;

            // Choose the largest out of the current size and the distance of the target 'up' or 'down' from the camera.
            size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.y));

            // Choose the largest out of the current size and the calculated size based on the target being to the left or right of the camera.
            size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.x) / m_Camera.aspect);
        }

        // Add the edge buffer to the size.
        size += m_ScreenEdgeBuffer;

        // Make sure the camera's size isn't below the minimum.
        size = Mathf.Max(size, m_MinSize);
        // Make sure the camera's size isn't to big.
        size = Mathf.Min(size, m_MaxSize);
        // E.g. largest distance 5 plus buffer 4 gives 9, within the 6.5 to 12 range.
        return size;
    }


    /// <summary>
    /// Snaps position and size with no smoothing, for use when a scene starts.
    /// </summary>
    public void SetStartPositionAndSize()
    {
        // Find the desired position.
        FindAveragePosition();

        // Set the camera's position to the desired position without damping.
        transform.position = m_DesiredPosition;

        // Find and set the required size of the camera.
        m_Camera.orthographicSize = FindRequiredSize();
    }
}
