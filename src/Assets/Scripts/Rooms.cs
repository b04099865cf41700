/*
 * Declares one Room subclass per layout, and each constructor only calls a Room builder with the
 * edges to open and the interior to use. The four booleans are read in north, east, south, west
 * order, as the class names show: EastSouth passes (false, true, true, false). Rooms with a
 * variation argument pass it on to BuildVariation. OpenCenter, Square and Pillers call Build with
 * fixed interiors 3, 4 and 5, and the end rooms call Build with interior 0 and then set m_offset.
 * Caps call BuildCap with only the closed edge set.
 */
using UnityEngine;

// Room layouts used by Generator and RoomGenerator. The int is the interior variation 0..2 (see Room.Build).

public class StartRoom : Room {
	public StartRoom(int variation){
		// Only the start room also sets where the player begins and which way they face, in
		// m_startPos and m_startRotation, after its layout is built.
		BuildVariation (true, true, true, true, variation);
		m_startPos = new Vector2 (7, -2);
		m_startRotation = 180;
	}
}

public class EastNorth : Room {
	public EastNorth(int variation){ BuildVariation (true, true, false, false, variation); }
}

public class EastSouth : Room {
	public EastSouth(int variation){ BuildVariation (false, true, true, false, variation); }
}

public class EastWest : Room {
	public EastWest(int variation){ BuildVariation (false, true, false, true, variation); }
}

public class NorthSouth : Room {
	public NorthSouth(int variation){ BuildVariation (true, false, true, false, variation); }
}

public class WestNorth : Room {
	public WestNorth(int variation){ BuildVariation (true, false, false, true, variation); }
}

public class WestSouth : Room {
	public WestSouth(int variation){ BuildVariation (false, false, true, true, variation); }
}

public class EastSouthWest : Room {
	public EastSouthWest(int variation){ BuildVariation (false, true, true, true, variation); }
}

public class EastWestNorth : Room {
	public EastWestNorth(int variation){ BuildVariation (true, true, false, true, variation); }
}

public class NorthEastSouth : Room {
	public NorthEastSouth(int variation){ BuildVariation (true, true, true, false, variation); }
}

public class NorthWestSouth : Room {
	public NorthWestSouth(int variation){ BuildVariation (true, false, true, true, variation); }
}

public class NorthEastSouthWest : Room {
	public NorthEastSouthWest(int variation){ BuildVariation (true, true, true, true, variation); }
}

public class OpenCenter : Room {
	/// <summary>
	/// Takes no variation; the interior number is fixed and lies past the 0..2 range that the
	/// variation rooms pass.
	/// </summary>
	public OpenCenter(){ Build (true, true, true, true, 3); }
}

public class Square : Room {
	public Square(){ Build (true, true, true, true, 4); }
}

public class Pillers : Room {
	public Pillers(){ Build (true, true, true, true, 5); }
}

// End rooms: one exit, open interior, the exit portal on the centre cell.

public class NorthEndRoom : Room {
	public NorthEndRoom(){ Build (true, false, false, false, 0); m_offset = 112; }
}

public class EastEndRoom : Room {
	public EastEndRoom(){ Build (false, true, false, false, 0); m_offset = 112; }
}

public class SouthEndRoom : Room {
	public SouthEndRoom(){ Build (false, false, true, false, 0); m_offset = 112; }
}

public class WestEndRoom : Room {
	public WestEndRoom(){ Build (false, false, false, true, 0); m_offset = 112; }
}

// Caps: close an opening of a neighbouring room with three wall cells on the named edge.

public class NorthWall : Room {
	public NorthWall(){ BuildCap (true, false, false, false); }
}

public class EastWall : Room {
	public EastWall(){ BuildCap (false, true, false, false); }
}

public class SouthWall : Room {
	public SouthWall(){ BuildCap (false, false, true, false); }
}

public class WestWall : Room {
	public WestWall(){ BuildCap (false, false, false, true); }
}
