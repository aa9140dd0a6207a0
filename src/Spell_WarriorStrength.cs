/*
 * Each cast raises the player's temporary attackDamage by damageToAdd scaled by spell power and
 * rounded up, and repeated casts stack; 3 at spellPower 1.5 adds Ceil(4.5) = 5.
 */
using UnityEngine;

public class Spell_WarriorStrength : Spell
{
    [Tooltip("Suma de daño")]
    public int damageToAdd;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        int damageToAddTemp = Mathf.CeilToInt(damageToAdd * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower);
        SemiSingleton<PlayerManager>.Instance.statsTemp.attackDamage += damageToAddTemp;
    }
    #endregion
}
