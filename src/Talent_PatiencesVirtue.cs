using UnityEngine;

public class Talent_PatiencesVirtue : Talent
{
    [Header("Game designer variables")]
    [Range(0, 1)] public float speedPercToDecrease;
    [Range(0, 1)] public float lifePercToIncrease;
    
    //adding minimun speeds and hide values
    public float minSpeed = 5f;
    public float minSpeedFake = 0.7f;
    
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        // The real speed and the fake speed both drop by the same percentage of their own value,
        // each with its own floor.
        float speedToDecrease = player.statsTemp.movementSpeed * speedPercToDecrease;
        int lifeToIncrease = Mathf.CeilToInt(player.statsTemp.maxLife * lifePercToIncrease);

        player.statsTemp.movementSpeed -= speedToDecrease;
        // set to the minimum value if it exceeds it
        if (player.statsTemp.movementSpeed < minSpeed)
        {
            player.statsTemp.movementSpeed = minSpeed;
        }

        // Life rounds up, and current life is raised by the same amount at the end.
        player.statsTemp.maxLife += lifeToIncrease;

        speedToDecrease = player.statsTemp.movementSpeedFake * speedPercToDecrease;
        player.statsTemp.movementSpeedFake -= speedToDecrease;
        // set to the minimum value if it exceeds it
        if(player.statsTemp.movementSpeedFake < minSpeedFake)
        {
            player.statsTemp.movementSpeedFake = minSpeedFake;
        }

        player.AddLife(lifeToIncrease);
    }
}
