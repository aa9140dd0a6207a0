/*
 * Serializable room record holding grid size, multiplier, door flags, per-category variant indices
 * with string payloads, entity data and a respawn point.
 */
using UnityEngine;

[System.Serializable]
public class GridData
{
	public int width;
	public int height;

	public int multiplicator;

	public bool[] doors;
	public string types;

	public int[] enemyVariants;
	public string enemies;
	public int[] destructibleVariants;
	public string destructibles;
	public int[] miscellaniaBackgroundVariants;
	public string miscellaniaBackground;
	public int[] miscellaniaVariants;
	public string miscellania;
	public string entitiesData;
	public Vector3 respawnPoint;

	/// <summary>
	/// Starts every array empty rather than null, so a fresh instance has zero-length arrays.
	/// </summary>
	public GridData()
	{
		doors = new bool[0];
		enemyVariants = new int[0];
		destructibleVariants = new int[0];
		miscellaniaBackgroundVariants = new int[0];
		miscellaniaVariants = new int[0];
	}
}
