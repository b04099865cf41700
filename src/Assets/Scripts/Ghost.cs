/*
 * Moves a ghost along a grid path toward the grid segment nearest the object tagged Target. Start
 * gathers all GridSegment objects and plans a first path through SetTarget. Update then calls Move
 * on each unpaused frame, which steps toward Path[moveIndex] and advances the index as each node
 * is reached. SetTarget can be called again to replan from the segment nearest the ghost's current
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ghost : MonoBehaviour
{
    public float m_moveSpeed;
    public float m_rotateSpeed;
    public GameObject start;
    public GameObject target;

    private GameObject[] grid;
    private BoxCollider[] gridBoxCollders;

    /// <summary>
    /// Ordered from the start segment to the target, as returned by the pathfinder's trace back;
    /// Move reads it through moveIndex.
    /// </summary>
    public List<Node> Path;
    private Pathfinder finder;
    private int moveIndex;
    private Timer timeTick;
    private GameObject m_goal;

    //Called automatically on initialisation
    private void Start()
    {
        m_goal = GameObject.FindGameObjectWithTag("Target");
        timeTick = new Timer();
        timeTick.SetSpeed(1);
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        gridBoxCollders = new BoxCollider[grid.Length];

        for (int i = 0; i < grid.Length; i++)
        {
            gridBoxCollders[i] = grid[i].GetComponent<BoxCollider>();
        }

        finder = new Pathfinder();
        Path = null;
        // grid must be filled before this call, because both segment searches loop over it.
        SetTarget(FindGoalSegment());
    }
    //Called automatically every frame
    private void Update()
    {
        if (!GameControl.control.paused)
        {
            Move();
        }
    }
    //Moves the ghost between movement nodes.
    private void Move()
    {
        if (Path != null)
        {
            if (Path.Count > 0)
            {
                // Advance once within 1.1 units of the current node, but never past the last
                // index; with a 4-node path the index runs 1, 2, 3 and then stays at 3.
                if (Vector3.Distance(transform.position, Path[moveIndex].gameObject.transform.position) < 1.1f && moveIndex != Path.Count - 1)
                {
                    moveIndex++;
                }
                float step = m_moveSpeed * Time.deltaTime;
                // Height is pinned at 0.7, so only the node's x and z steer the ghost.
                var destitation = new Vector3(Path[moveIndex].gameObject.transform.position.x, 0.7f,
                    Path[moveIndex].gameObject.transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, destitation, step);

                // LookRotation needs a non-zero direction, so turning is skipped once the ghost
                // sits on its destination.
                if (destitation - transform.position != Vector3.zero)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(destitation - transform.position);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, m_rotateSpeed * Time.deltaTime);
                }
            }
        }
    }
    //Finds the nearest node to the target.
    private GameObject FindGoalSegment()
    {
        GameObject closest = null;
        for (int i = 0; i < grid.Length; i++)
        {
            // A non-walkable candidate is swapped for the current segment, so a walkable one is
            // kept once found; if none is walkable the loop ends holding the last segment.
            if (closest == null || !closest.GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
            if (Vector3.Distance(m_goal.transform.position, grid[i].transform.position) < Vector3.Distance(m_goal.transform.position, closest.transform.position)
                && grid[i].GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
        }
        return closest;
    }
    //Find the nearest node to the ghost.
    private GameObject FindStartSegment()
    {
        GameObject closest = null;
        for (int i = 0; i < grid.Length; i++)
        {
            if (closest == null || !closest.GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
            if (Vector3.Distance(transform.position, grid[i].transform.position) < Vector3.Distance(transform.position, closest.transform.position)
                && grid[i].GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
        }
        return closest;
    }
    //Sets a new target for the ghost to chase.
    public void SetTarget(GameObject newtarget)
    {
        if (Path != null)
        {
            // Clears the flag on the old path's final node before replanning.
            Path[Path.Count - 1].moveTarget = false;
        }
        target = newtarget;
        start = FindStartSegment();
        Path = null;
        finder.foundTarget = false;
        finder.SetDestenation(start, newtarget);
        finder.PathFind();
        Path = finder.TraceBackPath();

        // Path[0] is the start segment, so index 1 skips the node the ghost already stands on;
        // when start and target are the same segment, index 0 is used instead.
        if (target == start)
        {
            moveIndex = 0;
        }
        else
        {
            moveIndex = 1;
        }
    }
}
