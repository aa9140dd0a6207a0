/*
 * Activation only marks Arcane Recovery active in InventoryManager. It passes this asset so that
 * manaIncreasePerc and secondsForRegeneration travel with it.
 */
using UnityEngine;

public class Talent_ArcaneRecovery : Talent
{
    [Header("Game designer variables")]
    [Range(0f, 1f)]
    public float manaIncreasePerc;
    public float secondsForRegeneration;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void ActivateTalent()
    {
        SemiSingleton<InventoryManager>.Instance.SetArcaneRecoveryActive(true, this);
    }
    #endregion
}
