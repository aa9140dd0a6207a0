/*
 * Activation only marks Advanced Medicine active in InventoryManager. It passes this asset so that
 * lifeIncreasePerc and secondsForRegeneration travel with it.
 */
using UnityEngine;

public class Talent_AdvancedMedicine : Talent
{
    [Header("Game designer variables")]
    [Range(0f, 1f)]
    public float lifeIncreasePerc;
    public float secondsForRegeneration;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void ActivateTalent()
    {
        SemiSingleton<InventoryManager>.Instance.SetAdvancedMedicineActive(true, this);
    }
    #endregion
}
