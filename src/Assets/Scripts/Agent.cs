/*
 * Picks grid segments and walks an agent along a path across them. Start caches every segment
 * tagged "GridSegment" and the object tagged "Target". The Find methods choose a start, goal or
 * target segment from that cache. SetTarget then builds Path, either through the Pathfinder or as
 * a direct two-node line when nothing blocks the view. Move steps along Path one waypoint at a
 * time and must be called every frame after SetTarget. Segments are shared, so the moveTarget
 * flags and m_additionalcost values on their Node components are state seen by every agent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Agent : MonoBehaviour
{
    public float m_moveSpeed;
    public float m_rotateSpeed;
    public GameObject start;
    public GameObject target;
    public bool useRandomTarget;
    public float m_activeDistance;
    public float m_distanceFromFloor;
    public float m_acceptibleTargetDistance;
    public float m_distanceToTarget;
    public float m_currentDistance;
    /// <summary>
    /// Waypoints the agent follows. Index 0 is the start segment, and the last entry is the target
    /// whose moveTarget flag SetTarget clears before it picks a new one.
    /// </summary>
    public List<Node> Path;

    protected GameObject[] grid;
    protected BoxCollider[] gridBoxCollders;
    protected Pathfinder finder;
    /// <summary>
    /// Index into Path of the waypoint being approached. Move only raises it, and never past
    /// Path.Count - 1.
    /// </summary>
    protected int moveIndex;

    protected GameObject m_goal;

    // Use this for initialization
    void Start ()
    {
        // The Find methods iterate this array, so segments created after Start are never
        // considered.
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        m_goal = GameObject.FindGameObjectWithTag("Target");
        gridBoxCollders = new BoxCollider[grid.Length];
        finder = new Pathfinder();
        Path = null;

        // Hook for subclasses; it runs after the shared references above are set.
        SetAdditionalValues();
    }

    protected virtual void SetAdditionalValues()
    {
    }

    /// <summary>
    /// Returns the walkable segment nearest the goal object. The first check replaces the held
    /// segment whenever it is not walkable, so once a walkable one is found, later segments are
    /// only compared against walkable candidates. An empty grid returns null.
    /// </summary>
    protected virtual GameObject FindGoalSegment()
    {
        GameObject tempTarget = null;

        for(int i = 0; i < grid.Length; i ++)
        {
            if(tempTarget == null || !tempTarget.GetComponent<Node>().walkable)
            {
                tempTarget = grid[i];
            }

            if(Vector3.Distance(m_goal.transform.position, grid[i].transform.position) < Vector3.Distance(m_goal.transform.position, tempTarget.transform.position)
                && grid[i].GetComponent<Node>().walkable)
            {
                tempTarget = grid[i];
            }
        }

        return tempTarget;
    }

    /// <summary>
    /// The same nearest-walkable search as FindGoalSegment, measured from the agent's own position.
    /// </summary>
    protected virtual GameObject FindStartSegment()
    {
        GameObject tempStart = null;

        for (int i = 0; i < grid.Length; i++)
        {
            if (tempStart == null || !tempStart.GetComponent<Node>().walkable)
            {
                tempStart = grid[i];
            }

            if (Vector3.Distance(transform.position, grid[i].transform.position) < Vector3.Distance(transform.position, tempStart.transform.position)
                && grid[i].GetComponent<Node>().walkable)
            {
                tempStart = grid[i];
            }
        }

        return tempStart;
    }
    /// <summary>
    /// Chooses the walkable, unclaimed segment with the highest score, where score is m_rateing
    /// plus m_playerUseage. On equal scores the segment closer to the agent wins. For example,
    /// scores of 3 at 5 units and 3 at 2 units pick the 2-unit segment.
    /// </summary>
    protected virtual GameObject FindTargetSegment()
    {
        Grid tempGrid;
        GameObject tempTarget = null;
        float rateing = -1;
        float tempRateing;
        Node node;

        for(int i = 0; i < grid.Length; i ++)
        {
            tempGrid = grid[i].GetComponent<Grid>();
            tempRateing = tempGrid.m_rateing + tempGrid.m_playerUseage;
            node = grid[i].GetComponent<Node>();

            if (node.walkable && !node.moveTarget)
            {
                if (tempTarget == null)
                {
                    tempTarget = grid[i];
                    rateing = tempRateing;
                }
                else if (rateing < tempRateing )
                {
                    tempTarget = grid[i];
                    rateing = tempRateing;
                }
                else if(rateing == tempRateing && Vector3.Distance(transform.position, grid[i].transform.position) < Vector3.Distance(transform.position, tempTarget.transform.position))
                {
                    tempTarget = grid[i];
                    rateing = tempRateing;
                }
            }
        }

        // Claims the winner, so the !moveTarget test above skips it in later searches. SetTarget
        // releases it again through the last node of the old path. At least one walkable,
        // unclaimed segment must exist, because tempTarget is otherwise null here.
        tempTarget.GetComponent<Node>().moveTarget = true;
        return tempTarget;
    }

    protected virtual GameObject FindRandomTarget()
    {
        int rand = Random.Range(0, grid.Length);
        GameObject randomTarget = null;

        // Draws random indices until one is walkable. If no segment is walkable, this loop never
        // ends.
        while(randomTarget == null)
        {
            if(grid[rand].GetComponent<Node>().walkable)
            {
                randomTarget = grid[rand];
            }
            else
            {
                rand = Random.Range(0, grid.Length);
            }
        }

        return randomTarget;
    }
    public virtual void SetTarget(GameObject newtarget)
    {
        int i;
        // Undoes the cost added for the previous path before replacing it. The amounts match the
        // direct branch below because they depend only on Path.Count and position.
        if (Path != null)
        {
            if (finder.useAdditionalCosts)
            {
                for (i = 0; i < Path.Count; i++)
                {
                    // Integer division weights later nodes more heavily. With 4 nodes the amounts
                    // are 500/4=125, 500/3=166, 500/2=250 and 500/1=500.
                    Path[i].m_additionalcost -= (500 / (Path.Count - i));
                }
            }
            Path[Path.Count-1].moveTarget = false;
        }
        

        target = newtarget;
        // The start is always the walkable segment nearest the agent's current position, not the
        // previous target.
        start = FindStartSegment();

        Path = null;

        // Raises the end point by m_distanceFromFloor so the line test runs at the agent's travel
        // height rather than at floor level.
        Vector3 targetPoint = new Vector3(target.transform.position.x, target.transform.position.y + m_distanceFromFloor, target.transform.position.z);
        Debug.DrawLine(transform.position, targetPoint, Color.red);

        // Any collider between the agent and the target point sends the request through the
        // Pathfinder. A clear line skips pathfinding.
        if (Physics.Linecast(transform.position, targetPoint))
        {
            finder.foundTarget = false;
            finder.SetDestenation(start, newtarget);
            finder.PathFind();
            Path = finder.TraceBackPath();
        }
        else
        {
            // With a clear line the path is just start then target, weighted 250 and 500 when
            // additional costs are on.
            Path = new List<Node>();
            Path.Add(start.GetComponent<Node>());
            Path.Add(target.GetComponent<Node>());
            if (finder.useAdditionalCosts)
            {
                for(int j = 0; j < Path.Count; j ++)
                {
                    Path[j].m_additionalcost += (500 / (Path.Count - j));
                }
            }
        }
        
        if(target == start)
        {
            // When target is start, index 0 is the only meaningful waypoint. Otherwise the agent
            // skips its own start segment and heads for index 1.
            moveIndex = 0;
        }
        else
        {
            moveIndex = 1;
        }
    }

    protected virtual void Move()
    {

        

        if (Path != null && Path.Count > 0)
        {
            // Distance is measured in the XZ plane only, so a height difference never stops the
            // agent from reaching a waypoint.
            m_distanceToTarget = Vector2.Distance (new Vector2(transform.position.x, transform.position.z),new Vector2 (Path[moveIndex].gameObject.transform.position.x, Path[moveIndex].gameObject.transform.position.z));
            // The agent only advances once it is within m_acceptibleTargetDistance. It stays on
            // the last waypoint, so it settles on the target instead of running off the end of
            // Path.
            if (m_distanceToTarget <= m_acceptibleTargetDistance && moveIndex != Path.Count -1)
            {
                moveIndex++;
            }

            float moveStep = m_moveSpeed * Time.deltaTime;

			// Height is set to m_distanceFromFloor as an absolute y, not relative to the waypoint.
			Vector3 nextStep = new Vector3(Path[moveIndex].gameObject.transform.position.x, m_distanceFromFloor, Path[moveIndex].gameObject.transform.position.z);
			
            transform.position = Vector3.MoveTowards(transform.position, nextStep, moveStep);
            // Rotation is skipped once the agent sits exactly on the waypoint, because
            // LookRotation needs a non-zero direction.
            if(nextStep - transform.position != Vector3.zero)
            {
                Quaternion newRotation = Quaternion.LookRotation(nextStep - transform.position);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, newRotation, m_rotateSpeed * Time.deltaTime);
            }
        }
    }
}
