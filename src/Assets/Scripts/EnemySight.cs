/*
 * Watches a sphere trigger and writes the position of a decoy or the player inside it into the
 * shared LastPlayerSighting that the enemy controller and enemies read. A target counts as seen
 * only when two things hold. It must lie within half of fieldOfViewAngle of this object's forward,
 * which is 55 degrees either side at the default 110. A ray of up to ten times the sphere radius
 * must also hit that same target first.
 */
using UnityEngine;
public class EnemySight : MonoBehaviour
{
	public float fieldOfViewAngle = 110f;

	SphereCollider col;
	LastPlayerSighting lastPlayerSighting;
	GameObject player;


	void Awake ()
	{
        col = GetComponent<SphereCollider> ();
        lastPlayerSighting = GameObject.FindGameObjectWithTag("EnemyController").GetComponent <LastPlayerSighting> ();
        player = GameObject.FindGameObjectWithTag("Player");
	}

	void OnTriggerStay (Collider other)
	{
        if (other.gameObject.tag == "Decoy")
        {
            if (other.gameObject.tag == "Decoy")
            {
                Vector3 direction = other.transform.position - transform.position;
                float angle = Vector3.Angle(direction, transform.forward);
                
                RaycastHit hit;

                if (angle < fieldOfViewAngle * 0.5f && Physics.Raycast(transform.position, direction.normalized, out hit, col.radius * 10))
                {
                    if (hit.collider.gameObject.tag == "Decoy")
                    {
                        // The decoy's position stands in for the player's, so enemies head for the
                        // decoy.
                        lastPlayerSighting.position = other.transform.position;
                    }
                }
            }
        }
        // If the player has entered the trigger sphere...
        else if (other.gameObject == player)
        {
            Vector3 direction = other.transform.position - transform.position;
            float angle = Vector3.Angle(direction, transform.forward);

            RaycastHit hit;

            if (angle < fieldOfViewAngle * 0.5f && Physics.Raycast(transform.position, direction.normalized, out hit, col.radius*10))
            {
                // A flare blocking the ray leaves the sighting unchanged.
                if (hit.collider.gameObject.tag == "Flare")
                {
                    
                }
                else if (hit.collider.gameObject == player)
                {
                    lastPlayerSighting.position = player.transform.position;
                }
            }
        }
	}

}
