/*
 * Turns touch input into orders for the hero a finger starts on. A touch that begins on a
 * Player-tagged collider caches that hero's agent, line, rigidbody, shooter and character data.
 * Dragging draws the line from the hero to the ground, or snaps it to an enemy and shows the
 * shared highlighter there. Releasing on an enemy makes the hero shoot at it, while releasing on
 * ground sends its NavMeshAgent there and stops shooting. Move-and-attack markers are kept in an
 * array indexed by CharakterID, and each new touch order destroys that hero's previous marker
 * before spawning one.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerMovementManager : MonoBehaviour
{
    GameObject highLighter; //you can see where your player can move

    Rigidbody touchedRgb;
    NavMeshAgent touchedAgent;
    LineRenderer moveLine;
    ShootWithParticles shooter;

    CharakterData currentCharData;
    CharakterID currentCharID;

    GameObject[] currentMoveToHighligther;

    CharakterData[] selectedCharakterData;
    CharakterID[] currentCharIds;

    bool playerTouched;

    Transform targetedEnemy;

    void Start()
    {
        // Indexing this array with (int)charID elsewhere requires every CharakterID value to lie
        // in 0..count-1.
        currentMoveToHighligther = new GameObject [System.Enum.GetNames(typeof(CharakterID)).Length]; //get the lenght of enums in CharachterID list

        // The first HighLighter found in the scene is shared by all heroes and starts hidden.
        highLighter = FindObjectOfType<HighLighter>().gameObject;

        highLighter.GetComponent<Canvas>().enabled = false;

        selectedCharakterData = AllCharakterDataHolder.instance.GetSelectedChars();

        currentCharIds = new CharakterID[selectedCharakterData.Length];

        for (int i = 0; i < currentCharIds.Length; i++) //check chars in array and gathers thir ids
        {
            currentCharIds[i] = selectedCharakterData[i].charID;
        }
    }

    public bool IsPlayerTouched()
    {
        return playerTouched;
    }

    public void DestroyMoveHighlighter(CharakterID charID)
    {
        // Once the object is destroyed, Unity's == null on the slot returns true, so later null
        // checks in this class skip it.
        Destroy(currentMoveToHighligther[(int)charID]);
    }

    public void DestroyAllMoveHighlighter()
	{
        for (int i = 0; i < System.Enum.GetNames(typeof(CharakterID)).Length; i++)
        {
            if (currentMoveToHighligther[i] != null)
            {
                Destroy(currentMoveToHighligther[i]);
            }
        }
    }

    void Update()
    {
        // Every active touch is handled each frame, but all touches share one playerTouched flag
        // and one set of cached hero components.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            // pick up a player and return his gizmo config back
            if (touch.phase == TouchPhase.Began)
            {
                if (moveLine != null)
                {
                    moveLine.enabled = false; //for if a player was selected
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                // RaycastAll results are not sorted by distance, so the first Player-tagged hit in
                // the array wins, not necessarily the nearest one.
                RaycastHit[] hits = Physics.RaycastAll(ray, 100f);

                for (int j = 0; j < hits.Length; j++)
                {
                    if (hits[j].collider.CompareTag("Player"))
                    {
                        touchedAgent = hits[j].collider.GetComponent<NavMeshAgent>();
                        moveLine = hits[j].collider.GetComponentInChildren<LineRenderer>();
                        touchedRgb = hits[j].collider.GetComponent<Rigidbody>();
                        shooter = hits[j].collider.GetComponent<ShootWithParticles>();

                        currentCharData = hits[j].collider.GetComponent<Player>().GetCharakterData();
                        currentCharID = currentCharData.charID;

                        // The touched object must carry Player, OnPlayerTouch, Rigidbody and
                        // ShootWithParticles, plus a LineRenderer on it or a child, or the calls
                        // here fail.
                        hits[j].collider.GetComponent<OnPlayerTouch>().OnTouch();

                        // The line starts at the hero but stays hidden until the finger moves.
                        moveLine.SetPosition(0, touchedRgb.position);
                        moveLine.enabled = false;
                        playerTouched = true;
                        break;
                    }
                }

            }

            // show highlighter if was enemy or gorund is touchd to let plater no where his going
            if (touch.phase == TouchPhase.Moved && playerTouched)
            {
                // The line start is re-anchored on each move, 1 unit above the rigidbody, so it
                // follows a walking hero.
                Vector3 linePos = touchedRgb.position;
                linePos.y += 1;
                moveLine.SetPosition(0, linePos);

                bool enemyNearby = false;

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                RaycastHit[] hits = Physics.RaycastAll(ray, 100f);

                // Each hit sets the line end provisionally; an Enemy hit replaces it with the
                // enemy's pivot, shows the highlighter there and ends the search.
                for (int j = 0; j < hits.Length; j++)
                {
                    moveLine.SetPosition(1, hits[j].point);
                    moveLine.enabled = true;

                    if (hits[j].collider.CompareTag("Enemy"))
                    {
                        moveLine.SetPosition(1, hits[j].collider.transform.position);
                        highLighter.transform.position = hits[j].collider.transform.position;
                        highLighter.GetComponent<Canvas>().enabled = true;
                        enemyNearby = true;
                        break;
                    }
                }

                // Without an enemy, the first Ground hit sets the line end and hides the
                // highlighter; if nothing tagged Ground was hit, the end keeps the last point set
                // by the loop above.
                for (int j = 0; j < hits.Length; j++)
                {
                    if (!enemyNearby)
                    {
                        if (hits[j].collider.CompareTag("Ground"))
                        {
                            moveLine.SetPosition(1, hits[j].point);
                            highLighter.GetComponent<Canvas>().enabled = false;
                            break;
                        }
                    }

                }
                // The line is shown even when nothing was hit, and then keeps the end point from
                // the previous move.
                moveLine.enabled = true;
            }

            // check if enemy is being hit, shoot enemy, set movement translate on enemy
            if (touch.phase == TouchPhase.Ended && playerTouched)
            {
                bool enemyNearby = false;
                // Release ends the drag first, hiding the line and highlighter whatever lies under
                // the finger.
                playerTouched = false;
                moveLine.enabled = false;
                highLighter.GetComponent<Canvas>().enabled = false;

                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                RaycastHit[] hits = Physics.RaycastAll(ray, 100f);

                // An enemy under the finger takes priority over ground, as in the Moved branch.
                for (int j = 0; j < hits.Length; j++)
                {
                    if (hits[j].collider.CompareTag("Enemy"))
                    {
                        targetedEnemy = hits[j].transform;
                        shooter.TryToShootAt(targetedEnemy);
                        enemyNearby = true;

                        if (currentMoveToHighligther[(int)currentCharID] != null)
                        {
                            Destroy(currentMoveToHighligther[(int)currentCharID]);  // if highlite exits dest
                        }

                        // Instantiated as a child of the enemy, so the marker follows it.
                        currentMoveToHighligther[(int)currentCharID] = Instantiate(currentCharData.MovaAndAttackHighlighter, targetedEnemy);

                        break;
                    }
                }

                // The agent is moved here only on a ground release; on an enemy release,
                // TryToShootAt sets the destination to the enemy instead.
                for (int j = 0; j < hits.Length; j++)
                {
                    if (!enemyNearby)
                    {
                        if (hits[j].collider.CompareTag("Ground"))
                        {
                            // A missing agent, for example one destroyed by SetRunningAnimation on
                            // death, skips the movement, but shooting is still stopped and the
                            // marker is still placed.
                            if (touchedAgent != null)
                            {
                                touchedAgent.destination = hits[j].point;
                                touchedAgent.isStopped = false;
                            }

                            shooter.StopShooting();

                            if (currentMoveToHighligther[(int)currentCharID] != null)
                            {
                                Destroy(currentMoveToHighligther[(int)currentCharID]); // if highlite exits dest
                            }

                            // Ground markers are placed unparented at the hit point, so they stay
                            // where the order was given.
                            currentMoveToHighligther[(int)currentCharID] = Instantiate(currentCharData.MovaAndAttackHighlighter, hits[j].point, Quaternion.identity); //spawn hightlighter 

                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each slot whose index equals a selected character's ID, that character's marker prefab
    /// is instantiated there. Example: with selected IDs {2, 0}, slot 0 gets
    /// selectedCharakterData[1]'s marker and slot 2 gets selectedCharakterData[0]'s. The parameter
    /// hides this component's own transform, so markers become children of the passed one.
    /// </summary>
    public void SpawnBothMovehighlighter(Transform transform)
	{
        for (int i = 0; i < currentMoveToHighligther.Length; i++)
        {
            for (int j = 0; j < currentCharIds.Length; j++)
            {
                if (i == (int)currentCharIds[j])
                {
                    currentMoveToHighligther[i] = Instantiate(selectedCharakterData[j].MovaAndAttackHighlighter, transform); //spawn correct hightlighter 
                }
            }
        }
    }

    /// <summary>
    /// Uses the same slot matching as the Transform overload, but places the markers unparented at
    /// position.
    /// </summary>
    public void SpawnBothMovehighlighter(Vector3 position) //spawns in hightlighter based on charakter lenght
    {
        for (int i = 0; i < currentMoveToHighligther.Length; i++)
        {
            for (int j = 0; j < currentCharIds.Length; j++)
            {
                if (i == (int)currentCharIds[j])
                {
                    currentMoveToHighligther[i] = Instantiate(selectedCharakterData[j].MovaAndAttackHighlighter, position, Quaternion.identity); //spawn correct hightlighter 
                }
            }
        }
    }
}
