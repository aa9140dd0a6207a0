/*
 * Named collection of entity assets, searched by ID with a linear scan that returns the first
 * match.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New EntityGroup", menuName = "Room Editor/New Entity Group", order = 1)]
public class EntityGroup : ScriptableObject
{
    public string groupID;
    public List<EntityObject> entityObjects;

    public EntityObject GetEntity(string id, bool debug = true)
    {
        for (int i = 0; i < entityObjects.Count; i++)
        {
            if (entityObjects[i].ID.Equals(id))
                return entityObjects[i];
        }
        
        // The debug flag lets callers that search many groups skip this error and report a single
        // miss themselves.
        if(debug)
            Debug.LogError($"EG - Entity Group with ID: {this.groupID} NOT FOUND! --- ENTITY ID: {id}");
        
        return null;
    }
}
