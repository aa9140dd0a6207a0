using UnityEngine;

public class Talent_DivineBlessing : Talent
{   
    [Header("Game designer variables")]
    [Range(0, 1)] public float lifeIncreasePerc;
    [Range(0, 1)] public float spellPowerIncreasePerc;
    [Range(0, 1)] public float manaCostIncreasePerc;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        // All three increases round up; 100 life at 0.1 gives 10, and a spell cost of 7 at 0.1
        // gives 1.
        int lifeToIncrease = Mathf.CeilToInt(player.statsTemp.maxLife * lifeIncreasePerc);
        int spellPowerToIncrease = Mathf.CeilToInt(player.statsTemp.spellPower * spellPowerIncreasePerc);
        int manaCostToIncrease = Mathf.CeilToInt(player.statsTemp.spellPowerCost * manaCostIncreasePerc);

        player.statsTemp.maxLife += lifeToIncrease;
        player.statsTemp.spellPower += spellPowerToIncrease;
        player.statsTemp.spellPowerCost += manaCostToIncrease;

        // Only life is topped up by the gain; spell power and cost change the stats alone.
        player.AddLife(lifeToIncrease);
    }
}
