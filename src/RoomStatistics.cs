/*
 * Counts how often each room shape and door pattern occurs. Add looks for an entry with the same
 * width, height and active flags, then either bumps its count or appends a new entry, and it
 * increments total in both cases. Pressing F2 calls Show, which sorts the entries by count and
 * walks the first 20 in door order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Statistics : IComparable<Statistics>
{
	public int width;
	public int height;
	public bool[] active;
	public int count;

	public Statistics(int width, int height)
	{
		this.width = width;
		this.height = height;
		active = new bool[width * 2 + height * 2];
		count = 0;
	}

	/// <summary>
	/// Sorts by count in descending order, so larger counts come first; equal counts return 1,
	/// never 0.
	/// </summary>
	public int CompareTo(Statistics comparePart)
	{
		if (comparePart.count < count)
		{
			return -1;   
		}
		else
		{
			return 1;
		}
	}
}

public class RoomStatistics : Singleton<RoomStatistics>
{
	List<Statistics> roomStatistics;
	int total;
	public Room currentRoom;

	new void Awake()
	{
		base.Awake();
		roomStatistics = new List<Statistics>();
	}

	public void Add(int width, int height, bool[] active)
	{
		bool found = false;
		int pos = -1;

		for (int i = 0; i < roomStatistics.Count; i++)
		{
			if (roomStatistics[i].width == width
			 && roomStatistics[i].height == height)
			{
				found = true;
				for (int j = 0; j < roomStatistics[i].active.Length; j++)
				{					
					// One differing flag clears found, and the search moves on to the next entry.
					if (roomStatistics[i].active[j] != active[j])
					{						
						found = false;
						break;
					}
				}

				if (found)
				{
					pos = i;
				}
			}

			if (found)
			{
				break;
			}
		}

		if (found)
		{
			roomStatistics[pos].count += 1;
		}
		else
		{
			Statistics newStat = new Statistics(width, height);
			// The caller's array replaces the one the constructor made and is kept by reference,
			// so later changes to it alter this entry.
			newStat.active = active;
			newStat.count = 1;
			roomStatistics.Add(newStat);
		}

		++total;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F2))
		{
			Show();
		}
	}

	public void Show()
	{
		roomStatistics.Sort();
		string result = string.Empty;

		// Flags are read in Room's slot order: width top, width bottom, height left, height right.
		for (int i = 0; i < roomStatistics.Count && i < 20; i++)
		{
			int doorNumb = 0;
			result = string.Empty;
			for (int j = 0; j < roomStatistics[i].width; j++)
			{
				result += roomStatistics[i].active[doorNumb].ToString() + ", ";
				++doorNumb;
			}
			result = string.Empty;
			for (int j = 0; j < roomStatistics[i].width; j++)
			{
				result += roomStatistics[i].active[doorNumb].ToString() + ", ";
				++doorNumb;
			}
			result = string.Empty;
			for (int j = 0; j < roomStatistics[i].height; j++)
			{
				result += roomStatistics[i].active[doorNumb].ToString() + ", ";
				++doorNumb;
			}
			result = string.Empty;
			for (int j = 0; j < roomStatistics[i].height; j++)
			{
				result += roomStatistics[i].active[doorNumb].ToString() + ", ";
				++doorNumb;
			}
		}
	}
}
