using UnityEngine;

public class PlayerDecoy : Agent 
{
	private GameObject m_player;
    public float m_lifeTime;
    private float m_spawnTime;
    // Use this for initialization
    protected override void SetAdditionalValues() 
	{
		m_player = GameObject.FindGameObjectWithTag("Player");
		transform.position = m_player.transform.position; 
        m_spawnTime = Time.fixedTime;
	}

	// Update is called once per frame
	private void FixedUpdate () 
	{
        //moves enemy's path to target if in range
        if (m_currentDistance < m_activeDistance)
        {
            if (!GameControl.control.paused)
            {
                // deals with situation where the player changes platforms, so isn't updated
                if (Path == null)
                {
                    SetTarget(FindRandomTarget());
                }
                else if (Path.Count == 0 || Vector3.Distance(this.transform.position, Path[Path.Count - 1].gameObject.transform.position) < 1.1f)
                {
                    // Picks a new random target when the path is empty or the decoy is within 1.1
                    // units of its last node.
                    SetTarget(FindRandomTarget());
                }

            }
            // Runs even while paused, but only within m_activeDistance.
            Move();

        } 

        //destroys object if lifetime is expired
        if (Time.fixedTime - m_spawnTime >= m_lifeTime)
        {
            // Lifetime is checked whatever the distance, in fixed time since SetAdditionalValues.
            Destroy(gameObject);
        }
    }
}
