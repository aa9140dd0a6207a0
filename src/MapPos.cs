/*
 * Serializable pair of integer map coordinates; the constructor defaults both to zero.
 */
using System;
using UnityEngine;

[Serializable]
public struct MapPos
{
    public int x;
    public int y;

    public MapPos(int nX = 0, int nY = 0)
    {
        x = nX;
        y = nY;
    }
}
