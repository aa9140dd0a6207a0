/*
 * Gold-duplicating spell: with a chance scaled by spell power, it spawns one extra coin or coin
 * bag at the position of each coin and bag that the object pool reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spell_LuckyShot : Spell
{
    [Tooltip("Probabilidad de duplicar los objetos dropeados de oro")]
    [Range(0f, 1f)]
    public float duplicateChance;
    public Vector3 dropPositionFromParent;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------
    public override void CastSpell()
    {
        // The chance is not clamped: duplicateChance 0.5 at spellPower 2 reaches 1. Random.value
        // lies in [0, 1], so the <= test then always passes.
        float duplicateChanceTemp = duplicateChance * SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower;
        float randomValue = Random.value;

        if (randomValue <= duplicateChanceTemp)
        {
            List<Transform> listCoins = SemiSingleton<ObjectPoolManager>.Instance.GetNumberOfCoins();
            List<Transform> listBags = SemiSingleton<ObjectPoolManager>.Instance.GetNumberOfBags();
            for (int i = 0; i < listCoins.Count; i++)
            {
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, listCoins[i].position);
            }
            for (int i = 0; i < listBags.Count; i++)
            {
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.CoinBag, listBags[i].position);
            }
        }
    }

    #endregion
}
