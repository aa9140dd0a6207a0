/*
 * Raises max mana and attack damage by their percentages, each rounded up; 50 max mana at 0.1 adds
 * 5, and the same 5 is also granted as current mana.
 */
using UnityEngine;

public class Talent_BullyWizard : Talent
{  
    [Header("Game designer variables")]
    [Range(0, 1)] public float manaIncreasePerc;
    [Range(0, 1)] public float attackDamageIncreasePerc;

    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        int manaToIncrease = Mathf.CeilToInt(player.statsTemp.maxMana * manaIncreasePerc);
        int attackDamageToIncrease = Mathf.CeilToInt(player.statsTemp.attackDamage * attackDamageIncreasePerc);

        player.statsTemp.maxMana += manaToIncrease;
        player.statsTemp.attackDamage += attackDamageToIncrease;

        player.AddMana(manaToIncrease);
    }
}
