/*
 * Keeps one scene-wide controller that tracks enemies, sends the nearest ones after the player
 * while a sighting is active, and switches tile alarms with the sighting. It also picks which
 * enemy prefab to spawn for the current level. LastPlayerSighting on the same object is the shared
 * state: any position other than its reset position means the player is sighted. SetEnemyAmounts
 * must run before SelectEnemyType, and AddEnemys must fill the enemy lists before chase orders or
 * GetInvisibleUnits are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class EnemyControler : MonoBehaviour
{
    /// <summary>
    /// Static handle set by Awake; a second controller destroys its own object, so only the first
    /// stays reachable.
    /// </summary>
    public static EnemyControler enemyControl;

    // Public variables
    public int m_chaserAmount;
    public GameObject[] AIAgents;
    public List<GameObject> agentList;
    public List<GameObject> closestAgentList;
    List<Enemy> m_enemys;

    LastPlayerSighting lastPlayerSighting;
    Timer timeTick;

    bool m_alarmActive;
    public List<Alarm> tileAlarms;


    public float m_normalEnemys;
    public float m_specialEnemys;

    string m_standardEnemyResourcePath = "Enemys/Enemy Robot";
    string[] m_specialenemyResourcePaths =
        {"Enemys/Teliport Storm",
        "Enemys/Absorb Orb",
        "Enemys/Robot Scorpion",
        "Enemys/Turret Master",
        "Enemys/Replicator",
        "Enemys/InvisiBot",
        "Enemys/Jumper",
        "Enemys/Gravity Bot",
        "Enemys/Command Bot"
        };

    /// <summary>
    /// Stays true until the first special enemy on a level that introduces a new type has been
    /// given that type.
    /// </summary>
    bool m_requiredEnemyNeeded = true;

    ArrayList m_newEnemyLevels; // This ArrayList will contain all of the levels that introduce a new enemy.

    void Awake()
    {
        if (enemyControl == null)
        {
            enemyControl = this;
        }
        else if (enemyControl != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        lastPlayerSighting = GetComponent<LastPlayerSighting>();
        timeTick = new Timer();
        // The timer gates how often chasers are reassigned while the sighting is active.
        timeTick.StartTimer(0.75f, true);
        AddTiles();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Fetched again here when Start's lookup found nothing.
        if(lastPlayerSighting == null)
        {
            lastPlayerSighting = GetComponent<LastPlayerSighting>();
        }

        if (!GameControl.control.paused)
        {
            if (lastPlayerSighting.position != lastPlayerSighting.resetPosition)
            {
                if (timeTick.TimerReady())
                {
  CalculateOrder();
                }
            }
        }

        // The alarm flag makes tile alarms switch only when the sighting state changes, not every
        // frame; this runs even while paused.
        if(lastPlayerSighting.position != lastPlayerSighting.resetPosition && !m_alarmActive)
        {
            m_alarmActive = true;
            foreach (Alarm alarm in tileAlarms)
            {
                alarm.SetAlarm(true);
            }
        }
        else if(lastPlayerSighting.position == lastPlayerSighting.resetPosition && m_alarmActive)
        {
            m_alarmActive = false;
            foreach (Alarm alarm in tileAlarms)
            {
                alarm.SetAlarm(false);
            }
        }
    }

    /// <summary>
    /// Casts each tracked enemy to InvisiBot and keeps the non-null results; AddEnemys must have
    /// run first so the enemy list exists.
    /// </summary>
    public List<InvisiBot> GetInvisibleUnits()
    {
        List<InvisiBot> invisiBots = new List<InvisiBot>();

        foreach(Enemy enemy in m_enemys)
        {
            InvisiBot invisiBot = enemy as InvisiBot;
            if (invisiBot != null)
            {
                invisiBots.Add(invisiBot);
            }
        }

        return invisiBots;
    }

    public void AddTiles(ArrayList _tiles)
    {
        tileAlarms = new List<Alarm>();

        GameObject[] grid;
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        for (int i = 0; i < grid.Length; i++)
        {
            tileAlarms.Add(grid[i].GetComponent<Alarm>());
        }
    }

    /// <summary>
    /// Rebuilds the alarm list from every GridSegment-tagged object, and expects each of them to
    /// carry the Alarm component that Update toggles.
    /// </summary>
    public void AddTiles()
    {
        tileAlarms = new List<Alarm>();

        GameObject[] grid;
        grid = GameObject.FindGameObjectsWithTag("GridSegment");
        for (int i = 0; i < grid.Length; i++)
        {
            tileAlarms.Add(grid[i].GetComponent<Alarm>());
        }
    }

    public void SetEnemyAmounts(float totalEnemys, float specialEnemys)
    {
        // For example, totalEnemys 10 and specialEnemys 3 leave 7 normal and 3 special spawns to
        // hand out.
        m_normalEnemys = totalEnemys - specialEnemys;
        m_specialEnemys = specialEnemys;

        // Levels that first introduce each special type, in the same order as
        // m_specialenemyResourcePaths.
        m_newEnemyLevels = new ArrayList { 13, 23, 33, 43, 53, 63, 73, 83, 93 };
    }

    public void AddEnemys()
    {
        // AIAgents and m_enemys are rebuilt from the Enemy tag, so this must be called after
        // enemies are spawned.
        AIAgents = GameObject.FindGameObjectsWithTag("Enemy");
        m_enemys = new List<Enemy>();
        for (int i = 0; i < AIAgents.Length; i++)
        {
            m_enemys.Add(AIAgents[i].GetComponent<Enemy>());
        }
    }

    public bool PlayerSighted()
    {
        if(lastPlayerSighting.position != lastPlayerSighting.resetPosition)
        {
            return true;
        }
        return false;
    }

    private void CalculateOrder()
    {
        List<GameObject> agents = new List<GameObject>();
        for (int i = 0; i < AIAgents.Length; i++)
        {
            agents.Add(AIAgents[i]);
        }

        GameObject m_main = null;
        List<GameObject> m_workingList = new List<GameObject>();

        int m_infiniteLoopAvoidance = 0;
        // Each pass picks the not-yet-chosen agent nearest the last sighting, and passes stop at
        // m_chaserAmount or when every agent is taken. With m_chaserAmount 2 and agents A, B and C
        // at 3, 1 and 5 units from the sighting, the first pass picks B and the second picks A, so
        // B and A get ChasePlayer.
        while(m_workingList.Count < m_chaserAmount && m_workingList.Count < AIAgents.Length)
        {
            for (int i = 0; i < agents.Count; i++)
            {
                // The first unchosen agent seeds the comparison, and any closer unchosen agent
                // then replaces it.
                if (m_main == null && !m_workingList.Contains(agents[i]))
                {
                    m_main = agents[i];
                }

                if (!m_workingList.Contains(agents[i]))
                {
                    if (Vector3.Distance(agents[i].transform.position, lastPlayerSighting.position) < Vector3.Distance(m_main.transform.position, lastPlayerSighting.position))
                    {
                        m_main = agents[i];
                    }
                }
            }
            m_workingList.Add(m_main);
            m_main = null;

            // The counter limits the loop to at most m_chaserAmount + 2 passes as a backstop to
            // the while condition.
            if (m_infiniteLoopAvoidance > m_chaserAmount)
            {
                Debug.Log("Infinate loop detected");
                break;
            }
            m_infiniteLoopAvoidance++;
        }

        for (int i = 0; i < m_workingList.Count; i++)
        {
            if (m_workingList[i] != null)
            {
                m_workingList[i].GetComponent<Enemy>().ChasePlayer();
            }
        }
    }

    /// <summary>
    /// This will determine which enemy prefab is required based on the level being loaded,
    /// it will then return the required amount depending upon the ratio of normal vs
    /// special enemys spesified in the seperate script.
    /// </summary>
    /// <returns>
    /// This returns a string that can be used to find a enemy prefab in the resources folder.
    /// </returns>
    public string SelectEnemyType()
    {
        // Returns a Resources path, with the standard robot as the fallback.
        string enemyType = m_standardEnemyResourcePath;

        // Set the maximum index for the special enemys.
        int maxIndex = 0;
        // maxIndex counts the special types unlocked so far, one per threshold passed: level 35
        // gives 3, and level 93 or above gives 9.
        if (GameControl.control.levelSelected >= 13)
        {
            maxIndex = 1;
            if (GameControl.control.levelSelected >= 23)
            {
                maxIndex = 2;
                if (GameControl.control.levelSelected >= 33)
                {
                    maxIndex = 3;
                    if (GameControl.control.levelSelected >= 43)
                    {
                        maxIndex = 4;
                        if (GameControl.control.levelSelected >= 53)
                        {
                            maxIndex = 5;
                            if (GameControl.control.levelSelected >= 63)
                            {
                                maxIndex = 6;
                                if (GameControl.control.levelSelected >= 73)
                                {
                                    maxIndex = 7;
                                    if (GameControl.control.levelSelected >= 83)
                                    {
                                        maxIndex = 8;
                                        if (GameControl.control.levelSelected >= 93)
                                        {
                                            maxIndex = 9;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Random.Range(0, 4) yields 0 to 3, so while both budgets remain each spawn has an even
        // chance of being normal or special. Once one budget is spent the other is used. When both
        // are spent, the special check matches first and a normal enemy is returned.
        if (m_normalEnemys > 0 && m_specialEnemys > 0)
        {
            if (Random.Range(0, 4) >= 2)
            {
                enemyType = GetNormalEnemy();
            }
            else
            {
                enemyType = GetSpecialEnemy(maxIndex);
            }
        }
        else if (m_specialEnemys <= 0)
        {
            enemyType = GetNormalEnemy();
        }
        else if (m_normalEnemys <= 0)
        {
            enemyType = GetSpecialEnemy(maxIndex);
        }

        return enemyType;
    }

    private string GetNormalEnemy()
    {
        // Counts down the normal budget, which can go below zero once both budgets run out.
        m_normalEnemys--;
        return m_standardEnemyResourcePath;
    }

    private string GetSpecialEnemy(int maxIndex)
    {
        int currentLevel = GameControl.control.levelSelected;
        string enemyType = string.Empty;
        m_specialEnemys--;

        // Make sure to place the new enemy on the correct level
        if (m_newEnemyLevels.Contains(currentLevel) && m_requiredEnemyNeeded)
        {
            // On an introducing level the first special spawn is that level's new type: 13 maps to
            // index 0, 23 to index 1, and so on up to 93 at index 8.
            switch (currentLevel)
            {
                case 13:
                    enemyType = m_specialenemyResourcePaths[0];
                    break;
                case 23:
                    enemyType = m_specialenemyResourcePaths[1];
                    break;
                case 33:
                    enemyType = m_specialenemyResourcePaths[2];
                    break;
                case 43:
                    enemyType = m_specialenemyResourcePaths[3];
                    break;
                case 53:
                    enemyType = m_specialenemyResourcePaths[4];
                    break;
                case 63:
                    enemyType = m_specialenemyResourcePaths[5];
                    break;
                case 73:
                    enemyType = m_specialenemyResourcePaths[6];
                    break;
                case 83:
                    enemyType = m_specialenemyResourcePaths[7];
                    break;
                case 93:
                    enemyType = m_specialenemyResourcePaths[8];
                    break;
            }
            // Later special spawns on this level fall through to the random pick.
            m_requiredEnemyNeeded = false;

        }
        else
        {
            // The integer Random.Range excludes its upper bound, so with maxIndex 3 the pick is
            // index 0, 1 or 2, covering the types introduced so far.
            enemyType = m_specialenemyResourcePaths[Random.Range(0, maxIndex)];
        }
        return enemyType;
    }
}
