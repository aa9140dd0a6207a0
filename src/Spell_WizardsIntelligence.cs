/*
 * Adds powerToAdd, unscaled, to the temporary spellPower, so it stacks with each cast and boosts
 * later spells that scale by spell power.
 */
using UnityEngine;

public class Spell_WizardsIntelligence : Spell
{
    [Tooltip("Suma de poder")]
    public float powerToAdd;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower += powerToAdd;
    }

    #endregion
}
