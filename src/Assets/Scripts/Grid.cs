using UnityEngine;

/// <summary>
/// Per-cell rating (0 to 10) and player usage (0 to 5), which ChangeColour turns into a floor
/// colour.
/// </summary>
public class Grid : MonoBehaviour
{
    LastPlayerSighting lastPlayerSighting;
    Timer m_rateingTimer;
    private int m_displayMode;
    private GameObject player;
    public bool m_moveTarget;
    public bool m_isChokePoint;
    public float m_rateing;
    public float m_playerUseage;


    //Called automatically on initialisation
    private void Awake()
    {
        m_isChokePoint = false;
        m_moveTarget = false;
        lastPlayerSighting = GameObject.FindGameObjectWithTag("EnemyController").GetComponent<LastPlayerSighting>();
        m_rateingTimer = new Timer();
        m_rateingTimer.SetSpeed(15);
        GetComponent<Renderer>().enabled = true;
        m_displayMode = 1;
        player = GameObject.FindGameObjectWithTag("Player");
    }
    //Called automatically on each frame
    private void Update()
    {
        // Adds one each time the 15-second timer is ready while the player is within 35 units. It
        // stops once the rating reaches 10.
        if (m_rateingTimer.TimerReady() && m_rateing < 10 && Vector3.Distance(transform.position, player.transform.position) < 35) //Increases the rateing of the node if the seeker has been inactive in the node for a certain amount of time.
        {
            m_rateing++;
        }
    }

    //Returns if the node is being targeted by a seeker.
    public bool GetMoveTarget()
    {
        return m_moveTarget;
    }
    //Sets the moveTarget value to true or false.
    public void SetMoveTarget(bool isTarget)
    {
        m_moveTarget = isTarget;
    }
    //Called when a seeker spawns
    public void MakeHighPriority()
    {
        if (m_rateing > 8)
        {
        }
    }
    //Called when something enters node
    private void OnTriggerEnter(Collider other)
    {
        CalculateRateing(other);
        CalculatePlayerUseage(other);

    }
    //Calculates the new rateing of the node when an regestered object enters the node.
    private void CalculateRateing(Collider other)
    {
        // Only capsule colliders are counted, so other colliders on the same objects leave the
        // rating alone.
        if (other.GetType() == typeof(CapsuleCollider))
        {
            if (other.tag == "Enemy" && m_rateing > 0) //Lowers the rateing if another enemy is already in the node.
            {
                // Example: a rating of 3 drops to -2 and is clamped to 0.
                m_rateing -= 5; //Discourage multiple enemies being in the same node.
                if (m_rateing < 0) //Sets the rateing to 0 if the value has gone below.
                {
                    m_rateing = 0;
                }
            }
            // A sighting counts only when position differs from resetPosition.
            if (other.tag == "Player" && lastPlayerSighting.position != lastPlayerSighting.resetPosition) //Increases the rateing of the node if a seeker is already heading towards the player.
            {
                // Example: 5 becomes 10, and 6 also becomes 10, so 10 is the ceiling.
                if (m_rateing <= 5)
                {
                    m_rateing += 5; //Encourage multiple enemies being in the same node.
                }
                else
                {
                    m_rateing = 10;
                }
            }
        }
    }

    //Records how many times the player has passed through this node.
    private void CalculatePlayerUseage(Collider other)
    {
        if (other.tag == "Player" && lastPlayerSighting.position != lastPlayerSighting.resetPosition)
        {
            // Usage caps at 5.
            if (m_playerUseage < 5)
            {
                m_playerUseage++;
            }
            else
            {
                m_playerUseage = 5;
            }
        }
    }
    //Changes the colour of the floors.
    private void ChangeColour()
    {
        // Mode 1, set in Awake, shows the rating; mode 2 shows player usage.
        if (m_displayMode == 1)
        {
            if (m_rateing < 2)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.green;
            }
            else if (m_rateing >= 2 && m_rateing <= 7)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.yellow;
            }
            else if (m_rateing >= 7)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.red;
            }
        }
        else if (m_displayMode == 2)
        {
            if (m_playerUseage < 1)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.green;
            }
            else if (m_playerUseage >= 1 && m_playerUseage <= 4)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.yellow;
            }
            else if (m_playerUseage >= 5)
            {
                gameObject.GetComponent<Renderer>().material.color = Color.red;
            }
        }
    }
    private void IncreaseLocalRateing()
    {
    }
}
