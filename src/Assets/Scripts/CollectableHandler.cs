using UnityEngine;

/// <summary>
/// Responsible for detecting when the player has collected something of value,
/// such as an upgrade or important object.
/// </summary>
public class Collectable : MonoBehaviour
{
    GameObject m_player;
    public bool m_destroyOnCollected;

    protected virtual void Awake()
    {
        m_player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Only the object that was tagged Player at Awake can collect. All other colliders are
    /// ignored.
    /// </summary>
    protected void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == m_player)
        {
            Collect();
            if(m_destroyOnCollected)
            {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// The base does nothing, so a plain Collectable only gives the optional self-destroy.
    /// Subclasses supply the reward.
    /// </summary>
    protected virtual void Collect()
    {

    }
}

/// <summary>
/// Responsible for detecting when the player picks up the glowstone, unlocking the exit.
/// </summary>
public class GlowStone : Collectable
{
    LevelComplete m_exit;

    protected override void Awake()
    {
        base.Awake();
        // There must be an object tagged Target with a LevelComplete component when this wakes.
        m_exit = GameObject.FindGameObjectWithTag("Target").GetComponent<LevelComplete>();
    }
    
    protected override void Collect()
    {
        GameControl.control.pickupsCollected++;
        m_exit.GlowstoneCollected();
    }
}

/// <summary>
/// To be tacked onto the upgrade token prefabs as a child script
/// </summary>
public class UpgradeToken : Collectable
{
    public string m_type;
    public int m_xpValue; // This should only be edited on the prefabs

    protected override void Collect()
    {
        GameControl.control.AddAbilityExp(m_type, m_xpValue);
    }
}
