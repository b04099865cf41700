using UnityEngine;

/// <summary>
/// A wall that a Command Bot places in the player's way; it stands for its life time, then goes back to where it waits.
/// </summary>
public class ForceWall : MonoBehaviour
{
    public float m_lifeTime;
    Vector3 m_inactiveLocation;
    bool m_isActive;
    float m_spawnTime;

    private void Start()
    {
        m_inactiveLocation = transform.position;
    }

    private void Update()
    {
        if (m_isActive && Time.fixedTime - m_spawnTime >= m_lifeTime)
        {
            m_isActive = false;
            transform.position = m_inactiveLocation;
        }
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    public void Spawn(Vector3 pos)
    {
        transform.position = pos;
        m_isActive = true;
        m_spawnTime = Time.fixedTime;
    }
}
