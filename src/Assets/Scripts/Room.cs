using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Room layout on a 15x15 grid stored row-major in Floor. Build writes 0 for wall and 1 for floor,
/// and BuildCap writes 2 for nothing.
/// </summary>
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

	// Fills Floor with a room whose border is wall except the openings of the given exits; interior 0..2 = variations, 3 = OpenCenter, 4 = Square, 5 = Pillers.
	protected void Build(bool north, bool east, bool south, bool west, int interior){
		NorthExit = north;
		EastExit = east;
		SouthExit = south;
		WestExit = west;
		// Holds 225 = 15 * 15 cells, index = row * 15 + col, so row 2, col 3 is index 33.
		Floor = new int[225];
		for (int i = 0; i < Floor.Length; i++) {
			int row = i / 15;
			int col = i % 15;
			// Border cells are wall unless in an exit opening. Interior layouts only ever see rows
			// and columns 1..13.
			if (row == 0 || row == 14 || col == 0 || col == 14) {
				Floor [i] = IsOpening (row, col, north, east, south, west) ? 1 : 0;
			} else {
				Floor [i] = IsInteriorWall (row, col, interior) ? 0 : 1;
			}
		}
	}

	// Like Build, but with a room variation 0..2 (any other value counts as 0).
	protected void BuildVariation(bool north, bool east, bool south, bool west, int variation){
		Build (north, east, south, west, (variation == 1 || variation == 2) ? variation : 0);
	}

	// Fills Floor with a cap: no exits, every cell nothing (2) except the three wall cells (0) of the named edge that face an opening.
	protected void BuildCap(bool north, bool east, bool south, bool west){
		Floor = new int[225];
		for (int i = 0; i < Floor.Length; i++) {
			// Each true flag turns three border cells into wall, so two flags give six wall cells.
			Floor [i] = IsOpening (i / 15, i % 15, north, east, south, west) ? 0 : 2;
		}
	}

	// True if the border cell (row, col) is in the three-cell opening of one of the given edges.
	protected static bool IsOpening(int row, int col, bool north, bool east, bool south, bool west){
		// An opening is the middle three cells of an edge, 6..8 around the centre 7. Corners never
		// qualify.
		bool midCol = col >= 6 && col <= 8;
		bool midRow = row >= 6 && row <= 8;
		return (north && row == 0 && midCol) || (south && row == 14 && midCol)
			|| (west && col == 0 && midRow) || (east && col == 14 && midRow);
	}

	// True if the interior cell (row, col) is a wall in the given interior layout (see Build).
	protected static bool IsInteriorWall(int row, int col, int interior){
		switch (interior) {
			case 1: // four 2x2 blocks
				return (row == 3 || row == 4 || row == 10 || row == 11) && (col == 3 || col == 4 || col == 10 || col == 11);
			case 2: // one 5x5 block in the centre
				return row >= 5 && row <= 9 && col >= 5 && col <= 9;
			case 3: // OpenCenter: 4x4 blocks in the corners
				// Only interior cells reach here, so each corner block spans 1..4 or 10..13 on
				// both axes: a 4x4 block.
				return (row <= 4 || row >= 10) && (col <= 4 || col >= 10);
			case 4: // Square: ring on rows/cols 4 and 10 with a gap in the middle of each side
				// Excluding row 7 and column 7 leaves a one-cell gap in each side, e.g. (4, 7)
				// stays floor.
				return (((row == 4 || row == 10) && col >= 4 && col <= 10) || ((col == 4 || col == 10) && row >= 4 && row <= 10)) && row != 7 && col != 7;
			case 5: // Pillers: single cells at even rows and columns 2..12
				// Gives a 6x6 grid of 36 single-cell pillars.
				return row % 2 == 0 && col % 2 == 0 && row >= 2 && row <= 12 && col >= 2 && col <= 12;
			default: // all floor
				return false;
		}
	}
}
