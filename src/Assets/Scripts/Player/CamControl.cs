using UnityEngine;

public class CamControl : MonoBehaviour
{
    public GameObject m_player;
    public float m_zOffset;
    public float m_posY;

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale += new Vector3(1,0,1);
    }

    // Update is called once per frame
    void Update()
    {
        // Follows only the player's x and z, m_zOffset behind on world z at the fixed height
        // m_posY. The player's rotation is ignored.
        gameObject.transform.position = new Vector3(m_player.transform.position.x, m_posY, m_player.transform.position.z - m_zOffset);
    }
}
