/*
 * Cuts max mana by a rounded-down share, so 45 at 0.1 removes 4, and calls AddMana(0) after the
 * cap drops. It then turns on the inventory's Soulsucker state with this talent, where
 * manaRecoveryPercOnHit is available.
 */
using UnityEngine;

public class Talent_Soulsucker : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float manaDecreasePerc;
    [Range(0, 1)] public float manaRecoveryPercOnHit;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int manaToDecrease = Mathf.FloorToInt(player.statsTemp.maxMana * manaDecreasePerc);
        player.statsTemp.maxMana -= manaToDecrease;
        player.AddMana(0);

        InventoryManager inventory = SemiSingleton<InventoryManager>.Instance;
        inventory.SetSoulsuckerActive(true, this);
    }
}
