/*
 * Serializable data holders: Variant pairs an id with a Stage, and VariantItem keeps a GameObject
 * with its ID and groupID, float x and y, grid layer and a variantId. Its constructor leaves type
 * unset.
 */
using UnityEngine;

[System.Serializable]
public class Variant
{
    public Stage stage;
    public int id;

    public Variant(int id,Stage stage)
    {
        this.stage = stage;
        this.id = id;
    }
}

[System.Serializable]
public class VariantItem
{
    public GameObject obj;
    public string ID,groupID;
    public int type;
    public float x,y;
    public GridLayer gridLayer;
    public int variantId;
    public VariantItem(GameObject obj,string ID,string groupID,float x,float y,GridLayer layer,int variantId)
    {
        this.obj = obj;
        this.ID = ID;
        this.groupID = groupID;
        this.x = x;
        this.y = y;
        this.gridLayer = layer;
        this.variantId = variantId;
    }
}
