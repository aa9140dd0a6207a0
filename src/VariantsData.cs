/*
 * Places a room's contents from saved layout data. For each of four categories (enemies,
 * foreground miscellanea, background miscellanea and destructibles), it picks one variant ID at
 * random from the variants whose stage flags include the current stage. It then activates a pooled
 * object for each item that carries that ID. Awake turns the game stage into a single bit flag and
 * makes the picks, and it reports found enemies, chests and other destructibles to the stats
 * manager. Start spawns everything and sets init, and later OnEnable calls spawn again. SaveData
 * fills the arrays that the picks read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One saved object placement: its pool ID, the variant it belongs to, an offset from the room
/// position, an extra vector passed to the pool, and whether it was destroyed.
/// </summary>
[Serializable]
public class ItemData
{
	public string objID; 
	public int variantID; 
	public Vector3 position; 
	public Vector3 infoVector;
	public bool destroyed;

	public ItemData()
	{ }
}

public class VariantsData : MonoBehaviour
{
	[Header("Variants")]
	public Variant[] enemyVariants;
	public Variant[] miscellaneaVariants;
	public Variant[] miscellaneaBackgroundVariants;
	public Variant[] destructibleVariants;

	[HideInInspector]
	public ItemData[] enemies;
	[HideInInspector]
	public ItemData[] miscelania;
	[HideInInspector]
	public ItemData[] miscelaniaBackground;
	[HideInInspector]
	public ItemData[] destructibles;

	Stage actualStage;
	bool init;
	/// <summary>
	/// Each picked variant ID stays -1 when no variant matches or the data is missing, and the
	/// matching spawn method then does nothing for that category.
	/// </summary>
	int randIDenemies = -1;
	int randIDmiscelania = -1;
	int randIDmiscelaniaBackground = -1;
	int randIDdestructibles = -1;
	
	void Awake()
	{
		// GetStage is treated as 1-based: stage 1 gives the bit 1 << 0 = 1, and stage 3 gives 1 <<
		// 2 = 4.
		int stage = SemiSingleton<GamePlayManager>.Instance.GetStage() - 1;
		actualStage = (Stage)(1 << stage);
		GetRandomVariant();
	}
	
	void Start()
	{
		SpawnMiscelania();
		SpawnMiscelaniaBackground();
		SpawnDestructibles();
		SpawnEnemies();
		init = true;
	}

	/// <summary>
	/// On the first enable init is still false, so only Start spawns. Enabling the room again later
	/// spawns the same picked variants without picking new ones.
	/// </summary>
	void OnEnable()
	{
		if (init)
		{
			SpawnMiscelania();
			SpawnMiscelaniaBackground();
			SpawnDestructibles();
			SpawnEnemies();
		}
	}

	void GetRandomVariant()
	{
		int count = 0;		

		if (enemies != null && enemyVariants != null)
		{
			List<int> possibleEnemyGroups = new List<int>();
			for (int i = 0; i < enemyVariants.Length; i++)
			{
				// A variant qualifies when every bit of actualStage is set in its stage mask; for
				// example, actualStage 2 matches the masks 2, 3, 6 and 7.
				if ((actualStage & enemyVariants[i].stage) == actualStage)
				{
					possibleEnemyGroups.Add(enemyVariants[i].id);
				}
			}

			if (possibleEnemyGroups.Count > 0)
			{
				// Picks evenly among the matching IDs; an ID that appears more than once in the
				// list is more likely to be picked.
				int random = UnityEngine.Random.Range(0, possibleEnemyGroups.Count);
				randIDenemies = possibleEnemyGroups[random];
				StatsManager stats = SemiSingleton<StatsManager>.Instance;
				for (int i = 0; i < enemies.Length; i++)
				{
					// Only live enemies of the picked variant count as found. The keyword checks
					// run in order, so an ID that contains several keywords counts under the first
					// match. KNIGHT IDs split on RETARD, and CANON IDs that contain WALL are
					// skipped.
					if (enemies[i].variantID == randIDenemies 
						&& !enemies[i].destroyed)
					{
						if (enemies[i].objID.Contains("ZOMBIE"))
						{
							stats.AddZombieFound();
						}
						else if (enemies[i].objID.Contains("ARCHER"))
						{
							stats.AddArcherFound();
						}
						else if (enemies[i].objID.Contains("SPEARMAN"))
						{
							stats.AddSpearmanFound();
						}
						else if (enemies[i].objID.Contains("KNIGHT"))
						{
							if (enemies[i].objID.Contains("RETARD"))
							{
								stats.AddRetardKnightFound();
							}
							else
							{
								stats.AddKnightFound();
							}
						}
						else if (enemies[i].objID.Contains("CANON") && !enemies[i].objID.Contains("WALL"))
						{
							stats.AddCanonFound();
						}
					}
				}
			}
		}

		if (miscelania != null && miscellaneaVariants != null)
		{
			List<int> possibleMiscellanea = new List<int>();

			for (int i = 0; i < miscellaneaVariants.Length; i++)
			{
				if ((actualStage & miscellaneaVariants[i].stage) == actualStage)
				{
					possibleMiscellanea.Add(miscellaneaVariants[i].id);
				}
			}

			if (possibleMiscellanea.Count > 0)
			{
				int random = UnityEngine.Random.Range(0, possibleMiscellanea.Count);
				randIDmiscelania = possibleMiscellanea[random];
			}
		}

		if (miscelaniaBackground != null && miscellaneaBackgroundVariants != null)
		{
			List<int> possibleMiscellaneaBack = new List<int>();

			for (int i = 0; i < miscellaneaBackgroundVariants.Length; i++)
			{
				if ((actualStage & miscellaneaBackgroundVariants[i].stage) == actualStage)
				{
					possibleMiscellaneaBack.Add(miscellaneaBackgroundVariants[i].id);
				}
			}

			if (possibleMiscellaneaBack.Count > 0)
			{
				int random = UnityEngine.Random.Range(0, possibleMiscellaneaBack.Count);
				randIDmiscelaniaBackground = possibleMiscellaneaBack[random];
			}
		}

		if (destructibles != null && destructibleVariants != null)
		{
			List<int> possibleDes = new List<int>();

			for (int i = 0; i < destructibleVariants.Length; i++)
			{
				if ((actualStage & destructibleVariants[i].stage) == actualStage)
				{
					possibleDes.Add(destructibleVariants[i].id);
				}
			}

			if (possibleDes.Count > 0)
			{
				int random = UnityEngine.Random.Range(0, possibleDes.Count);
				randIDdestructibles = possibleDes[random];

				// count ends as the number of live items of the picked variant that are neither
				// chests nor chains, and chests are reported separately. For example, 3 other
				// items, 1 chest and 1 chain report 3.
				count = 0;
				for (int i = 0; i < destructibles.Length; i++)
				{
					if (destructibles[i].variantID == randIDdestructibles 
						&& !destructibles[i].destroyed)
					{
						count++;

						if (destructibles[i].objID.Contains("CHEST"))
						{
							count--;
							SemiSingleton<StatsManager>.Instance.AddChestsFound();
						}
						else if (destructibles[i].objID.Contains("CHAIN"))
						{
							count--;
						}
					}
				}

				SemiSingleton<StatsManager>.Instance.AddDestructibleFound(count);
			}
		}		
	}

	/// <summary>
	/// Builds a one-line debug summary of init and the four picked IDs, for example "init: True, E:
	/// 2, MF: -1, MB: 0, D: 1".
	/// </summary>
	public string GetVariantsString()
	{
		StringBuilder stringBuilder = new StringBuilder(5);
		stringBuilder.Append("init: " + init.ToString() + ", ");
		stringBuilder.Append("E: " + randIDenemies.ToString() + ", ");
		stringBuilder.Append("MF: " + randIDmiscelania.ToString() + ", ");
		stringBuilder.Append("MB: " + randIDmiscelaniaBackground.ToString() + ", ");
		stringBuilder.Append("D: " + randIDdestructibles.ToString());
		string toReturn = stringBuilder.ToString();
		return toReturn;
	}

	void SpawnEnemies()
	{
		if (randIDenemies > -1)
		{
			GameObject temp;
			for (int i = 0; i < enemies.Length; i++)
			{
				if (enemies[i].variantID == randIDenemies
					&& !enemies[i].destroyed)
				{
					StringBuilder stringBuilder = new StringBuilder(30);

					// Enemy IDs are raised to the current difficulty. On Medium, EASY becomes
					// MEDIUM; on Hard, both EASY and MEDIUM become HARD, so X_EASY spawns as
					// X_HARD.
					if (actualStage == Stage.Medium 
						&& enemies[i].objID.Contains("EASY"))
					{
						stringBuilder.Append(enemies[i].objID);
						stringBuilder.Replace("EASY", "MEDIUM");
					}
					else if (actualStage == Stage.Hard
						&& (enemies[i].objID.Contains("EASY")
						 || enemies[i].objID.Contains("MEDIUM")))
					{
						stringBuilder.Append(enemies[i].objID);
						stringBuilder.Replace("EASY", "HARD");
						stringBuilder.Replace("MEDIUM", "HARD");
					}
					else
					{
						stringBuilder.Append(enemies[i].objID);
					}

					string objectID = stringBuilder.ToString();
					// Spawns at the room's local position plus the item offset. The item record is
					// then handed to the Activable, so the live object keeps a reference to its
					// saved record.
					temp = SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
							objectID,
							transform.localPosition + enemies[i].position,
							enemies[i].infoVector);					

					if (temp.GetComponentInChildren<Activable>() != null)
					{
						temp.GetComponentInChildren<Activable>().itemData = enemies[i];
					}
				}
			}
		}
	}

	/// <summary>
	/// Miscellanea ignore the destroyed flag and spawn for every item of the picked variant.
	/// </summary>
	void SpawnMiscelania()
	{
		if (randIDmiscelania > -1)
		{
			for (int i = 0; i < miscelania.Length; i++)
			{
				if (miscelania[i].variantID == randIDmiscelania)
				{
					SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
							miscelania[i].objID,
							transform.localPosition + miscelania[i].position,
							miscelania[i].infoVector);
				}
			}
		}
	}

	/// <summary>
	/// Works like the foreground miscellanea, but for the background set.
	/// </summary>
	void SpawnMiscelaniaBackground()
	{
		if (randIDmiscelaniaBackground > -1)
		{
			for (int i = 0; i < miscelaniaBackground.Length; i++)
			{
				if (miscelaniaBackground[i].variantID == randIDmiscelaniaBackground)
				{
					SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
							miscelaniaBackground[i].objID,
							transform.localPosition + miscelaniaBackground[i].position,
							miscelaniaBackground[i].infoVector);
				}
			}
		}
	}

	void SpawnDestructibles()
	{
		GameObject temp = null;
		if (randIDdestructibles > -1)
		{
			for (int i = 0; i < destructibles.Length; i++)
			{
				if (destructibles[i].variantID == randIDdestructibles)
				{
					// Chests spawn even when destroyed, and in that case SetOpenChest is applied;
					// other destructibles spawn only while they are not destroyed.
					if (destructibles[i].objID.Contains("CHEST"))
					{
						StringBuilder stringBuilder = new StringBuilder(30);

						// Chest sizes scale with the stage, like enemy IDs: Medium turns SMALL
						// into MEDIUM, and Hard turns SMALL or MEDIUM into BIG.
						if (actualStage == Stage.Medium
							&& destructibles[i].objID.Contains("SMALL"))
						{
							stringBuilder.Append(destructibles[i].objID);
							stringBuilder.Replace("SMALL", "MEDIUM");
						}
						else if (actualStage == Stage.Hard
							&& (destructibles[i].objID.Contains("SMALL")
							 || destructibles[i].objID.Contains("MEDIUM")))
						{
							stringBuilder.Append(destructibles[i].objID);
							stringBuilder.Replace("SMALL", "BIG");
							stringBuilder.Replace("MEDIUM", "BIG");
						}
						else
						{
							stringBuilder.Append(destructibles[i].objID);
						}

						string objectID = stringBuilder.ToString();
						if (destructibles[i].destroyed)
						{
							temp = SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
								objectID,
									transform.localPosition + destructibles[i].position,
									destructibles[i].infoVector);

							// Unlike for enemies, Activable and Chest are looked up on the root
							// object only.
							if (temp.GetComponent<Activable>() != null)
							{
								temp.GetComponent<Activable>().itemData = destructibles[i];
							}

							if (temp.GetComponent<Chest>() != null)
							{
								temp.GetComponent<Chest>().SetOpenChest();
							}
						}
						else
						{
							temp = SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
								objectID,				
								transform.localPosition + destructibles[i].position,
								destructibles[i].infoVector);

							if (temp.GetComponent<Activable>() != null)
							{
								temp.GetComponent<Activable>().itemData = destructibles[i];
							}
						}
					}
					else if (!destructibles[i].destroyed)
					{
						// A STATUE_RANDOM entry is resolved to one of six concrete statue IDs and
						// written back into the item. Later spawns of this record therefore reuse
						// the same statue.
						if (destructibles[i].objID.Equals("STATUE_RANDOM"))
						{
							int random = UnityEngine.Random.Range(0, 6);
							string objID = String.Empty;
							switch (random)
							{
								case 0:
									objID = "STATUE_COINS_COINS";
									break;
								case 1:
									objID = "STATUE_HEALTH_COINS";
									break;
								case 2:
									objID = "STATUE_HEALTH_MANA";
									break;
								case 3:
									objID = "STATUE_HEALTH_HEALTH";
									break;
								case 4:
									objID = "STATUE_MANA_MANA";
									break;
								case 5:
									objID = "STATUE_MANA_COINS";
									break;
								default:
									break;
							}

							destructibles[i].objID = objID;
						}

						temp = SemiSingleton<ObjectPoolManager>.Instance.ActivateObject(
							destructibles[i].objID,				
							transform.localPosition + destructibles[i].position,
							destructibles[i].infoVector);

						if (temp.GetComponent<Activable>() != null)
						{
							temp.GetComponent<Activable>().itemData = destructibles[i];
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the arrays by reference. The picks in Awake and the spawning in Start read them, so
	/// they must be assigned before those run for anything to appear.
	/// </summary>
	public void SaveData(ItemData[] enemies,
	                     ItemData[] miscelania,
	                     ItemData[] miscelaniaBackground,
	                     ItemData[] destructibles,
	                     Variant[] enemyVariants,
	                     Variant[] miscellaneaVariants,
	                     Variant[] miscellaneaBackgroundVariants,
	                     Variant[] destructibleVariants)
	{

		this.enemies = enemies;
		this.miscelania = miscelania;
		this.miscelaniaBackground = miscelaniaBackground;
		this.destructibles = destructibles;
		this.enemyVariants = enemyVariants; 
		this.miscellaneaVariants = miscellaneaVariants; 
		this.miscellaneaBackgroundVariants = miscellaneaBackgroundVariants;
		this.destructibleVariants = destructibleVariants;
	}
}
