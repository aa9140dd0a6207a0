/*
 * Raises movementSpeed by its percentage and caps it at maxSpeed: 8 at 0.2 gives 9.6, which is
 * lowered to 9.2. movementSpeedFake rises by the same percentage of its own value and has no cap.
 */
using UnityEngine;

public class Talent_TheRunner : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float speedPercToIncrease;
    
    public float maxSpeed = 9.2f;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        float speedToIncrease = player.statsTemp.movementSpeed * speedPercToIncrease;
        player.statsTemp.movementSpeed += speedToIncrease;

        // set to the maximum value if it exceeds it
        if(player.statsTemp.movementSpeed > maxSpeed)
        {
            player.statsTemp.movementSpeed = maxSpeed;
        }

        speedToIncrease = player.statsTemp.movementSpeedFake * speedPercToIncrease;
        player.statsTemp.movementSpeedFake += speedToIncrease;
    }
}
