/*
 * Moves a rounded-up share of max life into max mana: 100 life at 0.2 moves 20. AddLife(0) runs
 * after the cap drops, and the moved amount is granted as current mana.
 */
using UnityEngine;

public class Talent_DarkSacrifice : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float transferPercentage;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int quantityToTransfer = Mathf.CeilToInt(player.statsTemp.maxLife * transferPercentage);

        player.statsTemp.maxLife -= quantityToTransfer;
        player.statsTemp.maxMana += quantityToTransfer;

        player.AddLife(0);
        player.AddMana(quantityToTransfer);
    }
}
