/*
 * Top-level registry of entity groups for the room editor. It finds a group by its ID, or finds an
 * entity by searching every group in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEntityManager", menuName = "Room Editor/New Entity Manager", order = 1)]
public class RoomEditorEntityManager : ScriptableObject
{
    public List<EntityGroup> entityGroups;

    public EntityGroup GetGroup(string groupID)
    {
        for (int i = 0; i < entityGroups.Count; i++)
        {
            if(entityGroups[i].groupID.Equals(groupID))
                return entityGroups[i];
        }
        
        Debug.LogError($"EM - Entity Group with ID: {groupID} NOT FOUND!");
        return null;
    }

    public EntityObject GetEntity(string ID)
    {
        for (int i = 0; i < entityGroups.Count; i++)
        {
            // Group lookups run silently so a miss logs one error here, and on a duplicate ID the
            // first group in the list wins.
            EntityObject entity = entityGroups[i].GetEntity(ID, false);

            if (entity != null)
                return entity;
        }
        
        Debug.LogError($"EM - Entity Object with ID: {ID} NOT FOUND!");
        return null;
    }
}
