/*
 * Heals the player by lifeToHeal scaled by spell power and rounded up; lifeToHeal 20 at spellPower
 * 1.25 adds 25 life through PlayerManager.AddLife.
 */
using UnityEngine;

public class Spell_Healing : Spell
{
    public int lifeToHeal;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        int lifeToHealTemp = Mathf.CeilToInt(lifeToHeal * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower);
        SemiSingleton<PlayerManager>.Instance.AddLife(lifeToHealTemp);
    }

    #endregion
}
