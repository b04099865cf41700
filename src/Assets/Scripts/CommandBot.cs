/*
 * Drives an EnemyCaster that fires pooled bullets at a player directly ahead and drops pooled
 * force walls in front of the player. Start fills both pools once. FixedUpdate then reuses the
 * first inactive bullet whenever a 5-unit forward ray hits the player, and CastAbility reuses the
 * first inactive wall. The hit field is shared by every raycast and is overwritten each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandBot : EnemyCaster
{
    public int m_bulletCount;
    List<Projectile> m_bullets = new List<Projectile>();

    public GameObject[] m_orbs;

    public int m_forceWallCount;
    public float m_forceWallDistance;
    List<ForceWall> m_forceWalls = new List<ForceWall>();

    RaycastHit hit;

    protected override void Start()
    {
        base.Start();
        hit = new RaycastHit();
        CreateBullets();
        CreateForceWalls();
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!GameControl.control.paused)
        {
            // At most one bullet is fired per step, and none when every pooled bullet is active.
            if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 5))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    for (int i = 0; i < m_bullets.Count; i++)
                    {
                        if (!m_bullets[i].IsActive())
                        {
                            Projectile m_bullet = m_bullets[i];
                            Shoot(m_bullet);
                            break;
                        }
                    }
                }
            }

            // m_orbs must hold at least three objects; they spin about their local y axis at
            // different rates and directions.
            m_orbs[0].transform.Rotate(0, 1.5f, 0);
            m_orbs[1].transform.Rotate(0, -1.0f, 0);
            m_orbs[2].transform.Rotate(0, 1.0f, 0);
        }
    }

    protected override void CastAbility()
    {
        if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 5))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                // The wall goes m_forceWallDistance along the player's facing. A downward ray from
                // there must land on a GridSegment, so past the grid edge there is no wall and no
                // cooldown.
                Vector3 newPos = m_player.gameObject.transform.position + m_player.gameObject.transform.forward * m_forceWallDistance;

                if (Physics.Raycast(newPos, Vector3.down, out hit))
                {
                    if (hit.collider.gameObject.tag == "GridSegment")
                    {
                        PlaceForceWall(hit.collider.gameObject.transform.position);
                        StartCooldown();
                    }
                }
            }
        }
    }

    void PlaceForceWall(Vector3 pos)
    {
        // Raised one unit above the segment's position; if every wall is active, nothing spawns.
        pos.y += 1;
        for (int i = 0; i < m_forceWalls.Count; i++)
        {
            if (!m_forceWalls[i].IsActive())
            {
                ForceWall forceWall = m_forceWalls[i];
                forceWall.Spawn(pos);
                break;
            }
        }
    }

    void CreateBullets()
    {
        Vector3 pos = this.transform.position;
        // Pooled objects are parked under the level: three bullets sit at y = -2, -3 and -4 at
        // this enemy's x and z, and walls use the same column shifted one unit along x.
        pos.y = -2;
        for (int i = 0; i < m_bulletCount; i++)
        {
            GameObject projectile = (GameObject)Instantiate(Resources.Load("Enemys/Projectiles/CommandBot Bullet"));
            projectile.transform.position = pos;
            pos.y -= 1;
            m_bullets.Add(projectile.GetComponent<Projectile>());
        }
    }

    void CreateForceWalls()
    {
        Vector3 pos = this.transform.position;
        pos.y = -2;
        pos.x += 1;
        for (int i = 0; i < m_forceWallCount; i++)
        {
            GameObject forceWall = (GameObject)Instantiate(Resources.Load("Enemys/Spawnables/Force Wall"));
            forceWall.transform.position = pos;
            pos.y -= 1;
            m_forceWalls.Add(forceWall.GetComponent<ForceWall>());
        }
    }
}
