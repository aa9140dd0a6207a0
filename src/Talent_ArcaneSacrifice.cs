/*
 * Registers itself with InventoryManager. While it is active, Spell.GetRealManaCost cuts mana cost
 * by manaPercToDecrease, and GetRealLifeCost raises life cost by lifePercToIncrease, starting from
 * minValueIfZeroLife when the base life cost is 0.
 */
using UnityEngine;

public class Talent_ArcaneSacrifice : Talent
{
    [Header("Game designer variables")]
    [Range(0f, 1f)]
    public float manaPercToDecrease;
    [Range(0f, 1f)]
    public float lifePercToIncrease;
    [Tooltip("Valor sobre el que va a hacer el porcentaje de aumento de vida en caso de ser 0")]
    public int minValueIfZeroLife = 10;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void ActivateTalent()
    {
        SemiSingleton<InventoryManager>.Instance.SetArcaneSacrificeActive(true, this);
    }
    #endregion
}
