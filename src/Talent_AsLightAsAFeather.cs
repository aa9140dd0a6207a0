/*
 * Activation only sets the AsLightAsAFeather flag in InventoryManager; this class has no fields,
 * so it passes no instance.
 */
using UnityEngine;

public class Talent_AsLightAsAFeather : Talent
{
    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void ActivateTalent()
    {
        SemiSingleton<InventoryManager>.Instance.SetAsLightAsAFeatherActive(true);
    }
    #endregion
}
