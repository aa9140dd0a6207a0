/*
 * Holds a VirtualEnemies field; Start and FillWithData have empty bodies.
 */
using UnityEngine;

public class FactoryEnemies : MonoBehaviour
{
    private VirtualEnemies _virtualEnemies;

    void Start()
    {
        
    }

    public void FillWithData()
    {
    }

    
}
