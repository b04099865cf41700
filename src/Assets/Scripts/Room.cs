using System.Collections.Generic;
using UnityEngine;

public class Room {

	public Vector2 m_startPos;
	public float m_startRotation;
	public int[] Floor;
	public bool NorthExit;
	public bool EastExit;
	public bool SouthExit;
	public bool WestExit;
	public int m_offset;

	public List<GameObject> m_tiles = new List<GameObject>();
	public List<GameObject> m_walls = new List<GameObject>();


	public virtual List<GameObject> GetTiles(){
		return m_tiles;
	}
	public virtual List<GameObject> GetWalls(){
		return m_walls;
	}
	public virtual void AddTile(GameObject newTile){
		m_tiles.Add (newTile);
	}
	public virtual void AddWall(GameObject newWall){
		m_walls.Add (newWall);
	}
}
