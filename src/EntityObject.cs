/*
 * Asset pairing a string ID with the prefab it stands for.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New EntityObject", menuName = "Room Editor/New Entity Object", order = 1)]
public class EntityObject : ScriptableObject
{
    public string ID;
    public GameObject prefab;
}
