/*
 * Changes no stat when activated; it turns on the inventory's vampirism state and passes this
 * talent, so the inventory can read its life-loss and on-hit recovery settings.
 */
using UnityEngine;

public class Talent_Vampirism : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float lifeDecreasePerc;
    public float secondsForLifeLoss;
    [Range(0, 1)] public float lifeRecoveryPercOnHit;
    
    public override void ActivateTalent()
    {
        InventoryManager inventory = SemiSingleton<InventoryManager>.Instance;
        inventory.SetVampirismActive(true, this);
    }
}
