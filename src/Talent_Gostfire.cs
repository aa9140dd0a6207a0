/*
 * Turns on the inventory's ghostfire flag, which InGameBossUI reads to show ghost spell icons.
 */
using UnityEngine;

public class Talent_Gostfire : Talent
{   
    public override void ActivateTalent()
    {
        InventoryManager inventory = SemiSingleton<InventoryManager>.Instance;
        inventory.SetGhostfireActive(true);
    }
}
