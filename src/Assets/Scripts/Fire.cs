using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid cell that, once lit, waits m_spreadSpeed seconds of unpaused time. It then lights its
/// neighbours, marks its node destroyed and goes out.
/// </summary>
public class Fire : MonoBehaviour
{
    public float m_spreadSpeed;
    private List<Fire> m_spreadLocations = new List<Fire>();
    public float m_timeElapsed;
    private Node m_node;
    public bool m_isActive;
    private float m_triggerTime;
    private float m_timePaused;
    private Alarm alarm;

    //Sets up the fire node and the neighbouring nodes it can spread to.
    private void SetUp()
    {
        m_isActive = false;
        m_timePaused = 0;
        m_node = gameObject.GetComponent<Node>();
        alarm = gameObject.GetComponent<Alarm>();
        // SetUp never clears m_spreadLocations, so each call appends the neighbours again.
        if (m_node.North != null)
        {
            m_spreadLocations.Add(m_node.North.gameObject.GetComponent<Fire>());
        }
        if (m_node.East != null)
        {
            m_spreadLocations.Add(m_node.East.gameObject.GetComponent<Fire>());
        }
        if (m_node.South != null)
        {
            m_spreadLocations.Add(m_node.South.gameObject.GetComponent<Fire>());
        }
        if (m_node.West != null)
        {
            m_spreadLocations.Add(m_node.West.gameObject.GetComponent<Fire>());
        }
    }
    public void Initilise()
    {
        SetUp();
    }
    public void Start()
    {
        SetUp();
    }

    //Called automatically on each frame
    void Update()
    {
        if (m_isActive)
        {
            if (GameControl.control.paused) // checks if the game is paused
            {
                // This is the full length of the current pause, recomputed every paused frame
                // rather than added up.
                m_timePaused = Time.fixedTime - GameControl.control.GetPauseTime(); //Records how long the game had been paused for
            }
            else
            {
                // The pause length shifts the trigger time once, on the first unpaused frame.
                // Example: lit at 5, paused from 10 to 13; at 14 the elapsed time is 14 - 8 = 6,
                // not 9.
                m_triggerTime += m_timePaused; //Leaves the paused time out of the fires activation
                m_timePaused = 0;
                m_timeElapsed = Time.fixedTime - m_triggerTime; //Finds the elapsed time of the fires activation
                if (m_timeElapsed >= m_spreadSpeed) //Checks if the spread timer has elapsed
                {
                    Spread();
                    alarm.SetDestroy();
                }
            }
        }
    }

    //Spreads the fire to adjacent nodes.
    void Spread()
    {
        for (int i = 0; i < m_spreadLocations.Count; i++)
        {
            // Destroyed cells are never relit. A neighbour that is still burning is lit again, and
            // its timer restarts.
            if (!m_spreadLocations[i].m_node.destroyed)
            {
                // Spread fires always use a 0.4 second delay, whatever this cell's own delay was.
                m_spreadLocations[i].SetActive(0.4f);
            }
        }
        m_node.destroyed = true;
        m_isActive = false;
    }

    //Gets the node that this script is attached to.
    public Node GetNode()
    {
        return m_node;
    }
    //Sets the node to be in use.
    public void SetActive(float spreadSpeed)
    {
        m_spreadSpeed = spreadSpeed;
        m_isActive = true;
        m_triggerTime = Time.fixedTime;
        alarm.SetFireWarning();
    }
}
