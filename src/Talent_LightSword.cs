/*
 * Lowers attackSpeed by attackSpeedPercToIncrease, but not below minAttackSpeed, and lowers attack
 * damage by a rounded-up share: 1.0 at 0.2 becomes 0.8, while 0.11 at 0.2 becomes 0.088 and is
 * raised to 0.1. attackSpeedFake instead rises by the same percentage and has no limit.
 */
using UnityEngine;

public class Talent_LightSword : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float attackSpeedPercToIncrease;
    [Range(0, 1)] public float attackDamagePercToDecrease;
    
    /// <summary>
    /// Floor applied to attackSpeed after the reduction.
    /// </summary>
    public float minAttackSpeed = 0.1f;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        float attackSpeedToDecrease = player.statsTemp.attackSpeed * attackSpeedPercToIncrease;
        int attackDamageToDecrease = Mathf.CeilToInt(player.statsTemp.attackDamage * attackDamagePercToDecrease);

        player.statsTemp.attackSpeed -= attackSpeedToDecrease;
        // set to the minimum value if it exceeds it
        if (player.statsTemp.attackSpeed < minAttackSpeed)
        {
            player.statsTemp.attackSpeed = minAttackSpeed;
        }

        player.statsTemp.attackDamage -= attackDamageToDecrease;

        // The percentage is applied to attackSpeedFake's own value, not to the amount taken from
        // attackSpeed.
        attackSpeedToDecrease = player.statsTemp.attackSpeedFake * attackSpeedPercToIncrease;
        player.statsTemp.attackSpeedFake += attackSpeedToDecrease;
    }
}
