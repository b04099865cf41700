/*
 * Polled countdown based on Time.fixedTime. StartTimer records the start time and length. Each
 * TimerReady call then reports true once the length has passed; a looping timer restarts at that
 * moment, and a one-shot timer stops.
 */
using UnityEngine;

public class Timer
{
    /// <summary>
    /// Holds the timer length in seconds, not a rate. SetSpeed changes it without restarting the
    /// timer.
    /// </summary>
    public float m_speed;
    private float m_lastTime;
    private bool m_started = false;
    private bool m_loop;

    public void SetSpeed(float s)
    {
        m_speed = s;
    }
    public void StartTimer(float lenth, bool loop)
    {
        m_lastTime = Time.fixedTime;
        m_speed = lenth;
        m_started = true;
        m_loop = loop;
    }

    public bool TimerReady()
    {
        if (m_started)
        {
            float currentTime = Time.fixedTime;
            // The check is strict. Example: started at 10 with length 2, it is false at exactly 12
            // and true at the first poll after that, such as 12.02.
            if (currentTime > m_lastTime + m_speed)
            {
                if (m_loop)
                {
                    // The next period counts from the poll time, not from the ideal deadline, so
                    // late polls push every later firing back.
                    m_lastTime = currentTime;
                }
                else
                {
                    m_started = false;
                }
                return true;
            }
        }

        // Always false before StartTimer and after a one-shot timer has fired.
        return false;
    }

   

    public bool TimerStarted()
    {
        return m_started;
    }
}
