/*
 * Drives a seeker that patrols the tiles of an assigned room and heads for the last player
 * sighting. Start caches the player, the room's tiles and the LastPlayerSighting on the
 * EnemyController-tagged object, so SetPatrolRoom must be called before Start runs. Each
 * FixedUpdate does work only while the player is within m_activeDistance and the game is not
 * paused. It then clears the sighting once it is reached, picks a new target when no sighting is
 * pending and the path is done, steps along m_path through Move, and defeats the player on
 * contact. SetTarget rebuilds m_path, and ChasePlayer retargets it to the tile nearest the
 * sighting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float m_moveSpeed;
    public float m_rotateSpeed;
    public GameObject start;
    public GameObject target;
    public bool m_useRandomTarget;

    /// <summary>
    /// Start sets this to 40, replacing any value given before; beyond this 3D distance from the
    /// player the seeker neither moves nor catches.
    /// </summary>
    public float m_activeDistance;
    public float m_currentDistance;

    /// <summary>
    /// Height the seeker travels at, since Move writes it as the destination's y, and the height
    /// above the target tile that SetTarget's line check aims at.
    /// </summary>
    public float m_distanceFromFloor;
    public float m_acceptibleTargetDistance;
    public float m_distanceToTarget;

    private GameObject[] grid;
    private BoxCollider[] gridBoxCollders;

    /// <summary>
    /// Nodes from the start tile to the target; null until the first target is set. The last entry
    /// is the target, whose moveTarget flag SetTarget clears when it replaces the path.
    /// </summary>
    public List<Node> m_path;
    private Pathfinder finder;
    private int moveIndex;
    protected LastPlayerSighting m_lastPlayerSighting;
    private Timer timeTick;
    protected GameObject m_player;
    private Room m_patrolRoom;

    //Called automatically on initialisation
    protected virtual void Start()
    {
        m_player = GameObject.FindGameObjectWithTag("Player");
        timeTick = new Timer();
        timeTick.SetSpeed(1);
        grid = m_patrolRoom.GetTiles().ToArray();
        gridBoxCollders = new BoxCollider[grid.Length];

        for (int i = 0; i < grid.Length; i++)
        {
            gridBoxCollders[i] = grid[i].GetComponent<BoxCollider>();
        }
        m_lastPlayerSighting = GameObject.FindGameObjectWithTag("EnemyController").GetComponent<LastPlayerSighting>();
        finder = new Pathfinder();
        m_path = null;
        m_activeDistance = 40;
    }
    //Called automatically on each frame
    protected virtual void FixedUpdate()
    {
        m_currentDistance = Vector3.Distance(transform.position, m_player.transform.position); //Calculates the distance between the seeker and the player.
        if (m_currentDistance < m_activeDistance && !GameControl.control.paused) //Checks if the player is withing the activation radius of the seeker and the game is not paused
        {
            // Reaching the sighting within 0.5 units resets it, which ends the chase for this
            // seeker and for any other code reading the same LastPlayerSighting.
            if (transform.position == m_lastPlayerSighting.position || Vector3.Distance(transform.position, m_lastPlayerSighting.position) < 0.5f)
            {
                m_lastPlayerSighting.position = m_lastPlayerSighting.resetPosition;
            }
            // While a sighting is pending no new target is chosen here, so the seeker keeps
            // following whatever path ChasePlayer set.
            if (m_lastPlayerSighting.position == m_lastPlayerSighting.resetPosition) //Checks if the seeker is chasing the player
            {
                if (m_path == null) //Sets a new target if the path is empty.
                {
                    SetTarget(FindTargetSegment());
                }
                else
                {
                    // Arrival here is judged in 3D against the last node, within 1.1 units, while
                    // Move's waypoint test uses only x and z.
                    if (m_path.Count == 0 || Vector3.Distance(transform.position, m_path[m_path.Count - 1].gameObject.transform.position) < 1.1f) //Checks if the target has been reached or the path is empty
                    {
                        if (!m_useRandomTarget)
                        {
                            SetTarget(FindTargetSegment());
                        }
                        else
                        {
                            SetTarget(FindRandomTarget());
                        }
                    }
                }
            }
            Move();

            PlayerController playerController = m_player.GetComponent<PlayerController>();
            // Capture needs 0.5 units in 3D; inside 0.75 units Move steers straight at the player,
            // so the gap can close.
            if (Vector3.Distance(transform.position, m_player.transform.position) < 0.5f && !playerController.GetIsInvincible())
            {
                if (GameControl.control.endlessMode)
                {
                    GameControl.control.ResetEndless();
                }
                GameControl.control.PlayerDefeated("You have been captured");
                playerController.Explode(transform.position); //Explodes the player if caught by the seeker.
            }
        }
    }
    //Sets the room whose tiles the seeker patrols.
    public void SetPatrolRoom(Room room)
    {
        m_patrolRoom = room;
    }
    //Allows abilities to change the seeker's speed.
    public void ChangeSpeed(float amount)
    {
        m_moveSpeed += amount;
    }
    //Finds the target node for the seeker to move to.
    private GameObject FindPlayerSegment()
    {
        // Returns the walkable tile nearest the sighting. A null or unwalkable pick is replaced by
        // the current tile before comparing, so with A unwalkable, B walkable at 5 and C walkable
        // at 3 it ends on C. If no tile is walkable the last tile is returned, and null for an
        // empty grid.
        GameObject closest = null;
        for (int i = 0; i < grid.Length; i++)
        {
            if (closest == null || !closest.GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
            if (Vector3.Distance(m_lastPlayerSighting.position, grid[i].transform.position) < Vector3.Distance(m_lastPlayerSighting.position, closest.transform.position)
                && grid[i].GetComponent<Node>().walkable)
            {
                closest = grid[i];
            }
        }
        return closest;
    }
    //Finds the node closest to the seeker.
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

    //Finds a node with the highest value of use. This is calculated from the player useage and the time the player spends in the node.
    protected GameObject FindTargetSegment()
    {
        // Scores each walkable tile not already claimed as moveTarget by m_rateing plus
        // m_playerUseage and keeps the highest. A tie goes to the tile nearer the seeker, so
        // scores 3, 5 and 5 pick whichever 5 is closer. At least one such tile must exist, since
        // the pick is dereferenced at the end.
        GameObject bestTarget = null;
        float currentValue = -1;
        for (int i = 0; i < grid.Length; i++)
        {
            float nodeVal = grid[i].GetComponent<Grid>().m_rateing + grid[i].GetComponent<Grid>().m_playerUseage;
            Node node = grid[i].GetComponent<Node>();
            if (node.walkable && !node.moveTarget)
            {
                if (bestTarget == null)
                {
                    bestTarget = grid[i];
                    currentValue = nodeVal;
                }
                else
                {
                    if (currentValue < nodeVal)
                    {
                        bestTarget = grid[i];
                        currentValue = nodeVal;
                    }
                    else if (currentValue == nodeVal)
                    {
                        if (Vector3.Distance(transform.position, grid[i].transform.position) < Vector3.Distance(transform.position, bestTarget.transform.position))
                        {
                            bestTarget = grid[i];
                            currentValue = nodeVal;
                        }
                    }
                }
            }
        }
        // Claiming the tile keeps later calls of this method off it until SetTarget clears the
        // flag on the next retarget.
        bestTarget.GetComponent<Node>().moveTarget = true;
        return bestTarget;
    }

    //Finds a random target node.
    protected GameObject FindRandomTarget()
    {
        // The int Range excludes the upper bound, so every index is valid. Unwalkable picks are
        // redrawn, so at least one walkable tile must exist. Unlike FindTargetSegment, this does
        // not claim the tile as moveTarget.
        int rand = Random.Range(0, grid.Length);
        GameObject target = null;
        while (target == null)
        {
            if (grid[rand].GetComponent<Node>().walkable)
            {
                target = grid[rand];
            }
            else
            {
                rand = Random.Range(0, grid.Length);
            }
        }
        return target;
    }


    //Sets a new target node and calculates the path to the target.
    public void SetTarget(GameObject newtarget)
    {
        // Undoes the extra costs and the moveTarget claim of the previous path before it is
        // replaced.
        if (m_path != null && m_path.Count > 0)
        {
            if (finder.useAdditionalCosts) // this removes the costs made to make ghost take different paths
            {
                for (int i = 0; i < m_path.Count; i++)
                {
                    // 500 / (Count - i) is integer division, so a 4-node path carries 125, 166,
                    // 250 and 500, rising toward the target. This takes off the same amounts the
                    // addition below puts on.
                    m_path[i].m_additionalcost -= 500 / (m_path.Count - i);
                }
            }
            m_path[m_path.Count - 1].moveTarget = false;
        }
        target = newtarget;

        start = FindStartSegment();
        m_path = null;

        var targetToLook = new Vector3(target.transform.position.x, target.transform.position.y + m_distanceFromFloor, target.transform.position.z);
        Debug.DrawLine(transform.position, targetToLook, Color.red);
        // A collider on the line from the seeker to a point m_distanceFromFloor above the target
        // sends the search to the Pathfinder. Otherwise the path is just the nearest start tile
        // and the target, and for two nodes the costs below add 250 and 500.
        if (Physics.Linecast(transform.position, targetToLook)) //checks if a star search is required  
        {
            finder.foundTarget = false;
            finder.SetDestenation(start, newtarget);
            finder.PathFind();
            m_path = finder.TraceBackPath();
        }
        else
        {
            m_path = new List<Node>();
            m_path.Add(start.GetComponent<Node>());
            m_path.Add(target.GetComponent<Node>());

            if (finder.useAdditionalCosts)
            {
                for (int i = 0; i < m_path.Count; i++)
                {
                    m_path[i].m_additionalcost += 500 / (m_path.Count - i);
                }
            }
        }

        // Index 0 when start and target are the same tile, else 1 to skip the start node the
        // seeker is already on.
        if (target == start)
        {
            moveIndex = 0;
        }
        else
        {
            moveIndex = 1;
        }


    }
    //Moves the seeker between nodes towards the target.
    protected void Move()
    {
        if (m_path != null)
        {
            if (m_path.Count > 0)
            {
                m_distanceToTarget = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(m_path[moveIndex].gameObject.transform.position.x, m_path[moveIndex].gameObject.transform.position.z));
                // Distance is measured in x and z only. The last waypoint is never passed, so
                // moveIndex stays in range once it is reached.
                if (m_distanceToTarget <= m_acceptibleTargetDistance && moveIndex != m_path.Count - 1)
                {
                    moveIndex++;
                }
                float step = m_moveSpeed * Time.deltaTime;
                Vector3 destitation;
                if (Vector3.Distance(transform.position, m_player.transform.position) < 0.75f)
                {
                    destitation = new Vector3(m_player.gameObject.transform.position.x, m_distanceFromFloor,
                         m_player.gameObject.transform.position.z);
                }
                else
                {
                    destitation = new Vector3(m_path[moveIndex].gameObject.transform.position.x, m_distanceFromFloor,
                         m_path[moveIndex].gameObject.transform.position.z);
                }
                transform.position = Vector3.MoveTowards(transform.position, destitation, step);

                // LookRotation is skipped for a zero direction once the seeker stands on the
                // destination; turning is capped at m_rotateSpeed degrees per second.
                if (destitation - transform.position != Vector3.zero)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(destitation - transform.position);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, m_rotateSpeed * Time.deltaTime);
                }
            }
        }

    }
    //Tells the seeker to chase the player if player is close.
    public void ChasePlayer()
    {
        // Only a seeker within 20 units responds. It targets the tile nearest the current
        // sighting, so the sighting must be updated before this call.
        if (Vector3.Distance(transform.position, m_player.transform.position) < 20)
        {
            SetTarget(FindPlayerSegment());
        }
    }

}
