/*
 * Changes no stat when activated; it turns on the inventory's Sangreal state and passes in this
 * talent.
 */
using UnityEngine;

public class Talent_Sangreal : Talent
{
    [Header("Game designer variables")]
    [Tooltip("Mínimo de monedas que te spawnea al recibir daño")]
    public int minCoinsToSpawn;
    [Tooltip("Máximo de monedas que te spawnea al recibir daño")]
    public int maxCoinsToSpawn;
    [Tooltip("Mínimo de daño a recibir para spawnear las monedas mínimas")]
    public int minDamageToSpawn;
    [Tooltip("Máximo de daño a recibir para spawnear las monedas máximas")]
    public int maxDamageToSpawn;
    [Tooltip("Altura del personaje a la que spawnear las monedas")]
    public float heightToSpawn;
    
    public override void ActivateTalent()
    {
        InventoryManager inventory = SemiSingleton<InventoryManager>.Instance;
        // Passing this lets the inventory read the coin range, damage range and spawn height set
        // on this component.
        inventory.SetSangrealActive(true, this);
    }
}
