/*
 * Reveals the whole minimap when cast; Spell exempts this type from the spellPowerCost multiplier.
 */
using UnityEngine;

public class Spell_GodsVision : Spell
{
    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        SemiSingleton<MiniMapManager>.Instance.ShowAllMinimap();
    }

    #endregion
}
