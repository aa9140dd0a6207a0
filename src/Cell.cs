/*
 * Serializable grid cell that starts empty, with coordinates -1,-1 and four null neighbour slots.
 */
using UnityEngine;

[System.Serializable]
public class Cell
{
    public GameObject obj;
    public string objID;
    public int x,y;
    public Cell[] neighbours;

    public Cell()
    {
        obj = null;
        objID = string.Empty;
        x = -1;
        y = -1;
        neighbours = new Cell[4];
    }
}
