/*
 * Moves a rounded-up share of max mana into max life, so 40 mana at 0.25 moves 10. AddMana(0) runs
 * after the mana cap drops, and the moved amount is granted as current life.
 */
using UnityEngine;

public class Talent_GrailsPower : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float transferPercentage;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int quantityToTransfer = Mathf.CeilToInt(player.statsTemp.maxMana * transferPercentage);

        player.statsTemp.maxMana -= quantityToTransfer;
        player.statsTemp.maxLife += quantityToTransfer;

        player.AddMana(0);
        player.AddLife(quantityToTransfer);
    }
}
