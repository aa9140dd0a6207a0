/*
 * Activation lowers the player's temporary maxLife by lifeDecreasePerc, calls AddLife(0) after
 * that change, and registers this asset, with its lifeRecoveryPercOnHit, in InventoryManager.
 */
using UnityEngine;

public class Talent_Bloodsucker : Talent
{
    [Range(0f, 1f)]
    [Header("Game designer variables")]
    public float lifeDecreasePerc;
    [Range(0f, 1f)]
    public float lifeRecoveryPercOnHit;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void ActivateTalent()
    {
        PlayerManager player = SemiSingleton<PlayerManager>.Instance;
        // The reduction rounds down: maxLife 100 at lifeDecreasePerc 0.25 removes 25, leaving 75.
        int lifeToDecrease = Mathf.FloorToInt(player.statsTemp.maxLife * lifeDecreasePerc);
        player.statsTemp.maxLife -= lifeToDecrease;
        player.AddLife(0);
        SemiSingleton<InventoryManager>.Instance.SetBloodsuckerActive(true, this);
    }
    #endregion
}
