using System.Collections.Generic;
using UnityEngine;

public class Seaker : MonoBehaviour
{
    public float m_moveSpeed;
    public float m_rotateSpeed;
    public GameObject start;
    public GameObject target;
    public bool useRandomTarget;

    public float m_activeDistance;
    public float m_currentDistance;

    public float m_distanceFromFloor;
    public float m_acceptibleTargetDistance;
    public float m_distanceToTarget;

    private GameObject[] grid;
    private BoxCollider[] gridBoxCollders;

    public List<Node> Path;
    private Pathfinder finder;
    private int moveIndex;
    private LastPlayerSighting lastPlayerSighting;
    private Timer timeTick;
    private GameObject player;

    //Called automatically on initialisation
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        timeTick = new Timer();
        timeTick.SetSpeed(1);
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        gridBoxCollders = new BoxCollider[grid.Length];

        for (int i = 0; i < grid.Length; i++)
        {
            gridBoxCollders[i] = grid[i].GetComponent<BoxCollider>();
        }
        lastPlayerSighting = GameObject.FindGameObjectWithTag("EnemyController").GetComponent<LastPlayerSighting>();
        finder = new Pathfinder();
        Path = null;
        m_activeDistance = 40;
    }
    //Called automatically on each frame
    private void FixedUpdate()
    {
        m_currentDistance = Vector3.Distance(transform.position, player.transform.position); //Calculates the distance between the seeker and the player.
        if (m_currentDistance < m_activeDistance && !GameControl.control.paused) //Checks if the player is withing the activation radius of the seeker and the game is not paused
        {
            if (transform.position == lastPlayerSighting.position || Vector3.Distance(transform.position, lastPlayerSighting.position) < 0.5f)
            {
                lastPlayerSighting.position = lastPlayerSighting.resetPosition;
            }
            if (lastPlayerSighting.position == lastPlayerSighting.resetPosition) //Checks if the seeker is chasing the player
            {
                if (Path == null) //Sets a new target if the path is empty.
                {
                    SetTarget(FindTargetSegment());
                }
                else
                {
                    if (Path.Count == 0 || Vector3.Distance(transform.position, Path[Path.Count - 1].gameObject.transform.position) < 1.1f) //Checks if the target has been reached or the path is empty
                    {
                        if (!useRandomTarget)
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
        }
    }
    //Finds the target node for the seeker to move to.
    private GameObject FindPlayerSegment()
    {
        GameObject closest = null;
        for (int i = 0; i < grid.Length; i++)
        {
            if (closest == null)
            {
                closest = grid[i];
            }
            if (Vector3.Distance(lastPlayerSighting.position, grid[i].transform.position) < Vector3.Distance(lastPlayerSighting.position, closest.transform.position)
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
            if (closest == null)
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
    private GameObject FindTargetSegment()
    {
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
        bestTarget.GetComponent<Node>().moveTarget = true;
        return bestTarget;
    }

    //Finds a random target node.
    private GameObject FindRandomTarget()
    {
        int rand = (Random.Range(0, grid.Length));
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
        if (Path != null)
        {
            if (finder.useAdditionalCosts) // this removes the costs made to make ghost take different paths
            {
                for (int i = 0; i < Path.Count; i++)
                {
                    Path[i].m_additionalcost -= 500 / (Path.Count - i);
                }
            }
            Path[Path.Count - 1].moveTarget = false;
        }
        target = newtarget;

        start = FindStartSegment();
        Path = null;

        var targetToLook = new Vector3(target.transform.position.x, target.transform.position.y + m_distanceFromFloor, target.transform.position.z);
        Debug.DrawLine(transform.position, targetToLook, Color.red);
        if (Physics.Linecast(transform.position, targetToLook)) //checks if a star search is required  
        {
            finder.foundTarget = false;
            finder.SetDestenation(start, newtarget);
            finder.PathFind();
            Path = finder.TraceBackPath();
        }
        else
        {
            Path = new List<Node>();
            Path.Add(start.GetComponent<Node>());
            Path.Add(target.GetComponent<Node>());

            if (finder.useAdditionalCosts)
            {
                for (int i = 0; i < Path.Count; i++)
                {
                    Path[i].m_additionalcost += 500 / (Path.Count - i);
                }
            }
        }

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
    private void Move()
    {
        if (Path != null)
        {
            if (Path.Count > 0)
            {
                m_distanceToTarget = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(Path[moveIndex].gameObject.transform.position.x, Path[moveIndex].gameObject.transform.position.z));
                if (m_distanceToTarget <= m_acceptibleTargetDistance && moveIndex != Path.Count - 1)
                {
                    moveIndex++;
                }
                float step = m_moveSpeed * Time.deltaTime;
                Vector3 destitation;
                if (Vector3.Distance(transform.position, player.transform.position) < 0.75f)
                {
                    destitation = new Vector3(player.gameObject.transform.position.x, m_distanceFromFloor,
                         player.gameObject.transform.position.z);
                }
                else
                {
                    destitation = new Vector3(Path[moveIndex].gameObject.transform.position.x, m_distanceFromFloor,
                         Path[moveIndex].gameObject.transform.position.z);
                }
                transform.position = Vector3.MoveTowards(transform.position, destitation, step);

                if (destitation - transform.position != Vector3.zero)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(destitation - transform.position);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, m_rotateSpeed * Time.deltaTime);
                }
            }
        }

        if (Vector3.Distance(transform.position, player.transform.position) < 0.5f)
        {
            if (GameControl.control.endlessMode)
            {
                GameControl.control.ResetEndless();
            }
            MenuHandler.menuHandler.DisplayMenuFromTag("DefeatMenu");
            player.GetComponent<PlayerController>().Explode(transform.position); //Explodes the player if caught by the seeker.
        }
    }
    //Tells the seeker to chase the player if player is close.
    public void ChasePlayer()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < 20)
        {
            SetTarget(FindPlayerSegment());
        }
    }

}
