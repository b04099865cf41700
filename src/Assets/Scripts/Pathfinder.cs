using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over Node links. The g, h and parent values live on the nodes themselves, so only one search
/// may run over a set of nodes at a time.
/// </summary>
public class Pathfinder
{
    private Node checkingNode;
    private List<Node> open = new List<Node>();     //Holds all the nodes yet to be searched.
    private List<Node> closed = new List<Node>();   //Holds the nodes already seached.
    public Node startNode;
    public Node targetNode;
    public bool foundTarget;
    /// <summary>
    /// Read once at construction, so GameControl.control must already exist.
    /// </summary>
    private int m_numberofrooms = GameControl.control.levelSelected;

    public int MovementCost = 10; // these control the cost of the path, and can be set to different values in different scenarios.
    public bool useAdditionalCosts = true;


    //Finds the path to the target and works back to get the best route.
    public void SetDestenation(GameObject start, GameObject target)
    {
        startNode = start.GetComponent<Node>();
        targetNode = target.GetComponent<Node>();
        checkingNode = startNode;
    }

    public void PathFind()
    {
        if (!foundTarget)
        {
            FindPath();
        }
        if (foundTarget)
        {
        }
    }

    //Using the A* algorithm the values of the nodes to move to are calculated.
    private void CalculateNodeValues(Node currentNode, Node TestNode)
    {
        if (TestNode == null)
        {
            return;
        }
        // The search stops as soon as the target is seen as a neighbour, before it is expanded.
        if (TestNode == targetNode)
        {
            foundTarget = true;
        }

        TestNode.m_hValue = Vector3.Distance(TestNode.gameObject.transform.position, targetNode.gameObject.transform.position);

        // Closed nodes are never re-scored.
        if (!closed.Contains(TestNode)) // ignore nodes already calculated 
        {
            if (open.Contains(TestNode)) // check if new path to node is better
            {
                float tempMove = currentNode.m_gValue + MovementCost;
                if (tempMove < TestNode.m_gValue)
                {
                    TestNode.parentNode = currentNode;
                    TestNode.m_gValue = tempMove;
                    TestNode.CalculateF(); 
                }
            }
            else
            {
                TestNode.parentNode = currentNode;
                // On first visit g is the node's own value plus the parent's. Starting from the
                // reset value of 10, one step gives 20 and the next 30, matching MovementCost.
                TestNode.m_gValue += currentNode.m_gValue;
                TestNode.CalculateF();
                AddToOpenList(TestNode);
            }
        }
    }
    //Add node to list of nodes to be calcualted
    private void AddToOpenList(Node node)
    {
        open.Add(node);
    }
    //Add node to a list of nodes already calcualted
    private void AddToClosedList(Node node)
    {
        closed.Add(node);
    }
    //Removes node from open list
    private void RemoveFromOpenList(Node node)
    {
        open.Remove(node);
    }
    //Finds the best route to move 
    private void FindPath()
    {
        if (checkingNode.North != null)
        {
            CalculateNodeValues(checkingNode, checkingNode.North);
        }
        if (checkingNode.East != null)
        {
            CalculateNodeValues(checkingNode, checkingNode.East);
        }
        if (checkingNode.South != null)
        {
            CalculateNodeValues(checkingNode, checkingNode.South);
        }
        if (checkingNode.West != null)
        {
            CalculateNodeValues(checkingNode, checkingNode.West);
        }

        AddToClosedList(checkingNode);
        RemoveFromOpenList(checkingNode);

        // -1 marks "no candidate yet". Ties keep the first node in the open list.
        float lowestFValue = -1;
        for (int i = 0; i < open.Count; i++)
        {
            if (open[i].m_fValue < lowestFValue || lowestFValue == -1)
            {
                lowestFValue = open[i].m_fValue;
                checkingNode = open[i];
            }
        }
        if (!foundTarget)
        {
            // More than 225 closed nodes per level number is treated as unreachable (level 2:
            // 450). Setting foundTarget ends the recursion, and Debug.Break pauses the editor.
            if (closed.Count > 225 * m_numberofrooms)
            {
                Debug.Log("infinate loop detected target not found!");
                ResetNodes();
                ResetParents();
                closed.Clear();
                open.Clear();
                foundTarget = true;
                Debug.Break();

            }
            // Recurses once per expanded node, so call depth grows with the search up to the guard
            // above.
            FindPath();
        }
        else
        {
            return;
        }
    }
    //Clears parent nodes.
    public void ResetParents()
    {
        for (int i = 0; i < open.Count; i++)
        {
            open[i].parentNode = null;
        }
        for (int i = 0; i < closed.Count; i++)
        {
            closed[i].parentNode = null;
        }
    }

    //Resets the values of the nodes used.
    public void ResetNodes()
    {
        for (int i = 0; i < open.Count; i++)
        {
            open[i].m_hValue = 0;
            open[i].m_gValue = 10; ;
        }
        for (int i = 0; i < closed.Count; i++)
        {
            closed[i].m_hValue = 0;
            closed[i].m_gValue = 10;
        }
    }

    //Traces back the route the ghost will take.
    public List<Node> TraceBackPath()
    {

        var path = new List<Node>();
        var aNode = targetNode;
        // Clearing this makes the trace stop at the start node.
        startNode.parentNode = null;
        while (aNode != null)
        {
            path.Insert(0, aNode);
            aNode = aNode.parentNode;
            // Debug.Break only pauses the editor; the loop itself continues.
            if (path.Count > 500)
            {
                Debug.Break();
            }
        }
        if (useAdditionalCosts) // this adds additional path costs to making the ghost take a different route to the main characters
        {
            for (int i = 0; i < path.Count; i++)
            {
                // Integer division. A 4-node path adds 125, 166, 250 and 500 from start to end.
                // These costs build up across searches and are never reset here.
                path[i].m_additionalcost += 500 / (path.Count - i);
            }
        }


        // Both resets walk the open and closed lists, so the lists are cleared only afterwards.
        ResetNodes();
        ResetParents();
        closed.Clear();
        open.Clear();

        return path;
    }
}
