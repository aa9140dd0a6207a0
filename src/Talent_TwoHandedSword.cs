/*
 * Adds a share of attackSpeed to attackSpeed, capped at maxAttackSpeed, and adds a rounded-up
 * share of attack damage. attackSpeedFake is then lowered by the same percentage of its own value,
 * but not below minAttackSpeedFake. At 0.25, an attackSpeed of 8 becomes 10 and is cut to 9, and a
 * fake value of 1.2 becomes 0.9 and is raised to 1.
 */
using UnityEngine;

public class Talent_TwoHandedSword : Talent
{   
    [Header("Game designer variables")]
    [Range(0, 1)] public float attackSpeedPercToDecrease;
    [Range(0, 1)] public float attackDamagePercToIncrease;
    
    //adding maximun speeds and hide values
    public float maxAttackSpeed = 9f;
    public float minAttackSpeedFake = 1f;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        float attackSpeedToDecrease = player.statsTemp.attackSpeed * attackSpeedPercToDecrease;
        int attackDamageToIncrease = Mathf.CeilToInt(player.statsTemp.attackDamage * attackDamagePercToIncrease);

        // attackSpeedToDecrease is added here, so attackSpeed grows.
        player.statsTemp.attackSpeed += attackSpeedToDecrease;
        // set to the maximum value if it exceeds it
        if (player.statsTemp.attackSpeed > maxAttackSpeed)
        {
            player.statsTemp.attackSpeed = maxAttackSpeed;
        }

        player.statsTemp.attackDamage += attackDamageToIncrease;

        // Reused for the second stat: the share is taken from attackSpeedFake and subtracted from
        // it.
        attackSpeedToDecrease = player.statsTemp.attackSpeedFake * attackSpeedPercToDecrease;
        player.statsTemp.attackSpeedFake -= attackSpeedToDecrease;
        // set to the minimum value if it exceeds it
        if (player.statsTemp.attackSpeedFake < minAttackSpeedFake)
        {
            player.statsTemp.attackSpeedFake = minAttackSpeedFake;
        }
    }
}
