/*
 * Trades max life for drop chance and attack damage. The life loss rounds down and the damage gain
 * rounds up: 50 life at 0.15 loses 7 (7.5 floored), and 12 damage at 0.1 gains 2 (1.2 ceiled).
 * Drop chance rises by its own share without rounding, and AddLife(0) runs after the life cap
 * drops.
 */
using UnityEngine;

public class Talent_ForcedAmbition : Talent
{  
    [Header("Game designer variables")]
    [Range(0, 1)] public float lifeLossPercentage;
    [Range(0, 1)] public float dropIncreasePerc;
    [Range(0, 1)] public float damageIncreasePerc;

    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int lifeToDecrease = Mathf.FloorToInt(player.statsTemp.maxLife * lifeLossPercentage);
        float dropToIncrease = player.statsTemp.dropChance * dropIncreasePerc;
        int damageToIncrease = Mathf.CeilToInt(player.statsTemp.attackDamage * damageIncreasePerc);

        player.statsTemp.maxLife -= lifeToDecrease;
        player.statsTemp.dropChance += dropToIncrease;
        player.statsTemp.attackDamage += damageToIncrease;

        player.AddLife(0);
    }
}
