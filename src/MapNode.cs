/*
 * A single map grid cell: position, colour, room ID, four door states that start as CanHaveDoor,
 * four neighbours, and a distance that starts at -1.
 */
using UnityEngine;

public class MapNode
{
	public Color color;
	public int roomId;
	public MapPos position;
	public bool used = false;

	public DoorStates[] doors = new DoorStates[4];
	public MapNode[] neighbours = new MapNode[4];
	public int[] roomPosition = new int[4];

	public int distance = -1;
	public Room room;

	public MapNode(int x, int y)
	{
		color = Color.black;
		position = new MapPos(x, y);

		for (int i = 0; i < doors.Length; i++)
		{
			doors[i] = DoorStates.CanHaveDoor;
		}
	}
}
