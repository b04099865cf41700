/*
 * Moves a pooled projectile in a straight line and checks it against the player each frame. Fire
 * places it at the shooter, aimed along the shooter's forward direction. Update moves it until it
 * ages out, hits a wall or reaches the player. SetInactive then parks it back at the position it
 * held when the scene loaded.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float m_moveSpeed;
    protected Vector3 m_inactiveLocation;
    protected Vector3 m_startPos;
    public bool m_isActive;
    protected Vector3 m_direction;
    protected Vector3 m_destination;
    protected float m_speedModifier;
    protected float m_lifeTime;
    protected float m_fireTime;

    protected PlayerController playerMovement;

    //Called automatically on initialisation
    private void Awake()
    {
        // The starting scene position is kept as the parking spot that SetInactive returns to.
        m_inactiveLocation = transform.position;
        m_isActive = false;
        playerMovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        m_lifeTime = 5;
    }
    //Called automatically every frame
    private void Update()
    {
        if (m_isActive)
        {
            Move();
            // With m_lifeTime at 5, a shot fired at time 12 is retired at time 17.
            if (Time.fixedTime >= m_fireTime + m_lifeTime)
            {
                SetInactive();
            }
            if (Vector3.Distance(transform.position, playerMovement.gameObject.transform.position) < 0.5f)
            {
                // An invincible player still absorbs the shot, because SetInactive runs either
                // way.
                if (!playerMovement.GetIsInvincible())
                {
                    if (GameControl.control.endlessMode)
                    {
                        GameControl.control.ResetEndless();
                    }
                    GameControl.control.PlayerDefeated("You have been shot!");
                    playerMovement.Explode(transform.position);
                }
                SetInactive();
            }
        }
    }
    //Checks collision with wall
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "WallSegment")
        {
            SetInactive();
        }
    }
    //Moves the projectile.
    protected void Move()
    {
        // The target is only one unit ahead, so MoveTowards caps each frame's travel at one unit
        // whatever the speed.
        m_destination = transform.position + m_direction;
        float step = (m_moveSpeed + m_speedModifier) * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, m_destination, step);

    }
    //returns if the projectile is in use.
    public bool IsActive()
    {
        return m_isActive;
    }
    //Fires the projectile.
    public void Fire(GameObject shooter)
    {
        m_direction = shooter.gameObject.transform.forward;
        gameObject.transform.position = shooter.gameObject.transform.position;
        m_isActive = true;
        m_fireTime = Time.fixedTime;
    }
    //Sets move speed
    public void SetMoveSpeed(float speed)
    {
        m_moveSpeed = speed;
    }
    //Resets the projectile for use again.
    protected void SetInactive()
    {
        m_isActive = false;
        transform.position = m_inactiveLocation;
    }
}
