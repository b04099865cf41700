/*
 * Builds a tile-based maze level at runtime from a sequence of seed pairs, then spawns the player,
 * enemies and level-type extras. Awake fixes the level size and type from the selected level.
 * Start picks the seed, places the start room at the origin and grows the maze outward through
 * exits. Growth runs either as immediate recursion through SpawnRooms and the Check methods, or
 * one room per physics step from two queues drained in FixedUpdate. When the room budget runs out,
 * open exits are capped with wall pieces. Once all rooms are built, node linking, enemy
 * registration and collectables setup run exactly once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class Generator : MonoBehaviour
{
	/// <summary>
	/// Overwritten in Awake by SetLevelFactors, so any Inspector value never reaches Start.
	/// </summary>
	public int m_size;
	/// <summary>
	/// Counts down once per built room, including wall caps, so it can drop below zero while exits
	/// are being capped.
	/// </summary>
	public int m_roomsLeft;
	/// <summary>
	/// Number of rooms built so far; indexes m_seed and is part of every room and object name.
	/// </summary>
	public int m_roomIndex;
	/// <summary>
	/// Number of SpawnRooms calls between enemy spawns, and the divisor for the enemy budget passed
	/// to EnemyControler.
	/// </summary>
	public float m_spawnrate;
	public float m_specialEnemys;
	public float m_spawnHeight;
	public GameObject m_player;
	public Light mainLight;

	private bool m_mazeBuilt;
	private bool m_mazeSetup;
	private Vector3 m_playerStartPos;
	private float m_playerStartRotation;
	/// <summary>
	/// SpawnRooms calls since the last enemy was placed, including calls rejected for an occupied
	/// position.
	/// </summary>
	private float m_spawnCount;

	/// <summary>
	/// Floor tile GameObjects only, not walls; used for node linking, enemy tiles and random
	/// placement spots.
	/// </summary>
	public ArrayList m_grid = new ArrayList ();
	public ArrayList m_rooms = new ArrayList ();
	/// <summary>
	/// Each entry is (layout choice, variant); GetNewRoom reads entry m_roomIndex, which stays
	/// below m_size because it is only called while rooms remain.
	/// </summary>
	private ArrayList m_seed;

	/// <summary>
	/// A room queued for timed building, with the side its entrance faces so it can be swapped for
	/// the matching wall piece.
	/// </summary>
	private struct RoomBuildInfo
	{
		public Room m_room;
		public Vector3 m_pos;
		public string m_wallSide;
		public RoomBuildInfo(Room room, Vector3 pos, string direction)
		{
			m_room = room;
			m_pos = pos;
			m_wallSide = direction;
		}
	}
	/// <summary>
	/// Neighbours found by the room most recently built in timed mode; only its first entry is
	/// built next.
	/// </summary>
	private List<RoomBuildInfo> m_BuildList = new List<RoomBuildInfo>();
	/// <summary>
	/// Deferred siblings, consumed from the front when m_BuildList is empty.
	/// </summary>
	private List<RoomBuildInfo> m_SecondBuildList = new List<RoomBuildInfo>();
	/// <summary>
	/// Origins of every built room; CheckLocation compares against these by exact Vector3 equality,
	/// which holds because offsets are whole multiples of m_roomSize.
	/// </summary>
	private List<Vector3> m_roomLocations = new List<Vector3> ();

	/// <summary>
	/// Serves both as the width of a room's floor grid and as the spacing between room origins.
	/// </summary>
	private int m_roomSize = 15;
	/// <summary>
	/// Rotates 1 to 4 so each built room tries its exits in a different starting direction.
	/// </summary>
	private int checkOrder;

	private ArrayList m_ghostLevels;
	private ArrayList m_darkLevels;
	private ArrayList m_explosionLevels;

	public bool buildOnUpdate;

	private CollectablesHandler m_collectablesHandler;
	private ProfilerTools _Profiler = new ProfilerTools ();

	/// <summary>
	/// Runs before Start so m_size and the level type are set before generation and
	/// SpawnLevelSpecific read them.
	/// </summary>
	void Awake ()
	{
		checkOrder = 1;
		m_ghostLevels = new ArrayList {5,15,25,35,45,55,65,75};
		m_darkLevels = new ArrayList {7,17,27,37,47,57,67,77};
		m_explosionLevels = new ArrayList {10,20,30,40,50,60,70,80,90,100};

		SetLevelFactors ();
	}

	// Use this for initialization
	void Start ()
	{
		if (GameControl.control.endlessMode) {
			m_seed = CreateRandomSeed ();
		}
		else {
			m_seed = GetSeed ();
		}
		m_roomIndex = 0;
		m_roomsLeft = m_size;
		// Example: m_size 12 with m_spawnrate 3 gives 4, the expected number of enemy spawns.
		float mazeSize = m_size / m_spawnrate;
		EnemyControler.enemyControl.SetEnemyAmounts (mazeSize, m_specialEnemys);
		GenerateMaze (m_size);
		SpawnPlayer ();

		// In recursive mode GenerateMaze has already built the whole maze, so setup runs here
		// instead of in FixedUpdate.
		if (!buildOnUpdate) {
			// Rooms still left means the layout closed before using its budget, so the Game scene
			// is reloaded; the rest of this method still runs on this call.
			if (m_roomsLeft > 0) {
				SceneManager.LoadScene ("Game");
			}
			LinkNodes ();
			EnemyControler.enemyControl.AddEnemys ();
			EnemyControler.enemyControl.AddTiles (m_grid);
			SpawnLevelSpecific ();

			GameControl.control.pickupsCollected = 0;
			m_collectablesHandler = new CollectablesHandler (m_rooms);
			m_collectablesHandler.InitialiseCollectables ();
		}
		MusicHandler.musicHandler.SetClips ();
	}

	/// <summary>
	/// Timed build: each physics step builds at most one queued room, except when the budget is
	/// spent, when all deferred entries are capped in a single step.
	/// </summary>
	void FixedUpdate ()
	{
		if (buildOnUpdate) {
			// Setting the flag here lets the setup branch below run in the same step once both
			// queues are empty.
			if (!m_mazeBuilt && m_BuildList.Count == 0 && m_SecondBuildList.Count == 0) {
				m_mazeBuilt = true;
			}
			// The head entry is built and the rest are deferred, so growth follows the newest room
			// first and backtracks through m_SecondBuildList.
			if (m_BuildList.Count > 0 && !m_mazeBuilt) {
				var buildInfo = m_BuildList [0];
				for (int i = 0; i < m_BuildList.Count; i++) {
					m_SecondBuildList.Add (m_BuildList [i]);
				}
				// Removes the head entry, which was copied in by the loop above, so it is not
				// built twice.
				m_SecondBuildList.Remove (buildInfo);
				m_BuildList.Clear ();
				// Queued entries can lose their spot before being built; SpawnRooms' own
				// CheckLocation drops those.
				SpawnRooms (buildInfo.m_room, buildInfo.m_pos);
			} else if (m_BuildList.Count == 0 && m_SecondBuildList.Count > 0) {
				if (m_roomsLeft > 0) {
					m_BuildList.Add (m_SecondBuildList [0]);
					m_SecondBuildList.RemoveAt (0);
				} else {
					for (int i = 0; i < m_SecondBuildList.Count; i++) {
						var info = m_SecondBuildList [i];
						switch (info.m_wallSide) {
							case "North":
								info.m_room = new NorthWall();
								break;
							case "East":
								info.m_room = new EastWall();
								break;
							case "South":
								info.m_room = new SouthWall();
								break;
							case "West":
								info.m_room = new WestWall();
								break;
							default:
								break;
						}
						SpawnRooms (info.m_room, info.m_pos);
					}
					m_SecondBuildList.Clear ();
				}
			}
			else if (m_BuildList.Count == 0 && m_mazeBuilt && !m_mazeSetup) {
				if (m_roomsLeft > 0) {
					SceneManager.LoadScene ("Game");
				}
				LinkNodes ();
				EnemyControler.enemyControl.AddEnemys ();
				EnemyControler.enemyControl.AddTiles (m_grid);
				SpawnLevelSpecific ();

				GameControl.control.pickupsCollected = 0;
				m_collectablesHandler = new CollectablesHandler (m_rooms);
				m_collectablesHandler.InitialiseCollectables ();
				m_mazeSetup = true;
			}
		}
	}

	/// <summary>
	/// Builds m_size*2 pairs; the first value is drawn from 0 to 6 and the second from 0 to 2,
	/// since the integer Random.Range excludes its maximum, so layout cases 7 to 9 only come from
	/// SeedData.
	/// </summary>
	ArrayList CreateRandomSeed()
	{
		ArrayList seed = new ArrayList();
		for (int i = 0; i < (m_size * 2); i++) {
			Vector2 rnd = new Vector2();
			rnd.x = Random.Range(0,7);
			rnd.y = Random.Range(0,3);
			seed.Add(rnd);
		}
		return seed;
	}

    /// <summary>
    /// Reads line levelSelected-1 of the SeedData text asset and turns each digit pair after a
    /// prefix into a seed entry.
    /// </summary>
    ArrayList GetSeed()
    {
        var txt = Resources.Load("SeedData") as TextAsset; //load the file
        var seeds = txt.text.Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        int lvl = GameControl.control.levelSelected;
        // The prefix length grows by one per extra digit in the level number: 7 for levels 1 to 9,
        // 8 for 10 to 99, 9 from 100.
        int start = 7;
        if (lvl > 9)
        {
            start++;
            if(lvl > 99)
            {
                start++;
            }
        }
        char[] letters = null;
        ArrayList result = new ArrayList();
        letters = seeds[lvl - 1].ToCharArray();
        // Digits are read two at a time, so the part after the prefix must contain only digits and
        // be of even length; digits 3102 yield (3,1) and (0,2).
        for (int i = start; i < letters.Length; i += 2)
        {
            Vector2 data = new Vector2(int.Parse(letters[i].ToString()), int.Parse(letters[i + 1].ToString()));
            result.Add(data);
        }
        return result;
    }

	/// <summary>
	/// Derives room count, special enemy count and level type from the selected level.
	/// </summary>
	private void SetLevelFactors ()
	{
		int lvl = GameControl.control.levelSelected;
		int counter = 3;
		m_size = 2;
		if (lvl > 1) {
			m_size = 3;
			if (lvl > 5) {
				m_size = 4;
				if (lvl > 8) {
					m_size = 5;
					// Above level 10 the loop gives m_size = 1 + (lvl-1)/2: counter first reaches
					// zero on the third pass, then every second pass, so level 11 gets 6 rooms and
					// level 13 gets 7.
					if (lvl > 10) {
						m_roomSize = 15;
						m_size = 1;
						for (int i = 0; i < lvl; i++) {
							counter--;
							if (counter == 0) {
								counter = 2;
								m_size++;
							}
						}
					}
				}
			}
		}

		// One extra special enemy per five levels from level 13 on.
		m_specialEnemys = 0;
		if (lvl >= 13 && lvl < 18) {
			m_specialEnemys = 1;
		} else if (lvl >= 18 && lvl < 23) {
			m_specialEnemys = 2;
		} else if (lvl >= 23 && lvl < 28) {
			m_specialEnemys = 3;
		} else if (lvl >= 28 && lvl < 33) {
			m_specialEnemys = 4;
		} else if (lvl >= 33 && lvl < 38) {
			m_specialEnemys = 5;
		} else if (lvl >= 38 && lvl < 43) {
			m_specialEnemys = 6;
		} else if (lvl >= 43 && lvl < 48) {
			m_specialEnemys = 7;
		} else if (lvl >= 48 && lvl < 53) {
			m_specialEnemys = 8;
		} else if (lvl >= 53 && lvl < 58) {
			m_specialEnemys = 9;
		} else if (lvl >= 58 && lvl < 63) {
			m_specialEnemys = 10;
		} else if (lvl >= 63 && lvl < 68) {
			m_specialEnemys = 11;
		} else if (lvl >= 68 && lvl < 73) {
			m_specialEnemys = 12;
		} else if (lvl >= 73 && lvl < 78) {
			m_specialEnemys = 13;
		} else if (lvl >= 78 && lvl < 83) {
			m_specialEnemys = 14;
		} else if (lvl >= 83 && lvl < 88) {
			m_specialEnemys = 15;
		} else if (lvl >= 88 && lvl < 93) {
			m_specialEnemys = 16;
		} else if (lvl >= 93 && lvl < 98) {
			m_specialEnemys = 17;
		} else if (lvl >= 98) {
			// Continues the same five-level step with integer division: level 98 gives 90/5 = 18.
			m_specialEnemys = (lvl - 8) / 5;
		}

		// Ghost is checked before Dark and Explosion, though the three lists share no level.
		if (m_ghostLevels.Contains (lvl)) {
			GameControl.control.levelType = "Ghost";
		} else if (m_darkLevels.Contains (lvl)) {
			GameControl.control.levelType = "Dark";
			// Needs mainLight assigned before Awake, since this runs there.
			RenderSettings.ambientIntensity = 0.2f;
			mainLight.enabled = false;
		} else if (m_explosionLevels.Contains (lvl)) {
			GameControl.control.levelType = "Explosion";
		} else {
			GameControl.control.levelType = "Normal";
		}
	}

	/// <summary>
	/// Requires a built maze, because it picks from m_grid and uses the stored player start.
	/// </summary>
	private void SpawnLevelSpecific ()
	{
		if (GameControl.control.levelType == "Dark") {
			GameObject orb = (GameObject)Instantiate (Resources.Load ("Light Orb"));
			GameObject spot = (GameObject)m_grid [Random.Range (0, m_grid.Count)];
			Vector3 pos = new Vector3 (spot.gameObject.transform.position.x, 1, spot.gameObject.transform.position.z);
			orb.transform.Translate (pos);
		}
		if (GameControl.control.levelType == "Ghost") {
			SpawnGhost (m_playerStartPos);
		}
	}

	/// <summary>
	/// Each pickup lands on a random floor tile, possibly the same tile as another.
	/// </summary>
	private void SpawnExpPickups (int amount)
	{
		for (int i = 0; i < amount; i++) {
			GameObject pickup = (GameObject)Instantiate (Resources.Load (SelectExpPickup ()));
			GameObject spot = (GameObject)m_grid [Random.Range (0, m_grid.Count)];
			Vector3 pos = new Vector3 (spot.gameObject.transform.position.x, 0f, spot.gameObject.transform.position.z);
			pickup.transform.Translate (pos);
		}
	}

	/// <summary>
	/// Thresholds on levelReached unlock tokens in order; limit n makes the first n eligible, so
	/// levelReached 20 gives limit 2 and a flares or boost token, and limit 0 leaves the flares
	/// token.
	/// </summary>
	private string SelectExpPickup ()
	{
		string result = "Collectables/Flares Upgrade Token";
		int limit = 0;
		if (GameControl.control.levelReached >= 6) {
			limit = 1;
			if (GameControl.control.levelReached >= 16) {
				limit = 2;
				if (GameControl.control.levelReached >= 26) {
					limit = 3;
					if (GameControl.control.levelReached >= 36) {
						limit = 4;
						if (GameControl.control.levelReached >= 46) {
							limit = 5;
							if (GameControl.control.levelReached >= 56) {
								limit = 6;
							}
						}
					}
				}
			}
		}
		int rnd = Random.Range (0, limit);
		switch (rnd) {
			case 0:
				result = "Collectables/Flares Upgrade Token";
				break;
			case 1:
				result = "Collectables/Boost Upgrade Token";
				break;
			case 2:
				result = "Collectables/Blink Upgrade Token";
				break;
			case 3:
				result = "Collectables/Decoy Upgrade Token";
				break;	
			case 4:
				result = "Collectables/Stun Upgrade Token";
				break;
			case 5:
				result = "Collectables/Sheild Upgrade Token";
				break;
			default:
				break;
		}
		return result;
	}

	/// <summary>
	/// Casts down from the player start, 0.7 above the floor, and needs the hit collider to carry a
	/// Fire component.
	/// </summary>
	public void StartExplosion ()
	{
		if (GameControl.control.levelType == "Explosion") {
			RaycastHit hit = new RaycastHit ();
			Physics.Raycast (m_playerStartPos, Vector3.down, out hit);
			Fire fire = hit.collider.gameObject.GetComponent<Fire> ();
			fire.SetActive (3);
		}
	}

	/// <summary>
	/// Translate offsets from the player's current position, so this is meant to run once.
	/// </summary>
	private void SpawnPlayer ()
	{
		m_player.transform.Translate (m_playerStartPos);
		m_player.transform.Rotate (0, m_playerStartRotation, 0);
		// The start teleport keeps the player's x and z and is placed at a fixed height of 0.5.
		SpawnStartTeliport (new Vector3(m_player.transform.position.x, 0.5f, m_player.transform.position.z));
	}

	private void SpawnStartTeliport (Vector3 pos)
	{
		GameObject teli = (GameObject)Instantiate (Resources.Load ("Maze/StartTeliport"));
		teli.transform.Translate (pos);
		teli.transform.Rotate (-90, 0, 0);
	}

	private void SpawnGhost (Vector3 pos)
	{
		GameObject ghost = (GameObject)Instantiate (Resources.Load ("Ghost"));
		ghost.transform.Translate (pos);
	}

	/// <summary>
	/// Floor tiles are recorded in m_grid and the room, then grouped under the room's Floor
	/// container.
	/// </summary>
	private void CreateTile (Vector3 tilepos, Room room, GameObject container, int index) 
	{
		GameObject tile = (GameObject)Instantiate (Resources.Load ("Maze/GridSegment"));
		tile.transform.Translate(tilepos);
		m_grid.Add(tile);
		room.AddTile(tile);

		tile.transform.parent = container.transform;

		tile.name = "Room " + m_roomIndex + " Floor " + index;
	}

	/// <summary>
	/// Walls get a material chosen from the selected level and are kept in the room but not in
	/// m_grid.
	/// </summary>
	private void CreateWall (Vector3 tilepos, Room room, GameObject container, int index) 
	{
		GameObject wall = (GameObject)Instantiate (Resources.Load ("Maze/WallSegment"));
		wall.transform.Translate(tilepos);
		wall.gameObject.GetComponent<Wall> ().SetMaterial (GameControl.control.levelSelected);
		room.AddWall(wall);
		wall.transform.parent = container.transform;

		wall.name = "Room " + m_roomIndex + " Wall " + index;
	}

	/// <summary>
	/// The enemy prefab comes from EnemyControler, and it patrols only the room it spawned in.
	/// </summary>
	private void SpawnEnemy (Vector3 pos, Room room, GameObject container)
	{
		string enemytype = EnemyControler.enemyControl.SelectEnemyType ();
		GameObject enemy = (GameObject)Instantiate (Resources.Load (enemytype));
		enemy.transform.Translate (pos);
		enemy.GetComponent<Enemy> ().SetPatrolRoom (room);
		enemy.transform.parent = container.transform;
	}

	/// <summary>
	/// Picks one random position from the list; the list must not be empty.
	/// </summary>
	private void SpawnPickup (ArrayList positoins, GameObject container)
	{
		int index = Random.Range (0, positoins.Count);
		Vector3 pos = (Vector3)positoins [index];

		GameObject glow = (GameObject)Instantiate (Resources.Load ("GlowStone"));
		glow.transform.Translate (pos);
		glow.transform.parent = container.transform;
		glow.name = "Room " + m_roomIndex + " Glowstone ";
	}

	private void SpawnEndGoal (Vector3 pos)
	{
		GameObject goal = (GameObject)Instantiate (Resources.Load ("Maze/EndTeliport"));
		goal.transform.Translate (pos);
		goal.transform.Rotate (-90, 0, 0);
	}

	/// <summary>
	/// The start room always sits at the origin, so its local start position is also the world
	/// position; the seed's second value picks its variant.
	/// </summary>
	void GenerateMaze (int numberofRooms)
	{
		Vector2 data = (Vector2)m_seed [m_roomIndex];

		Room room = new StartRoom ((int)data.y);

		m_playerStartPos = new Vector3 (room.m_startPos.x, 0.7f, room.m_startPos.y);
		m_playerStartRotation = room.m_startRotation;
		Vector3 roomPos = new Vector3 (0, 0, 0);
		SpawnRooms (room, roomPos);
	}

	/// <summary>
	/// Two full passes put every Node through Initilise before the first Fire; merging the loops
	/// would interleave them.
	/// </summary>
	void LinkNodes ()
	{
		for (int i = 0; i < m_grid.Count; i++) {
			GameObject obj = (GameObject)m_grid [i];
			Node node = obj.GetComponent<Node> ();
			node.Initilise ();
		}
		for (int i = 0; i < m_grid.Count; i++) {
			GameObject obj = (GameObject)m_grid [i];
			Fire fire = obj.GetComponent<Fire> ();
			fire.Initilise ();
		}
	}

	/// <summary>
	/// Builds the room if its spot is free, then tries its exits, and recursion or queuing
	/// continues from there.
	/// </summary>
	private void SpawnRooms (Room room, Vector3 roomPos)
		{
		string roomType = string.Empty;

		// The first room is "start" and the one built with one room left is "end"; with m_size 1
		// the later check overrides to "end".
		if (m_roomsLeft == m_size) { // start
			roomType = "start";
		}

		if (m_roomsLeft == 1) { // final
			roomType = "end";
		}

		m_spawnCount = m_spawnCount + 1;

		if (CheckLocation (roomPos) && m_roomsLeft <= m_size) {
			BuildRoom (room, roomPos, roomType);
			m_roomsLeft--;
			m_roomIndex++;
			// Level Generation
			if (m_roomsLeft > 0) {
				// Example: the first room tries North, East, South, West; the second starts at
				// East; the fifth starts at North again.
				switch (checkOrder) {
				case 1:
					checkOrder = 2;
					CheckNorth (room, roomPos);
					CheckEast (room, roomPos);
					CheckSouth (room, roomPos);
					CheckWest (room, roomPos);
					break;
				case 2:
					checkOrder = 3;
					CheckEast (room, roomPos);
					CheckSouth (room, roomPos);
					CheckWest (room, roomPos);
					CheckNorth (room, roomPos);
					break;
				case 3:
					checkOrder = 4;
					CheckSouth (room, roomPos);
					CheckWest (room, roomPos);
					CheckNorth (room, roomPos);
					CheckEast (room, roomPos);
					break;
				case 4:
					checkOrder = 1;
					CheckWest (room, roomPos);
					CheckNorth (room, roomPos);
					CheckEast (room, roomPos);
					CheckSouth (room, roomPos);
					break;
				default:
					break;
				}
			}
		}

	}

	/// <summary>
	/// North is +z; a room there must open South, and once the budget is gone a SouthWall closes
	/// the gap instead.
	/// </summary>
	private void CheckNorth (Room currentroom, Vector3 roomPos)
	{
		Room newRoom = null;
		if (currentroom.NorthExit) {
			Vector3 pos = roomPos;
			pos.z = pos.z + m_roomSize;
			if (CheckLocation (pos)) {
				if (m_roomsLeft > 0) {
					newRoom = GetNewRoom ("South");
				} else {
					newRoom = new SouthWall();
				}
				if (buildOnUpdate) {
					// Timed mode stores the side so FixedUpdate can still swap this for a wall if
					// the budget runs out first.
					m_BuildList.Add (new RoomBuildInfo (newRoom, pos, "South"));
				} else {
					SpawnRooms (newRoom, pos);
				}
					
			}
		}
	}

	/// <summary>
	/// East is +x, so the new room must open West.
	/// </summary>
	private void CheckEast (Room currentroom, Vector3 roomPos)
	{
		Room newRoom = null;
		if (currentroom.EastExit) {
			Vector3 pos = roomPos;
			pos.x = pos.x + m_roomSize;
			if (CheckLocation (pos)) {
				if (m_roomsLeft > 0) {
					newRoom = GetNewRoom ("West");
				} else {
					newRoom = new WestWall();
				}
				if (buildOnUpdate) {
					m_BuildList.Add (new RoomBuildInfo (newRoom, pos, "West"));
				} else {
					SpawnRooms (newRoom, pos);
				}
			}
		}
	}

	/// <summary>
	/// South is -z, so the new room must open North.
	/// </summary>
	private void CheckSouth (Room currentroom, Vector3 roomPos)
	{
		Room newRoom = null;
		if (currentroom.SouthExit) {
			Vector3 pos = roomPos;
			pos.z = pos.z - m_roomSize;
			if (CheckLocation (pos)) {
				if (m_roomsLeft > 0) {
					newRoom = GetNewRoom ("North");
				} else {
					newRoom = new NorthWall();
				}
				if (buildOnUpdate) {
					m_BuildList.Add (new RoomBuildInfo (newRoom, pos, "North"));
				} else {
					SpawnRooms (newRoom, pos);
				}
			}
		}
	}

	/// <summary>
	/// West is -x, so the new room must open East.
	/// </summary>
	private void CheckWest (Room currentroom, Vector3 roomPos)
	{
		Room newRoom = null;
		if (currentroom.WestExit) {
			Vector3 pos = roomPos;
			pos.x = pos.x - m_roomSize;
			if (CheckLocation (pos)) {
				if (m_roomsLeft > 0) {
					newRoom = GetNewRoom ("East");
				} else {
					newRoom = new EastWall();
				}
				if (buildOnUpdate) {
					m_BuildList.Add (new RoomBuildInfo (newRoom, pos, "East"));
				} else {
					SpawnRooms (newRoom, pos);
				}
			}
		}
	}

	/// <summary>
	/// Creates the room's object hierarchy, lays out its floor grid and may place one enemy.
	/// </summary>
	private void BuildRoom (Room room, Vector3 pos, string roomtype)
	{
		GameObject parent = new GameObject ("Room " + m_roomIndex);
		parent.tag = "Room";
		m_rooms.Add (parent);
		parent.AddComponent<RoomInfo> (); // RoomInfo is used by Collectable Handler.
		RoomInfo roomInfo = parent.GetComponent<RoomInfo> ();

		GameObject floorContainer = new GameObject ("Floor");
		floorContainer.transform.parent = parent.transform;

		GameObject wallContainer = new GameObject ("Walls");
		wallContainer.transform.parent = parent.transform;

		GameObject enemyContainer = new GameObject ("Enemies");
		enemyContainer.transform.parent = parent.transform;

		m_roomLocations.Add (pos);
		float x = 0;
		float z = 0;
		ArrayList spawnPoints = new ArrayList ();
		// Floor is row-major with m_roomSize cells per row and rows stepping toward -z: index 17
		// maps to x 2, z -1.
		for (int i = 0; i < room.Floor.Length; i++) {
			// The end goal uses the cell at m_offset whatever that cell holds.
			if (roomtype == "end" && i == room.m_offset) {
				Vector3 spawnPos = new Vector3 (x + pos.x, 0.5f, z + pos.z);
				SpawnEndGoal (spawnPos);
			}
			// Cells of 1 become walkable tiles and spawn points, cells of 0 become walls, and
			// other values leave the cell empty.
			if (room.Floor [i] == 1) {
				CreateTile (new Vector3 (x + pos.x, 0, z + pos.z), room, floorContainer, i);
				spawnPoints.Add (new Vector3 (x + pos.x, m_spawnHeight, z + pos.z));
			} else if (room.Floor [i] == 0) {
				CreateWall (new Vector3 (x + pos.x, 0, z + pos.z), room, wallContainer, i);
			} 
			x++;
			if (x == m_roomSize) {
				x = 0;
				z = z - 1;
			}
		}

		// An enemy needs at least one floor cell, enough SpawnRooms calls since the last one, and
		// a selected level above 2.
		if (spawnPoints.Count > 0 && m_spawnCount >= m_spawnrate && GameControl.control.levelSelected > 2) {
			int index = Random.Range (0, spawnPoints.Count);
			Vector3 spawnPosition = (Vector3)spawnPoints [index];
			SpawnEnemy (spawnPosition, room, enemyContainer);
			m_spawnCount = 0;
		}

		roomInfo.m_tiles = room.GetTiles ();
		roomInfo.m_walls = room.GetWalls ();
	}

	/// <summary>
	/// Loads a whole room prefab instead of building cells; only start and end types get a specific
	/// path.
	/// </summary>
	private void BuildRoomAlt (Room room, Vector3 pos, string roomtype)
	{
		_Profiler.StartTimer ("BuildRoom");
		string srcLoc = "Rooms/";
		if (roomtype == "end") {
			srcLoc = srcLoc + "One Entrance/EndRooms/EastEndRoom";
		} 
		if (roomtype == "start") {
			srcLoc = srcLoc + "One Entrance/StartRooms/StartRoomWest";
		}
		GameObject obj = (GameObject)Instantiate (Resources.Load (srcLoc));
		obj.transform.Translate (pos);
		
		_Profiler.EndTimer ("BuildRoom");
	}

	/// <summary>
	/// Exit names the side the new room must open toward, and the seed entry at m_roomIndex picks
	/// its layout; an unknown side returns null.
	/// </summary>
	private Room GetNewRoom (string Exit)
	{
		Vector2 data = (Vector2)m_seed [m_roomIndex];
		Room room = null;
		switch (Exit) {
		case "North":
			room = SelectNorthRoom (data);
			break;
		case "East":
			room = SelectEastRoom (data);
			break;
		case "South":
			room = SelectSouthRoom (data);
			break;
		case "West":
			room = SelectWestRoom (data);
			break;
		default:
			break;
		}
		return room;
	}

	private Room SelectNorthRoom (Vector2 seed)
	{
		Room room = null;
		// With one room left the end room facing the required side is used, ignoring the seed;
		// other seed values outside 0 to 9 return null.
		if(m_roomsLeft == 1)
		{
			room = new NorthEndRoom();
		}else{
			switch((int)seed.x){
				case 0:
					room = new NorthSouth((int)seed.y);
					break;
				case 1:
					room = new EastNorth((int)seed.y);
					break;
				case 2:
					room = new WestNorth((int)seed.y);
					break;
				case 3:
					room = new NorthWestSouth(0);
					break;
				case 4:
					room = new NorthEastSouth(0);
					break;
				case 5:
					room = new EastWestNorth(0);
					break;
				case 6:
					room = new NorthEastSouthWest((int)seed.y);
					break;
				case 7:
					room = new OpenCenter();
					break;
				case 8:
					room = new Square();
					break;
				case 9:
					room = new Pillers();
					break;
				default: 
				break;
			}
		}
		return room;
	}

	/// <summary>
	/// Same scheme as SelectNorthRoom, limited to layouts with an east opening.
	/// </summary>
	private Room SelectEastRoom (Vector2 seed)
	{
		Room room = null;
		if(m_roomsLeft == 1)
		{
			room = new EastEndRoom();
		}else{
			switch((int)seed.x){
				case 0:
					room = new EastNorth((int)seed.y);
					break;
				case 1:
					room = new EastSouth((int)seed.y);
					break;
				case 2:
					room = new EastWest((int)seed.y);
					break;
				case 3:
					room = new EastSouthWest(0);
					break;
				case 4:
					room = new NorthEastSouth(0);
					break;
				case 5:
					room = new EastWestNorth(0);
					break;
				case 6:
					room = new NorthEastSouthWest((int)seed.y);
					break;
				case 7:
					room = new OpenCenter();
					break;
				case 8:
					room = new Square();
					break;
				case 9:
					room = new Pillers();
					break;
				default: 
				break;
			}
		}
		return room;
	}

	/// <summary>
	/// Same scheme, limited to layouts with a south opening.
	/// </summary>
	private Room SelectSouthRoom (Vector2 seed)
	{
		Room room = null;
		if(m_roomsLeft == 1)
		{
			room = new SouthEndRoom();
		}else{
			switch((int)seed.x){
				case 0:
					room = new WestSouth((int)seed.y);
					break;
				case 1:
					room = new EastSouth((int)seed.y);
					break;
				case 2:
					room = new NorthSouth((int)seed.y);
					break;
				case 3:
					room = new NorthWestSouth(0);
					break;
				case 4:
					room = new NorthEastSouth(0);
					break;
				case 5:
					room = new EastSouthWest(0);
					break;
				case 6:
					room = new NorthEastSouthWest((int)seed.y);
					break;
				case 7:
					room = new OpenCenter();
					break;
				case 8:
					room = new Square();
					break;
				case 9:
					room = new Pillers();
					break;
				default: 
				break;
			}
		}
		return room;
	}

	/// <summary>
	/// Same scheme, limited to layouts with a west opening.
	/// </summary>
	private Room SelectWestRoom (Vector2 seed)
	{
		Room room = null;
		if(m_roomsLeft == 1)
		{
			room = new WestEndRoom();
		}else{
			switch((int)seed.x){
				case 0:
					room = new WestSouth((int)seed.y);
					break;
				case 1:
					room = new WestNorth((int)seed.y);
					break;
				case 2:
					room = new EastWest((int)seed.y);
					break;
				case 3:
					room = new NorthWestSouth(0);
					break;
				case 4:
					room = new EastSouthWest(0);
					break;
				case 5:
					room = new EastWestNorth(0);
					break;
				case 6:
					room = new NorthEastSouthWest((int)seed.y);
					break;
				case 7:
					room = new OpenCenter();
					break;
				case 8:
					room = new Square();
					break;
				case 9:
					room = new Pillers();
					break;
				default: 
				break;
			}
		}
		return room;
	}

	/// <summary>
	/// Returns false only when a room origin already exists at exactly this position.
	/// </summary>
	private bool CheckLocation (Vector3 pos)
	{
		if (m_roomLocations.Contains (pos))
			return false;
		else
			return true;
	}
}
