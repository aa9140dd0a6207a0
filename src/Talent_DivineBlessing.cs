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
        // Only the life gain rounds up to a whole number; 100 life at 0.1 gives 10. Spell power
        // and cost are multipliers that rise by their own percentage; a cost of 1 at 0.1 gives 1.1.
        int lifeToIncrease = Mathf.CeilToInt(player.statsTemp.maxLife * lifeIncreasePerc);
        float spellPowerToIncrease = player.statsTemp.spellPower * spellPowerIncreasePerc;
        float manaCostToIncrease = player.statsTemp.spellPowerCost * manaCostIncreasePerc;

        player.statsTemp.maxLife += lifeToIncrease;
        player.statsTemp.spellPower += spellPowerToIncrease;
        player.statsTemp.spellPowerCost += manaCostToIncrease;

        // Only life is topped up by the gain; spell power and cost change the stats alone.
        player.AddLife(lifeToIncrease);
    }
}
