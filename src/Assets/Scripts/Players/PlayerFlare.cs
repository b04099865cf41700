/*
 * Spawns a flare at the position of the object tagged Player, then each frame moves it toward a
 * destination at m_moveSpeed and destroys it once its lifetime has run out. Launch sets the
 * destination, the lifetime and the spawn time. The five-argument overload also supplies the
 * InvisiBot array and the reveal radius. While revealing is on, every InvisiBot in that array
 * within the radius is made visible each frame.
 */
using UnityEngine;

public class PlayerFlare : MonoBehaviour {
    public float m_moveSpeed;
    private GameObject m_player;
    private Vector3 m_destination; 
    private float m_lifeTime;
    
    //Reveal vars
    private float m_revealDistance;
    private bool revealsInvisibleUnits;
    private InvisiBot[] m_invisiBots;

    private float m_spawnTime;


    // Use this for initialization
    void Start () 
    {
		m_player = GameObject.FindGameObjectWithTag("Player");
        transform.position = m_player.transform.position;
    }
	
	public void SetDestination(Vector3 pos)
    {
        m_destination = pos;
    }

    public void SetDestination(float x, float y, float z)
    {
        m_destination.x = x;
        m_destination.y = y;
        m_destination.z = z;
    }

    //Launch the the flare 
    public void Launch(float lifetime, Vector3 destination, bool revealsInvisibleUnits)
    {
        m_destination = destination;
        m_lifeTime = lifetime;
        this.revealsInvisibleUnits = revealsInvisibleUnits;      
        m_spawnTime = Time.fixedTime;
    }

    //Launch the the flare with invisible reveal
    public void Launch(float lifetime, Vector3 destination, bool revealsInvisibleUnits, InvisiBot[] invisibots, float revealDistance)
    {
        m_destination = destination;
        m_lifeTime = lifetime;
        this.revealsInvisibleUnits = revealsInvisibleUnits;
        m_revealDistance = revealDistance;
        m_invisiBots = invisibots;
        m_spawnTime = Time.fixedTime;

    }

    //Reveal all invisiBots within revealDistance
    private void Reveal()
    {
        //Reveal invisibots
        for (int i = 0; i < m_invisiBots.Length; i++)
        {
            //Sees if invisibot is within range
            if (Vector3.Distance(this.transform.position, m_invisiBots[i].transform.position) < m_revealDistance)
            {
                //Make it visible
                m_invisiBots[i].MakeVisible();
            }
        }      
    }

	// Update is called once per frame
	private void Update () 
    {
        // A destination of exactly Vector3.zero counts as unset, so the flare stays where it is. A
        // target at the world origin is therefore never approached.
        if(m_destination != Vector3.zero)
        {
            transform.position = Vector3.MoveTowards(transform.position, m_destination, m_moveSpeed * Time.deltaTime);
        }

        // Lifetime is measured in fixed time. For example, with a spawn time of 10 and a lifetime
        // of 5, the flare is destroyed once fixedTime reaches 15.
        if(Time.fixedTime - m_spawnTime >= m_lifeTime)
        {
            Destroy(gameObject);
        }

        // Reveal reads m_invisiBots, which only the five-argument Launch assigns.
        if(revealsInvisibleUnits)
        {
            Reveal();
        }
	}
}
