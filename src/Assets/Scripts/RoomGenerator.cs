/*
 * Builds a single room from a chosen layout and lets the arrow keys step through layouts. The
 * generator persists across loads as a singleton, so roomType and roomVariation survive each
 * reload of "Room Setup". Update calls Build every frame, and roomBuilt makes it build only once
 * per scene. BuildRoom lays out walls and floor tiles from the room's Floor array, fifteen cells
 * to a row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class RoomGenerator : MonoBehaviour
{

	public static RoomGenerator generator;
	public int roomVariation = 0;
	public int roomType = 0;
	public bool roomBuilt = false;


	void Awake()
	{
		// Only the first generator survives. The copy in each reloaded scene destroys itself,
		// which keeps the current type and variation.
		if(generator == null) 
		{
            DontDestroyOnLoad (gameObject);
			generator = this; 
		}
		else if(generator != this) 
		{
            Destroy (gameObject); 
		}
	}
	void Build()
	{
		// Cleared by the arrow keys before a reload, so the new scene gets one build.
		if(roomBuilt == false)
		{
			Room room = null;

			switch (roomType)
			{
				case 0:
					room = new EastNorth(roomVariation);
					            Debug.Log("Room type: EastNorth, Room Variation:" + roomVariation);
					break;
				case 1:
					room = new EastSouth(roomVariation);
					            Debug.Log("Room type: EastSouth, Room Variation:" + roomVariation);
					break;
				case 2:
					room = new EastWest(roomVariation);
					            Debug.Log("Room type: EastWest, Room Variation:" + roomVariation);
					break;
				case 3:
					room = new NorthSouth(roomVariation);
					            Debug.Log("Room type: NorthSouth, Room Variation:" + roomVariation);
					break;
				case 4:
					room = new WestNorth(roomVariation);
					            Debug.Log("Room type: WestNorth, Room Variation:" + roomVariation);
					break;
				case 5:
					room = new WestSouth(roomVariation);
					            Debug.Log("Room type: WestSouth, Room Variation:" + roomVariation);
					break;
				case 6:
					room = new EastSouthWest(roomVariation);
					            Debug.Log("Room type: EastSouthWest, Room Variation:" + roomVariation);
					break;
				case 7:
					room = new EastWestNorth(roomVariation);
					            Debug.Log("Room type: EastWestNorth, Room Variation:" + roomVariation);
					break;
				case 8:
					room = new NorthEastSouth(roomVariation);
					            Debug.Log("Room type: NorthEastSouth, Room Variation:" + roomVariation);
					break;
				case 9:
					room = new NorthWestSouth(roomVariation);
					            Debug.Log("Room type: NorthWestSouth, Room Variation:" + roomVariation);
					break;
				case 10:
					room = new NorthEastSouthWest(roomVariation);
					            Debug.Log("Room type: NorthEastSouthWest, Room Variation:" + roomVariation);
					break;
				case 11:
					// Type 11 takes no variation argument.
					room = new EastEndRoom();
					break;
			}
            if(room != null)
			{
				// The Vector2 converts to a Vector3 with z equal to 0. The empty room type means
				// the end goal branch in BuildRoom never runs from here.
				BuildRoom(room, new Vector2(0, 0), string.Empty);
				roomBuilt = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	    Build();
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			// Cycles variations 0 to 2 within each type. Example: type 3 at variation 2 becomes
			// type 4 at variation 0, and type 11 wraps back to 0.
			if(roomVariation < 2)
			{
				roomVariation++;
			}
			else
			{
				roomVariation = 0;
				if(roomType < 11)
				{
					roomType++;
				}
				else
				{
					roomType = 0;
				}
			}
			roomBuilt = false;
			SceneManager.LoadScene("Room Setup");
		}

		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			if(roomVariation > 0)
			{
				roomVariation--;
			}
			else
			{
				// Moving left from variation 0 goes to variation 2 of the previous type, and type
				// 0 wraps to 11.
				roomVariation = 2;
				if(roomType > 0)
				{
					roomType--;
				}
				else
				{
					roomType = 11;
				}
			}
			roomBuilt = false;
			SceneManager.LoadScene("Room Setup");
		}
	}

	/// <summary>
	/// Walks Floor in row-major order. A value of 1 places a floor tile, 0 places a wall, and any
	/// other value leaves the cell empty.
	/// </summary>
	void BuildRoom(Room room, Vector3 pos, string roomtype)
	{
		float halfHeightOfTile = 0.7f;
		int maxWidth = 15;
		float xOffSet = 0.0f;
		float yOffSet = 0.0f;

		ArrayList list = new ArrayList();

		for(int i = 0; i < room.Floor.Length; i++)
		{
			// For an "end" room, the teleport spawns at cell m_offset, whatever that cell holds.
			if(roomtype == "end" && i == room.m_offset)
			{
				Vector3 endGoal = new Vector3(xOffSet + pos.x, 0.5f, yOffSet + pos.z) ;
                SpawnEndGoal(endGoal);
			}

            if (room.Floor[i] == 1)
            {  
				CreateTile(new Vector3(xOffSet + pos.x, 0,yOffSet + pos.z), room);
				list.Add(new Vector3(xOffSet + pos.x, halfHeightOfTile, yOffSet + pos.z));
			}
			else if (room.Floor[i] == 0)
			{
				CreateWall(new Vector3(xOffSet + pos.x, 0, yOffSet + pos.z));
			}

			xOffSet ++;

			// Each row is 15 cells wide, and rows run toward negative z. Example: i = 17 gives x =
			// 2, z = -1.
			if (xOffSet == maxWidth )
			{
				xOffSet = 0;
				yOffSet --;
			}
				
		}

	}

	void CreateTile(Vector3 tilepos, Room room)
	{
		GameObject newTile = (GameObject)Instantiate(Resources.Load("GridSegment"));
		// Translate shifts the new instance from its prefab position by this offset.
		newTile.transform.Translate(tilepos);
		room.AddTile(newTile);
	}

	void CreateWall(Vector3 tilepos)
	{
		GameObject newWall = (GameObject)Instantiate(Resources.Load("WallSegment"));
		newWall.transform.Translate(tilepos);

        newWall.gameObject.GetComponent<Wall>().SetMaterial(GameControl.control.levelSelected);
    }

    void SpawnEndGoal(Vector3 pos)
    {
        GameObject goal =(GameObject)Instantiate(Resources.Load("EndTeliport"));
        goal.transform.Translate(pos);
        // Translate uses local space by default, so it runs before the -90 degree turn. Reversing
        // the two would move the goal along rotated axes.
        goal.transform.Rotate(-90, 0, 0);

    }

    
}
