using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Named wall-clock timers that log elapsed milliseconds. Timers are never removed, so each name
/// can be reused.
/// </summary>
public class ProfilerTools
{
    public Hashtable m_timers = new Hashtable();

    //declare new Profiler Timer
    //timer name must be unique, timer will be stored by name in hash table.
    public void StartTimer(string timerName)
    {
        if (!m_timers.ContainsKey(timerName))
        {
            ProfileTimer timer = new ProfileTimer(timerName);
            m_timers.Add(timer.GetName(), timer);
            timer.Begin();
        }
        else
        {
            // Starting a timer that is already running only logs, and the original start time is
            // kept.
            ProfileTimer timer = (ProfileTimer)m_timers[timerName];
            if (timer.isActive())
            {
                Debug.Log("Timer in use");
            }
            else
                timer.Begin();
        }
    }

    //called to turn off the profiler timer that matches the timerName
    //when called outputs results to the debug log.
    public void EndTimer(string timerName)
    {
        // Unknown names are ignored. Stopping a timer that is already stopped still logs the time
        // since its last Begin.
        if (m_timers.ContainsKey(timerName))
        {
            ProfileTimer timer = (ProfileTimer)m_timers[timerName];
            Debug.Log(timerName + " Duration in milliseconds: " + timer.Stop().TotalMilliseconds);
        }
    }

}

public class ProfileTimer
{
    private string m_name;
    /// <summary>
    /// Times come from DateTime.Now, so a system clock change during a run alters the result.
    /// </summary>
    private DateTime m_startTime;
    private DateTime m_endTime;
    private bool m_active;

    public ProfileTimer(string name)
    {
        m_name = name;
        m_active = false;
    }

    //provides access to the active state of the stopwatch
    public bool isActive() { return m_active; }
    public string GetName() { return m_name; }

    //marks the start of the timer
    public void Begin()
    {
        //start the clock
        m_startTime = DateTime.Now;
        m_active = true;
    }

    //marks the end of the timer and stops it
    public TimeSpan Stop()
    {
        //stop the clock and return a results
        m_endTime = DateTime.Now;
        m_active = false;
        return m_endTime.Subtract(m_startTime);
    }
}
