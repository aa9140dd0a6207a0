/*
 * Plain data holder pairing an ID, variant, layer, texture and count.
 */
using UnityEngine;

public class SceneGUIData
{
    public string ID;
    public int variant;
    public GridLayer layer;
    public Texture2D texture;
    public int count;

    public SceneGUIData()
    {

    }
}
