/*
 * Base class for castable powers. It turns the designer-set mana and life costs into real costs:
 * each is scaled by the player's temporary spellCost and, except for GodsVision and
 * WizardsIntelligence, by spellPowerCost, then adjusted when the Arcane Sacrifice talent is
 * active. CanCastSpell tests current mana against that real cost. Subclasses override CastSpell to
 * apply the effect. The getters recompute costs from the current PlayerManager on every call, so
 * realManaCost and realLifeCost hold only the latest result.
 */
using UnityEngine;

public class Spell : Power
{
    [Header("Game designer variables")]
    public float timeToCast; //segundos para castear
    public float timeCooldown; //segundos que tarda en recargar el hechizo
    public int manaCost;
    public int lifeCost;
    public Sprite iconShorcut;

    PlayerManager _player;
    int realManaCost;
    int realLifeCost;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------

    public void Start()
    {
        // Start fills the cost fields once, but the getters below recompute them, so later changes
        // to statsTemp still take effect.
        _player = SemiSingleton<PlayerManager>.Instance;
        realManaCost = (int)(manaCost * _player.statsTemp.spellCost);
        if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
        {
            realManaCost = (int)(realManaCost * _player.statsTemp.spellPowerCost);
        }
        realLifeCost = (int)(lifeCost * _player.statsTemp.spellCost);
        if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
        {
            realLifeCost = (int)(realLifeCost * _player.statsTemp.spellPowerCost);
        }
    }

    /// <summary>
    /// Returns false when there is no PlayerManager, and true with no cost check while inTesting.
    /// Otherwise it compares current mana with GetRealManaCost. No mana is deducted here.
    /// </summary>
    public bool CanCastSpell()
    {
        _player = SemiSingleton<PlayerManager>.Instance;
        if (_player != null)
        {
            if (_player.inTesting)
            {
                return true;
            }

            realManaCost = Mathf.FloorToInt(manaCost * _player.statsTemp.spellCost);
            if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
            {
                realManaCost = Mathf.FloorToInt(realManaCost * _player.statsTemp.spellPowerCost);
            }

            realLifeCost = (int)(lifeCost * _player.statsTemp.spellCost);
            if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
            {
                realLifeCost = (int)(realLifeCost * _player.statsTemp.spellPowerCost);
            }
            // GetRealManaCost includes the Arcane Sacrifice discount, so that talent can let a
            // cast pass that would otherwise fail.
            if (_player.GetMana() >= GetRealManaCost())
            {
                return true;
            }
            else
            {
                // The shortfall message goes to the boss UI on boss levels and to the normal
                // in-game UI otherwise.
                if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
                {
                    SemiSingleton<InGameBossUI>.Instance.NoEnoughMana();
                }
                else
                {
                    SemiSingleton<InGameUI>.Instance.NoEnoughMana();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Empty in the base; each subclass supplies the effect.
    /// </summary>
    public virtual void CastSpell()
    {
    }

    /// <summary>
    /// Example: manaCost 20, spellCost 0.5 and spellPowerCost 1.25 give Floor(10) = 10, then
    /// Floor(12.5) = 12.
    /// </summary>
    public int GetRealManaCost()
    {
        _player = SemiSingleton<PlayerManager>.Instance;
        InventoryManager inventoryManager = SemiSingleton<InventoryManager>.Instance;
        realManaCost = Mathf.FloorToInt(manaCost * _player.statsTemp.spellCost);
        if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
        {
            realManaCost = Mathf.FloorToInt(realManaCost * _player.statsTemp.spellPowerCost);
        }

        if (inventoryManager.GetArcaneSacrificeActive())
        {
            // The discount rounds up, so manaPercToDecrease 0.25 on 12 removes Ceil(3) = 3,
            // returning 9; at a percentage of 1 the cost reaches 0.
            realManaCost -= Mathf.CeilToInt(inventoryManager.GetArcaneSacrifice().manaPercToDecrease * realManaCost);
        }

        return realManaCost;
    }

    public int GetRealLifeCost()
    {
        _player = SemiSingleton<PlayerManager>.Instance;
        InventoryManager inventoryManager = SemiSingleton<InventoryManager>.Instance;
        realLifeCost = (int)(lifeCost * _player.statsTemp.spellCost);
        if (type != PowerType.GodsVision && type != PowerType.WizardsIntelligence)
        {
            realLifeCost = (int)(realLifeCost * _player.statsTemp.spellPowerCost);
        }

        if (inventoryManager.GetArcaneSacrificeActive())
        {
            // A zero life cost would stay zero under a percentage, so it is first replaced by
            // minValueIfZeroLife. With the default 10 and lifePercToIncrease 0.5 the cost becomes
            // 10 + Floor(5) = 15.
            if (realLifeCost == 0)
            {
                realLifeCost = inventoryManager.GetArcaneSacrifice().minValueIfZeroLife;
            }
            realLifeCost += Mathf.FloorToInt(realLifeCost * inventoryManager.GetArcaneSacrifice().lifePercToIncrease);
        }

        return realLifeCost;
    }
    #endregion
}
