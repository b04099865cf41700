/*
 * Patrols with the shared Enemy pathing while the player is within m_activeDistance, lowers the
 * player's speed while close and restores it when the player leaves, and ends the run on contact.
 * Each physics step it clears a sighting it has reached, picks a new patrol target when idle,
 * moves, then runs the drain latch and the capture check. All of this is skipped while the game is
 * paused.
 */
using UnityEngine;

/// <summary>
/// Absorb orb will drain any players speed when within it's range
/// </summary>
public class AbsorbOrb : Enemy
{
    PlayerController m_playerController;
    public float m_speedDrain;
    bool m_canDrain;
    public float m_range;

    protected override void Start()
    {
        base.Start();
        m_playerController = m_player.GetComponent<PlayerController>();
        m_canDrain = true;
    }

    void FixedUpdate()
    {
        m_currentDistance = Vector3.Distance(this.transform.position, m_player.transform.position);
        if (m_currentDistance < m_activeDistance)
        {
            if (!GameControl.control.paused)
            {
                // Reaching within 0.5 units of the last sighting returns it to the reset position,
                // which puts this orb back into patrol mode at the next check.
                if (this.transform.position == m_lastPlayerSighting.position || Vector3.Distance(transform.position, m_lastPlayerSighting.position) < 0.5f)
                {
                    m_lastPlayerSighting.position = m_lastPlayerSighting.resetPosition;
                }

                if (m_lastPlayerSighting.position == m_lastPlayerSighting.resetPosition)
                {
                    if (m_path == null)
                    {
                        SetTarget(FindTargetSegment());
                    }
                    else if (m_path.Count == 0 || Vector3.Distance(this.transform.position, m_path[m_path.Count - 1].gameObject.transform.position) < 1.1f)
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
                Move();

                // m_canDrain latches so the drain is applied once per entry and undone once per
                // exit. With m_speedDrain 2 the player gets ChangeSpeed(-2) on entering and
                // ChangeSpeed(2) on leaving, netting zero. At exactly m_range neither branch runs.
                if (Vector3.Distance(transform.position, m_player.transform.position) < m_range && m_canDrain)
                {
                    m_playerController.ChangeSpeed(-m_speedDrain);
                    m_canDrain = false;
                }
                if (Vector3.Distance(transform.position, m_player.transform.position) > m_range && !m_canDrain)
                {
                    m_playerController.ChangeSpeed(m_speedDrain);
                    m_canDrain = true;
                }

                // Capture needs the orb within 0.5 units and the player not invincible.
                if (Vector3.Distance(transform.position, m_player.transform.position) < 0.5f && !m_playerController.GetIsInvincible())
                {
                    if(GameControl.control.endlessMode)
                    {
                        GameControl.control.ResetEndless();
                    }
                    GameControl.control.PlayerDefeated("You have been captured");
                    m_playerController.Explode(transform.position);
                }
            }
        }
    }
}
