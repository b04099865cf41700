/*
 * Spawns an orb at the Player-tagged object that walks the Agent path toward a goal while the
 * player is within 5 units, then destroys itself when its lifetime runs out. A Setup overload must
 * be called after spawning, because it stores the lifetime and spawn time that FixedUpdate checks.
 */
using UnityEngine;

public class GuideOrb : Agent
{
    private GameObject m_player;
    public float m_lifeTime;

    private float m_revealDistance;
    private bool revealsInvisibleUnits;
    private InvisiBot[] m_invisiBots;
    private float m_spawnTime;


    protected override void SetAdditionalValues()
    {
        m_player = GameObject.FindGameObjectWithTag("Player");
        transform.position = m_player.transform.position;
    }

    public void Setup(float lifetime,bool revealsInvisibleUnits)
    {
        m_lifeTime = lifetime;
        this.revealsInvisibleUnits = revealsInvisibleUnits;
        m_spawnTime = Time.fixedTime;
    }
    public void Setup(float lifetime, bool revealsInvisibleUnits, InvisiBot[] invisibots, float revealDistance)
    {
        m_lifeTime = lifetime;
        this.revealsInvisibleUnits = revealsInvisibleUnits;
        m_revealDistance = revealDistance;
        m_invisiBots = invisibots;
        m_spawnTime = Time.fixedTime;

    
    }

    void FixedUpdate()
    {
        if (!GameControl.control.paused)
        {
            if (Vector3.Distance(transform.position, PlayerController.player.transform.position) < 5)
            {
                // The orb picks a new goal when it has no path, an empty path, or is within 1.1
                // units of the path's last node.
                if (Path == null)
                {
                    SetTarget(FindGoalSegment());
                }
                else if (Path.Count == 0 || Vector3.Distance(transform.position, Path[Path.Count-1].gameObject.transform.position) < 1.1f)
                {
                    SetTarget(FindGoalSegment());
                }

                Move();
            }
        }

        // This check sits outside the pause test. Example: Setup(7.5, …) at fixedTime 20 destroys
        // the orb on the first FixedUpdate at or after 27.5.
        if(Time.fixedTime - m_spawnTime >= m_lifeTime)
        {
            Destroy(gameObject);
        }

        

    }
}
