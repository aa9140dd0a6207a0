using UnityEngine;

/// <summary>
/// Only holds prefab references; arrays may be left empty in the asset, so readers must handle
/// zero-length lists.
/// </summary>
public class PrefabsToPaint : ScriptableObject      //Esto se configura las listas de prefabs que se usaran para pintar habitaciones
{
    public GameObject[] walls;
    public GameObject[] objects;
    public GameObject[] enemies;
    public GameObject[] miscellania;
    public GameObject[] miscellaniaBackground;
    public GameObject doorPrefab;
    public GameObject minimapSpritePrefab;
}
