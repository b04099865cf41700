/*
 * Shows elapsed level time, measured in Time.fixedTime, with pauses left out. StartTimer resets
 * the totals, and SetPauseTime must be called whenever a pause begins. While GameControl is
 * paused, Update measures the current pause; on resume it adds that pause to the total once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimer : MonoBehaviour
{
    private float m_startTime;
    private float m_timeElapsed;

    private float m_timePauseStarted;
    private float m_timePaused;

    private float m_totalPausedTime;

    private Text m_display;

    // Use this for initialization
    void Start()
    {
        this.m_display = GetComponent<Text>();
        this.StartTimer();
    }

    public void StartTimer()
    {
        this.m_totalPausedTime = 0.0f;
        this.SetPauseTime();
        this.m_startTime = Time.fixedTime;
    }

    public void SetPauseTime()
    {
        this.m_timePauseStarted = Time.fixedTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameControl.control.paused)
        {
            // Recomputed from the last mark on every frame rather than added up, so a stale mark
            // overstates the pause.
            this.m_timePaused = Time.fixedTime - this.m_timePauseStarted;
        }
        else
        {
            this.m_totalPausedTime += this.m_timePaused;
            this.m_timePaused = 0.0f;
            // Example: started at 10, pause marked at 20 and lifted at 25 gives a total paused
            // time of 5, so at 30 the display reads "Time: 015.0".
            this.m_timeElapsed = Time.fixedTime - this.m_startTime - m_totalPausedTime;
            m_display.text = "Time: " + this.m_timeElapsed.ToString("000.0");
        }       
    }

    public float GetTimeElapsed()
    {
        return m_timeElapsed;
    }
}
