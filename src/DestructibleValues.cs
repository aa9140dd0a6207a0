/*
 * Holds the drop tuning for destructible props as an asset. A main roll decides whether anything
 * drops, then the result splits into potions or gold, and gold splits into coin bundles. Per-stage
 * multipliers scale the coins and potions.
 */
using UnityEngine;

public class DestructibleValues : ScriptableObject
{
    [Range(0, 1)] [Tooltip("Probabilidad de dropear.")] public float probabilityMainDrop = 0.4f;
    /// <summary>
    /// The gold share is whatever is left after the potion share, so the defaults give 0.3 potion
    /// and 0.7 gold.
    /// </summary>
    [Tooltip("Probabilidad de dropear pocion. La parte restante dropeara oro")] [Range(0, 1)] public float probabilityPotion = 0.3f;
    [Range(0, 1)] [Tooltip("Si es drop de pocion, probabilidad de dropear health. La parte restante es mana")] public float probabilityPotionHealth = 0.5f;
    /// <summary>
    /// The four gold-bundle defaults add up to exactly 1 (0.7 + 0.2 + 0.07 + 0.03), so they form a
    /// full split of the gold case. Changing one of them without adjusting the others breaks that
    /// sum.
    /// </summary>
    [Range(0, 1)] [Tooltip("Si es drop de oro, probabilidad de dropear una monedas")] public float probabilityOneCoin = 0.7f;
    [Range(0, 1)] [Tooltip("Si es drop de oro, probabilidad de dropear dos monedas")] public float probabilityTwoCoins = 0.2f;
    [Tooltip("Si es drop de oro, probabilidad de dropear tres monedas")] [Range(0, 1)] public float probabilityThreeCoins = 0.07f;
    [Range(0, 1)] [Tooltip("Si es drop de oro, probabilidad de dropear una bolsa y una moneda")] public float probabilityOneBagOneCoin = 0.03f;
    /// <summary>
    /// Coin multipliers default to 1, 3 and 7 for stages one to three, and potion multipliers to 1,
    /// 2 and 3.
    /// </summary>
    [Tooltip("Multiplicador de monedas en el STAGE 1")] public float stageOneCoinsMultiplier = 1;
    [Tooltip("Multiplicador de monedas en el STAGE 2")] public float stageTwoCoinsMultiplier = 3;
    [Tooltip("Multiplicador de monedas en el STAGE 3")] public float stageThreeCoinsMultiplier = 7;
    [Tooltip("Multiplicador de pociones en el STAGE 1")] public float stageOnePotionsMultiplier = 1;
    [Tooltip("Multiplicador de pociones en el STAGE 2")] public float stageTwoPotionsMultiplier = 2;
    [Tooltip("Multiplicador de pociones en el STAGE 3")] public float stageThreePotionsMultiplier = 3;
}
