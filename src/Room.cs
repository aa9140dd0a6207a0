/*
 * Keeps a room's door slots in one flat array of width*2 + height*2 entries, ordered top, bottom,
 * left, right, and Start, SetDoors and TestDoors all rely on that layout. Start builds the array
 * when it is missing or the wrong size, and it picks a random stage and variant.
 */
using System;
using UnityEngine;

[Serializable]
public class DoorData
{
	public bool active;
	public Room room;
	public Transform spawnPos;
	public Direction doorDirection;
	public DoorData otherRoomDoor;

	public DoorData(Direction direction)
	{
		doorDirection = direction;
	}
}

public class Room : MonoBehaviour
{
	public int width;
	public int height;
	public DoorData[] doors;
	public bool visibleInMinimap = false;
	public SpriteRenderer minimapSprite;
	public int stage = 0;
	public int variant = 0;
	
	public void Start()
	{
		Direction myDir = Direction.Top;
		// Example: width 2 and height 1 give 6 slots: 0-1 Top, 2-3 Bottom, 4 Left, 5 Right. An
		// array that already has that length is kept, so its settings survive.
		if (doors == null || doors.Length != (width * 2) + (height * 2))
		{
			doors = new DoorData[(width * 2) + (height * 2)];

			for (int i = 0; i < doors.Length; i++)
			{
				if (i < width)
				{
					myDir = Direction.Top;
				}
				else if (i < (2 * width))
				{
					myDir = Direction.Bottom;
				}
				else if (i < (2 * width) + height)
				{
					myDir = Direction.Left;
				}
				else
				{
					myDir = Direction.Right;
				}

				doors[i] = new DoorData(myDir);
				doors[i].active = false;
			}
		}

		// Integer Random.Range excludes the upper bound, so each value is 0 or 1.
		stage = UnityEngine.Random.Range(0, 2);
		variant = UnityEngine.Random.Range(0, 2);
	}

	public void SetDoors(bool[] newDoors)
	{
		Direction myDir = Direction.Top;
		if (doors.Length != (width * 2) + (height * 2)) 
		{
			doors = new DoorData[(width * 2) + (height * 2)];
		}
		for (int i = 0; i < doors.Length; i++)
		{
			if (i < width)
			{
				myDir = Direction.Top;
			}
			else if (i < (2 * width))
			{
				myDir = Direction.Bottom;
			}
			else if (i < (2 * width) + height)
			{
				myDir = Direction.Left;
			}
			else
			{
				myDir = Direction.Right;
			}

			if (doors[i] == null)
			{
				doors[i] = new DoorData(myDir);
			}
			// Slots past the end of newDoors are switched off rather than keeping their old
			// values.
			if (i < newDoors.Length)
			{
				doors[i].active = newDoors[i];
			}
			else
			{
				doors[i].active = false;
			}
		}
	}

	public bool TestDoors(bool[] testDoors)
	{
		if (doors.Length != testDoors.Length)
		{
			return false;
		}

		for (int i = 0; i < doors.Length; i++)
		{
			if (doors[i].active != testDoors[i])
			{
				return false;
			}
		}

		return true;
	}

	public void ActivateDoorsRenderers()
	{
		DoorTrigger[] doors = GetComponentsInChildren<DoorTrigger>();
		for (int i = 0; i < doors.Length; i++)
		{
			doors[i].ActiveSprite();
		}
	}
}
