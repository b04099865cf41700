using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tiles and walls of a built room, read by the CollectablesHandler.
/// </summary>
public class RoomInfo : MonoBehaviour
{
    public List<GameObject> m_tiles;
    public List<GameObject> m_walls;
}
