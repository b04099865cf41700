/*
 * Places glowstone pickups in each room and, on later levels, upgrade-token pickups across the
 * grid, and sets how many glowstones the player must collect. A constructor captures the rooms,
 * the current level (the endless level reached in endless mode, otherwise the active scene's build
 * index) and every object tagged GridSegment. InitialiseCollectables then counts rooms that have
 * tiles, derives the per-room pickup rate, writes the required pickup count to GameControl, picks
 * the token count and spawns the objects. The type of each token is chosen from GameControl's
 * levelReached rather than the stored level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CollectablesHandler
{
    private GameObject[] m_rooms;
    /// <summary>
    /// Every object tagged GridSegment, found at construction; exp tokens are placed on random
    /// members of this set.
    /// </summary>
    private GameObject[] m_grid;
    private int totalGlowstones;
    private int m_expTokenCount;
    private int m_pickupRate; // How often to spawn a pickup per room

    private int level;

    /// <summary>
    /// Number of rooms whose RoomInfo has at least one tile; must be set before
    /// CalculateCollectablesRequired, which multiplies by it.
    /// </summary>
    private int roomCount;
    public CollectablesHandler(GameObject[] rooms)
    {
        m_rooms = rooms;

        if(GameControl.control.endlessMode == true)
        {
            level = GameControl.control.endlessLevelReached;
        }
        else
        {
            level = SceneManager.GetActiveScene().buildIndex;
        }

        m_grid = GameObject.FindGameObjectsWithTag("GridSegment");
    }

    public CollectablesHandler(ArrayList rooms)
    {
        // Copies the untyped list into the array; an element that is not a GameObject makes the
        // cast throw.
        m_rooms = new GameObject[rooms.Count];
        for(int i = 0; i < rooms.Count; i++)
        {
            m_rooms[i] = (GameObject)rooms[i];
        }

        if (GameControl.control.endlessMode == true)
        {
            level = GameControl.control.endlessLevelReached;
        }
        else
        {
            level = SceneManager.GetActiveScene().buildIndex;
        }

        m_grid = GameObject.FindGameObjectsWithTag("GridSegment");
    }

    public void InitialiseCollectables()
    {
        // Room count comes first because the glowstone totals are computed from it.
        roomCount = SetRoomCount();
        CalculateCollectablesRequired();

        for (int i = 0; i < m_rooms.Length; i++)
        {
            // A container is made for every room, even one with no tiles, which then stays empty.
            GameObject glowstoneContainer = new GameObject("Glowstones");
            glowstoneContainer.transform.parent = m_rooms[i].transform;

            for (int n = 0; n < m_pickupRate; n++)
            {
                RoomInfo roomInfo = m_rooms[i].GetComponent<RoomInfo>();
                // Rooms without tiles are skipped because SpawnPickup picks a random tile index
                // and needs at least one tile.
                if (roomInfo.m_tiles.Count > 0)
                {
                    SpawnPickup(roomInfo.m_tiles, glowstoneContainer, i);
                }
            }
        }

        // Spawn exp pickups using the whole space!
        if(level >= 11)
        {
            // Tokens start at level 11, the same level where the pickup rate reaches 3.
            SpawnExpPickups(m_expTokenCount);
        }
    }

    /// <summary>
    /// Counts the same rooms that receive glowstones, so the totals match what is spawned.
    /// </summary>
    private int SetRoomCount()
    {
        int count = 0;
        for (int i = 0; i < m_rooms.Length; i++)
        {
            RoomInfo roomInfo = m_rooms[i].GetComponent<RoomInfo>();
            if(roomInfo.m_tiles.Count > 0)
            {
                count++;
            }
        }
        return count;
    }

    private void CalculateCollectablesRequired()
    {
        // Pickup rate steps up with level: 0 at level 1 or below, 1 for 2 to 3, 2 for 4 to 10, 3
        // for 11 to 40, 4 for 41 to 70, 5 above 70.
        m_pickupRate = 0;

        if (level > 1)
        {
            m_pickupRate++;

            if (level > 3)
            {
                m_pickupRate++;

                if (level > 10)
                {
                    m_pickupRate++;

                    if (level > 40)
                    {
                        m_pickupRate++;

                        if (level > 70)
                        {
                            m_pickupRate++;
                        }
                    }
                }
            }
        }

        // Set collectables required
        if (level > 0 && level <= 10)
        {
            // On explosion levels the rate doubles and half the glowstones are required; otherwise
            // about two thirds, rounded up by the integer division. Example: level 5 with 4 rooms
            // gives rate 2, total 8, required 8 - 8/3 = 6; as an explosion level it gives rate 4,
            // total 16, required 8.
            if (GameControl.control.GetExplosionLevels().Contains(level))
            {
                m_pickupRate *= 2;
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones / 2;
            }
            else
            {
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones - (totalGlowstones / 3);
            }
        }

        // Higher bands keep the doubling but lower the share: explosion levels require a third (11
        // to 40), a quarter (41 to 70) or a fifth (above 70) of the total, other levels drop only
        // that share. Level 0 or below matches no band and leaves totalGlowstones and
        // pickupsRequired unchanged.
        if (level > 10 && level <= 40)
        {
            if (GameControl.control.GetExplosionLevels().Contains(level))
            {
                m_pickupRate *= 2;
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones / 3;
            }
            else
            {
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones - (totalGlowstones / 3);
            }
        }
        else if (level > 40 && level <= 70)
        {
            if (GameControl.control.GetExplosionLevels().Contains(level))
            {
                m_pickupRate *= 2;
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones / 4;
            }
            else
            {
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones - (totalGlowstones / 4);
            }
        }
        else if (level > 70)
        {
            if (GameControl.control.GetExplosionLevels().Contains(level))
            {
                m_pickupRate *= 2;
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones / 5;
            }
            else
            {
                totalGlowstones = roomCount * m_pickupRate;

                GameControl.control.pickupsRequired = totalGlowstones - (totalGlowstones / 5);
            }
        }

        // Collectable token spawn rate
        m_expTokenCount = 1;

        // Token count is 1 up to level 25, then gains one past each of 25, 40, 60 and 80, reaching
        // 5.
        if (level > 25)
        {
            m_expTokenCount++;

            if (level > 40)
            {
                m_expTokenCount++;

                if (level > 60)
                {
                    m_expTokenCount++;

                    if (level > 80)
                    {
                        m_expTokenCount++;
                    }
                }
            }
        }
    }

    public void SpawnPickup(List<GameObject> positions, GameObject container, int roomNumber)
    {
        // Integer Random.Range excludes the upper bound, so every tile index can be drawn.
        int rand = Random.Range(0, positions.Count);
        Vector3 pos = positions[rand].transform.position;
        
        GameObject glow = (GameObject)Object.Instantiate(Resources.Load("GlowStone"));
        // Translate moves the instance from its prefab position by the tile position in its own
        // space; it is then parented under the room's container.
        glow.transform.Translate(pos);
        glow.transform.parent = container.transform;
        glow.name = "Room " + roomNumber + " Glowstone ";
    }

    private void SpawnExpPickups(int amount)
    {
        for(int i = 0; i < amount; i++)
        {
            GameObject pickup = (GameObject)Object.Instantiate(Resources.Load(SelectExpPickup()));
            // Each token lands on a random grid segment at height 0; several tokens can pick the
            // same segment.
            GameObject tile = m_grid[Random.Range(0, m_grid.Length)];
            Vector3 pos = new Vector3(tile.gameObject.transform.position.x, 0.0f, tile.gameObject.transform.position.z);
            pickup.transform.Translate(pos);
        }
    }

    private string SelectExpPickup()
    {
        string path = "Collectables/Flares Upgrade Token";

        // expCap counts unlocked token types: 0 below levelReached 6, then one more at 16, 26, 36,
        // 46 and 56, reaching 6.
        int expCap = 0;
        if (GameControl.control.levelReached >= 6)
        {
            expCap = 1;

            if (GameControl.control.levelReached >= 16)
            {
                expCap = 2;

                if (GameControl.control.levelReached >= 26)
                {
                    expCap = 3;

                    if (GameControl.control.levelReached >= 36)
                    {
                        expCap = 4;

                        if (GameControl.control.levelReached >= 46)
                        {
                            expCap = 5;

                            if (GameControl.control.levelReached >= 56)
                            {
                                expCap = 6;
                            }
                        }
                    }
                }
            }
        }

        // Range excludes expCap, so a cap of n gives indices 0 to n-1 and caps 0 and 1 both yield
        // Flares. Example: levelReached 20 gives cap 2, so Flares or Boost.
        int rand = Random.Range(0, expCap);
        switch (rand)
        {
            case 0:
                path = "Collectables/Flares Upgrade Token";
                break;
            case 1:
                path = "Collectables/Boost Upgrade Token";
                break;
            case 2:
                path = "Collectables/Blink Upgrade Token";
                break;
            case 3:
                path = "Collectables/Decoy Upgrade Token";
                break;
            case 4:
                path = "Collectables/Stun Upgrade Token";
                break;
            case 5:
                path = "Collectables/Sheild Upgrade Token";
                break;
        }

        return path;
    }
}
