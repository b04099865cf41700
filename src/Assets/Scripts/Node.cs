using UnityEngine;

/// <summary>
/// A pathfinding cell that holds A* scores, links to up to four neighbours, and a destroyed flag
/// used by Fire.
/// </summary>
public class Node : MonoBehaviour
{
    private GameObject[] grid;
    /// <summary>
    /// Starts at 10, and Pathfinder.ResetNodes puts it back to 10 after every search.
    /// </summary>
    public float m_gValue = 10;
    public float m_hValue;
    public float m_fValue;
    public float m_additionalcost; // this is an extra cost added on to make the enemies take a different route than the main characters.
    public bool walkable;
    public bool moveTarget;
    public bool destroyed;
    public Node parentNode;
    public Node North;
    public Node East;
    public Node South;
    public Node West;

    //Called automatically on initialisation
    private void Start()
    {
        destroyed = false;

    }
    //Replaces start when items are spawned.
    public void Initilise()
    {
        // The segment list must be filled before neighbour detection searches it. Call this after
        // all GridSegment objects exist.
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        DetectAdjecentNodes();
        moveTarget = false;
        destroyed = false;
    }
    //Detects walls; currently always reports none.
    private bool CheckForWall(GameObject grid)
    {
        return false;
    }

    //Calculates the value of the node.
    public void CalculateF()
    {
        // Example: g 20, h 3 and extra 0 give f 23.
        m_fValue = m_gValue + m_hValue + m_additionalcost; //f = g + h + additionalcost
    }
    //Detects all adjecent nodes and registers which path of the maze they occupie.
    private void DetectAdjecentNodes()
    {
        // Neighbours must sit exactly one unit away on x or z.
        var grid_N = GetNodeAtPosition(transform.position + new Vector3(0, 0, 1));
        var grid_E = GetNodeAtPosition(transform.position + new Vector3(1, 0, 0));
        var grid_S = GetNodeAtPosition(transform.position - new Vector3(0, 0, 1));
        var grid_W = GetNodeAtPosition(transform.position - new Vector3(1, 0, 0));

        // When no segment sits at a spot, the existing link is left as it is, not cleared.
        if (grid_N != null)
        {
            if (!CheckForWall(grid_N))
            {
                North = grid_N.GetComponent<Node>();
            }
            else
            {
                North = null;
            }

        }
        if (grid_E != null)
        {
            if (!CheckForWall(grid_E))
            {
                East = grid_E.GetComponent<Node>();
            }
            else
            {
                East = null;
            }
        }
        if (grid_S != null)
        {
            if (!CheckForWall(grid_S))
            {
                South = grid_S.GetComponent<Node>();
            }
            else
            {
                South = null;
            }
        }
        if (grid_W != null)
        {
            if (!CheckForWall(grid_W))
            {
                West = grid_W.GetComponent<Node>();
            }
            else
            {
                West = null;
            }
        }
    }
    private GameObject GetNodeAtPosition(Vector3 pos)
    {

        for (int i = 0; i < grid.Length; i++)
        {
            // Unity's Vector3 equality is approximate, so tiny float drift still matches.
            if (grid[i].transform.position == pos)
            {
                return grid[i];
            }
        }
        return null;
    }
}
