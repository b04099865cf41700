/*
 * Makes the orb spin and, while the player is near, glide toward the player's x and z at
 * m_hoverHeight; otherwise it settles back to height 1 where it is.
 */
using UnityEngine;

public class LightOrb : MonoBehaviour
{
    private GameObject player;
    public GameObject[] m_arms;
    public float m_rotateSpeed;
    public float m_moveSpeed;
    private bool m_collected;
    public float m_pickupDistance;
    public float m_hoverHeight;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        m_collected = false;
    }

    void Update()
    {
        if (Vector3.Distance(player.transform.position, this.transform.position) < m_pickupDistance)
        {
            m_collected = true;
            // After the first approach the pickup range becomes 5 units, so the orb keeps
            // following until the player is more than 5 units away.
            m_pickupDistance = 5.0f;
        }
        else
        {
            m_collected = false;
        }
        transform.Rotate(new Vector3(0,1,0));

        if(m_collected)
        {
            Vector3 targetPos = new Vector3(player.transform.position.x, m_hoverHeight, player.transform.position.z);
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, m_moveSpeed * Time.deltaTime);
        }
        else
        {
            Vector3 targetPos = new Vector3(transform.position.x, 1, transform.position.z);
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, m_moveSpeed * Time.deltaTime);
        }
    }
}
