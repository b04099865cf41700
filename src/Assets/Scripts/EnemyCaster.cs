using UnityEngine;

/// <summary>
/// An enemy with an ability, cast whenever its cooldown has run out.
/// </summary>
public class EnemyCaster : Enemy
{
    public float m_cooldown;
    Timer m_cooldownTimer;

    protected override void Start()
    {
        base.Start();
        m_cooldownTimer = new Timer();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!GameControl.control.paused && (!m_cooldownTimer.TimerStarted() || m_cooldownTimer.TimerReady()))
        {
            CastAbility();
        }
    }

    //Casts the ability; a cast that takes place calls StartCooldown.
    protected virtual void CastAbility()
    {
    }

    protected void StartCooldown()
    {
        m_cooldownTimer.StartTimer(m_cooldown, false);
    }

    //Fires the projectile from this enemy.
    protected void Shoot(Projectile projectile)
    {
        projectile.Fire(gameObject);
    }
}
