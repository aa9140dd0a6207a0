/*
 * Restores mana by manaToTransfer scaled by spell power and rounded up; manaToTransfer 15 at
 * spellPower 1.5 gives Ceil(22.5) = 23 mana.
 */
using UnityEngine;

public class Spell_ManaTransfusion : Spell
{
    public int manaToTransfer;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        int manaToTransferTemp = Mathf.CeilToInt(manaToTransfer * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower);
        SemiSingleton<PlayerManager>.Instance.AddMana(manaToTransferTemp);
    }

    #endregion
}
