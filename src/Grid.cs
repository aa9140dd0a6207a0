/*
 * Room editor component that builds a rectangular grid of cells, tracks placed variant items by
 * category, clears them, and merges runs of identical neighbouring pieces into single stretched
 * objects. CreateRoom must run first: it sizes the grid from the room size and multiplier and
 * links each cell to up to four neighbours, which OptimizeWalls relies on. Both optimizers
 * repeatedly take the first remaining piece, grow a rectangle around it one full row or column at
 * a time, then spawn one copy sized to that rectangle. DestroyRoom destroys every cell object and
 * listed item and resets the generated flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Grid : MonoBehaviour
{
	[HideInInspector]
	public bool showHelp = true;
	public bool showGrid;
	/// <summary>
	/// Room size in room units, limited to 1..3 in the Inspector; CreateRoom multiplies it by
	/// roomSizeMutiplicator to get cell counts.
	/// </summary>
	[Range(1, 3)]
	public int roomSizeX;
	[Range(1, 3)]
	public int roomSizeY;
	public int roomSizeMutiplicator;
	public bool[] activeDoors;
	public int numCellsX;
	public int numCellsY;
	/// <summary>
	/// Each cell is one world unit, so the grid's size in units equals its cell count.
	/// </summary>
	private int cellHeight = 1;
	private int cellWidth = 1;
	public Color colorGrid;
	public Color colorGridCentral;

	public int selectedVariante;

	public int enemyVariantsSelected;
	public int miscellaneaVariantsSelected;
	public int miscellaneaBackgroundVariantsSelected;
	public int destructibleVariantsSelected;
	public Variant[] enemyVariants;
	public Variant[] miscellaneaVariants;
	public Variant[] miscellaneaBackgroundVariants;
	public Variant[] destructibleVariants;

	public List<VariantItem> variantEnemyItems = new List<VariantItem>();
	public List<VariantItem> variantDestructibleItems = new List<VariantItem>();
	public List<VariantItem> variantMiscellaneaBackgroundItems = new List<VariantItem>();
	public List<VariantItem> variantMiscellaneaItems = new List<VariantItem>();

	public GameObject doorPrefab;
	public RoomEditorEntityManager entityManager;

	public GameObject objToPaint;

	[HideInInspector]
	public float gridWidth;
	[HideInInspector]
	public float gridHeight;

	public string currentID;

	public Vector2 currentTexture;

	public bool roomGenerated;

	public Transform parentActual;
	public int layerActual;
	public int variantActual;

	public Vector2 buttonClicked;

	/// <summary>
	/// Indexed [x][y]; filled by CreateRoom or replaced wholesale by SetRoomsObjects.
	/// </summary>
	[SerializeField]
	public Cell[][] walls;
	
	public string creatorName;
	public string namePrefix;
	
	[HideInInspector]
	public Texture2D[][] entityTextures;
	
	[HideInInspector]
	public string[][] entityIds;


	public List<SceneGUIData> entityCount;
	
	/// <summary>
	/// Rebuilds the cell grid from scratch; for example roomSizeX 2, roomSizeY 1 and a multiplier
	/// of 10 give 20 by 10 cells and a 20 by 10 unit grid.
	/// </summary>
	public void CreateRoom()
	{
		numCellsX = roomSizeX * roomSizeMutiplicator;
		numCellsY = roomSizeY * roomSizeMutiplicator;

		gridWidth = cellWidth * numCellsX;
		gridHeight = cellHeight * numCellsY;

		roomGenerated = true;

		// Cells start with an empty object ID and their own grid coordinates; neighbour slots are
		// filled in a second pass because every cell must exist before it can be linked.
		walls = new Cell[numCellsX][];
		for (int i = 0; i < walls.Length; i++)
		{
			walls[i] = new Cell[numCellsY];
			for (int j = 0; j < walls[0].Length; j++)
			{
				walls[i][j] = new Cell();
				walls[i][j].objID = string.Empty;
				walls[i][j].x = i;
				walls[i][j].y = j;
                walls[i][j].neighbours = new Cell[4];
			}
		}

		for (int i = 0; i < walls.Length; i++)
		{
			for (int j = 0; j < walls[0].Length; j++)
			{
				// Neighbour slots: 2 is x-1, 3 is x+1, 0 is y-1, 1 is y+1; slots on the grid
				// border stay null.
				if (i > 0)
				{
					walls[i][j].neighbours[2] = walls[i - 1][j];
				}
				else
				{
					walls[i][j].neighbours[2] = null;
				}

				if (i < walls.Length - 1)
				{
					walls[i][j].neighbours[3] = walls[i + 1][j];
				}
				else
				{
					walls[i][j].neighbours[3] = null;
				}

				if (j > 0)
				{
					walls[i][j].neighbours[0] = walls[i][j - 1];
				}
				else
				{
					walls[i][j].neighbours[0] = null;
				}

				if (j < walls[0].Length - 1)
				{
					walls[i][j].neighbours[1] = walls[i][j + 1];
				}
				else
				{
					walls[i][j].neighbours[1] = null;
				}
			}
		}
	}

	/// <summary>
	/// Cell objects are only destroyed when a room was generated; the loops use walls[0].Length for
	/// every column, relying on the grid being rectangular.
	/// </summary>
	public void DestroyRoom()
	{
		if (roomGenerated && walls != null)
		{
			for (int i = 0; i < walls.Length; i++)
			{
				for (int j = 0; j < walls[0].Length; j++)
				{
					DestroyImmediate(walls[i][j].obj);
				}
			}
		}

		// Each item list is cleared after its objects are destroyed so it holds no references to
		// destroyed objects.
		for (int i = 0; i < variantEnemyItems.Count; i++)
		{
			DestroyImmediate(variantEnemyItems[i].obj);
		}
		variantEnemyItems.Clear();

		for (int i = 0; i < variantMiscellaneaItems.Count; i++)
		{
			DestroyImmediate(variantMiscellaneaItems[i].obj);
		}
		variantMiscellaneaItems.Clear();

		for (int i = 0; i < variantMiscellaneaBackgroundItems.Count; i++)
		{
			DestroyImmediate(variantMiscellaneaBackgroundItems[i].obj);
		}
		variantMiscellaneaBackgroundItems.Clear();

		for (int i = 0; i < variantDestructibleItems.Count; i++)
		{
			DestroyImmediate(variantDestructibleItems[i].obj);
		}
		variantDestructibleItems.Clear();
		
		roomGenerated = false;
	}

	/// <summary>
	/// Replaces the grid reference directly; neighbour links and roomGenerated are left as they
	/// are.
	/// </summary>
	public void SetRoomsObjects(Cell[][] roomsObj)
	{
		walls = roomsObj;
	}

	/// <summary>
	/// Merges background miscellanea items whose ID matches into rectangles of one variant and
	/// returns one new VariantItem per rectangle, parented under parent. The source items stay in
	/// their list and in the scene.
	/// </summary>
	public List<VariantItem> OptimizeMiscellania(Transform parent, string ID)
	{
		List<VariantItem> startList = new List<VariantItem>();
		for (int i = 0; i < variantMiscellaneaBackgroundItems.Count; i++)
		{
			if (variantMiscellaneaBackgroundItems[i].ID.Equals(ID))
				startList.Add(variantMiscellaneaBackgroundItems[i]);
		}
		List<VariantItem> allObjsList = new List<VariantItem>();
		List<VariantItem> toOptimizer = new List<VariantItem>();

		int count = 0;
		int count2 = 0;
		// The 5000 caps bound both loops; each outer pass removes at least the seed item from
		// startList.
		while (startList.Count > 0 && count < 5000)
		{
			toOptimizer.Clear();
			toOptimizer.Add(startList[0]);
			float posMaxX, posMaxY;

			bool extend = true;
			posMaxX = startList[0].x;
			posMaxY = startList[0].y;
			count2 = 0;
			// Growth step: directions 0..3 are tried in order, and one is taken only if every
			// block member has a same-variant neighbour there; after a success the loop restarts
			// from direction 0. When no direction works, extend ends false and the block is a full
			// rectangle.
			while (extend && count2 < 5000)
			{
				for (int i = 0; i < 4; i++)
				{
					extend = true;

					for (int j = 0; j < toOptimizer.Count; j++)
					{
						if (GetSameNeighbour(ID, toOptimizer[j].variantId, (int)toOptimizer[j].x, (int)toOptimizer[j].y, i, startList) == null)
						{
							extend = false;
							break;
						}
					}

					if (extend)
					{
						// Iterates downward over the members present before this step, so
						// neighbours appended at the end are not revisited, and Contains skips
						// neighbours already added by another member.
						for (int j = toOptimizer.Count - 1; j >= 0; j--)
						{
							if (!toOptimizer.Contains(GetSameNeighbour(ID, toOptimizer[j].variantId, (int)toOptimizer[j].x, (int)toOptimizer[j].y, i, startList)))
								toOptimizer.Add(GetSameNeighbour(ID, toOptimizer[j].variantId, (int)toOptimizer[j].x, (int)toOptimizer[j].y, i, startList));
						}
						break;
					}
				}
				count2++;
			}

			int minXID = -1;
			int maxXID = -1;
			int minYID = -1;
			int maxYID = -1;

			Vector2 minPos = new Vector2();
			Vector2 maxPos = new Vector2();

			// Removes the block from startList by position and variant, and records the grid
			// extremes along with the world position of the piece that set each extreme.
			for (int i = 0; i < toOptimizer.Count; i++)
			{
				for (int j = startList.Count - 1; j >= 0; j--)
				{
					if (startList[j].x == toOptimizer[i].x && startList[j].y == toOptimizer[i].y && startList[j].variantId == toOptimizer[i].variantId)
						startList.RemoveAt(j);
				}

				if (minXID == -1 || toOptimizer[i].x < minXID)
				{
					minXID = (int)toOptimizer[i].x;
					minPos.x = toOptimizer[i].obj.transform.position.x;
				}
				if (minYID == -1 || toOptimizer[i].y < minYID)
				{
					minYID = (int)toOptimizer[i].y;
					minPos.y = toOptimizer[i].obj.transform.position.y;
				}

				if (maxXID == -1 || toOptimizer[i].x > maxXID)
				{
					maxXID = (int)toOptimizer[i].x;
					maxPos.x = toOptimizer[i].obj.transform.position.x;
				}
				if (maxYID == -1 || toOptimizer[i].y > maxYID)
				{
					maxYID = (int)toOptimizer[i].y;
					maxPos.y = toOptimizer[i].obj.transform.position.y;
				}
			}

			// Cells spanned in each axis, e.g. x 2..4 and y 1..2 give 3 by 2.
			float objectSizeX = maxXID - minXID + 1;
			float objectSizeY = maxYID - minYID + 1;

			GameObject obj = Instantiate(toOptimizer[0].obj, parent);
			obj.name = toOptimizer[0].obj.name;
			// The midpoint between the extreme pieces' centres is the centre of the whole block.
			Vector3 posActual = (minPos + maxPos) / 2;
			obj.transform.position = posActual;

			if (obj.GetComponent<SpriteRenderer>() != null)
            {
				if (toOptimizer[0].obj.GetComponent<SpriteRenderer>() != null)
                {
					// For sprites whose height is not 1, the longer side becomes the width and the
					// height keeps the source sprite's height, so a 1 by 4 vertical run becomes
					// width 4 at the original height.
					if (toOptimizer[0].obj.GetComponent<SpriteRenderer>().size.y != 1)
                    {
						if (objectSizeY > objectSizeX)
                        {
							float valueAux = objectSizeY;
							objectSizeY = objectSizeX;
							objectSizeX = valueAux;
                        }
						objectSizeY = toOptimizer[0].obj.GetComponent<SpriteRenderer>().size.y;
                    }
                }
				obj.GetComponent<SpriteRenderer>().size = new Vector2(objectSizeX, objectSizeY);
			}

			if (obj.GetComponent<BoxCollider2D>() != null)
			{
				obj.GetComponent<BoxCollider2D>().size = new Vector2(objectSizeX, objectSizeY);
			}

			// The merged item keeps the first piece's group, layer and variant, with its
			// coordinates set to the new world position.
			VariantItem newVI = new VariantItem(obj, ID, toOptimizer[0].groupID, obj.transform.position.x, obj.transform.position.y, toOptimizer[0].gridLayer, toOptimizer[0].variantId);


			allObjsList.Add(newVI);
			count++;
		}


		return allObjsList;
	}

	/// <summary>
	/// Returns the item in list at the adjacent grid coordinate with the same variant, or null;
	/// direction 0 is y+1, 1 is y-1, 2 is x-1 and any other value is x+1.
	/// </summary>
	VariantItem GetSameNeighbour(string ID, int variant, int x, int y, int dir, List<VariantItem> list)
	{
		int newX = x;
		int newY = y;

		if (dir == 0)
		{
			newY++;
		}
		else if (dir == 1)
		{
			newY--;
		}
		else if (dir == 2)
		{
			newX--;
		}
		else
		{
			newX++;
		}

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].x == newX && list[i].y == newY && variant == list[i].variantId)
			{
				return list[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Merges the grid's occupied cells the same way, grouping by objID and following the neighbour
	/// links set by CreateRoom; merged copies are parented under parent, and nothing is returned or
	/// removed from the scene.
	/// </summary>
	public void OptimizeWalls(Transform parent)
	{
		List<Cell> startList = new List<Cell>();
		List<Cell> toOptimizer = new List<Cell>();
		List<Cell> allObjs = new List<Cell>();
		for (int i = 0; i < walls.Length; i++)
		{
			for (int j = 0; j < walls[0].Length; j++)
			{
				if (walls[i][j].obj != null)
				{
					startList.Add(walls[i][j]);
				}
			}
		}

		int count = 0;
		int count2 = 0;
		while (startList.Count > 0 && count < 5000)
		{
			string id = startList[0].objID;
			toOptimizer.Clear();
			toOptimizer.Add(startList[0]);

			bool extend = true;
			count2 = 0;
			while (extend && count2 < 5000)
			{
				for (int i = 0; i < 4; i++)
				{
					extend = true;

					for (int j = 0; j < toOptimizer.Count; j++)
					{
						// A neighbour counts only if it exists, has the seed's objID and is still
						// unmerged in startList.
						if (toOptimizer[j].neighbours[i] == null || !toOptimizer[j].neighbours[i].objID.Equals(id) || !startList.Contains(toOptimizer[j].neighbours[i]))
						{
							extend = false;
							break;
						}
					}

					if (extend)
					{
						for (int j = toOptimizer.Count - 1; j >= 0; j--)
						{
							if (!toOptimizer.Contains(toOptimizer[j].neighbours[i]))
								toOptimizer.Add(toOptimizer[j].neighbours[i]);
						}
						break;
					}
				}
				count2++;
			}

			int minXID = -1;
			int maxXID = -1;
			int minYID = -1;
			int maxYID = -1;

			Vector2 minPos = new Vector2();
			Vector2 maxPos = new Vector2();

			for (int i = 0; i < toOptimizer.Count; i++)
			{
				for (int j = startList.Count - 1; j >= 0; j--)
				{
					// Cells are removed by grid position only, since every cell in a block shares
					// the seed's objID.
					if (startList[j].x == toOptimizer[i].x && startList[j].y == toOptimizer[i].y)
						startList.RemoveAt(j);
				}

				if (minXID == -1 || toOptimizer[i].x < minXID)
				{
					minXID = toOptimizer[i].x;
					minPos.x = toOptimizer[i].obj.transform.position.x;
				}
				if (minYID == -1 || toOptimizer[i].y < minYID)
				{
					minYID = toOptimizer[i].y;
					minPos.y = toOptimizer[i].obj.transform.position.y;
				}

				if (maxXID == -1 || toOptimizer[i].x > maxXID)
				{
					maxXID = toOptimizer[i].x;
					maxPos.x = toOptimizer[i].obj.transform.position.x;
				}
				if (maxYID == -1 || toOptimizer[i].y > maxYID)
				{
					maxYID = toOptimizer[i].y;
					maxPos.y = toOptimizer[i].obj.transform.position.y;
				}
			}

			float objectSizeX = maxXID - minXID + 1;
			float objectSizeY = maxYID - minYID + 1;

			GameObject obj = Instantiate(toOptimizer[0].obj, parent);
			obj.name = toOptimizer[0].obj.name;
			Vector3 posActual = (maxPos + minPos) / 2;
			obj.transform.position = posActual;

			if (obj.GetComponent<SpriteRenderer>() != null)
            {
				if (toOptimizer[0].obj.GetComponent<SpriteRenderer>() != null)
                {
					if (toOptimizer[0].obj.GetComponent<SpriteRenderer>().size.y != 1)
                    {
						if (objectSizeY > objectSizeX)
                        {
							float valueAux = objectSizeY;
							objectSizeY = objectSizeX;
							objectSizeX = valueAux;
                        }
						objectSizeY = toOptimizer[0].obj.GetComponent<SpriteRenderer>().size.y;
                    }
                }
				obj.GetComponent<SpriteRenderer>().size = new Vector2(objectSizeX, objectSizeY);
			}

			if (obj.GetComponent<BoxCollider2D>() != null)
			{
				obj.GetComponent<BoxCollider2D>().size = new Vector2(objectSizeX, objectSizeY);
			}
			else if (obj.GetComponent<EdgeCollider2D>() != null)
			{
				Vector2[] points = new Vector2[2];
				points[0] = new Vector2(-objectSizeX / 2, 0);
				points[1] = new Vector2(objectSizeX / 2, 0);
				obj.GetComponent<EdgeCollider2D>().points = points;
			}
			count++;
		}
	}
}
