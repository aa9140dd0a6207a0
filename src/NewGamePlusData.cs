/*
 * Holds the New Game Plus scaling as an asset, in five tiers (NG+ to NG+5). Each tier has the same
 * five multipliers: enemy damage, enemy life, dropped gold, potion value and chest gold. The
 * fields have no initializers, so a newly created asset holds 0 in every multiplier until it is
 * set in the inspector. Each tier is a separate named group of fields rather than an array, so
 * adding a tier means adding five new fields under a new header. Code that picks a tier must name
 * those fields directly.
 */
using UnityEngine;

public class NewGamePlusData : ScriptableObject
{
    [Header("New Game + variables")]
    [Tooltip("NG+ multiplicador del daño del enemigo")] public float NGEnemyDamageMultiplier;
    [Tooltip("NG+ multiplicador de la vida del enemigo")] public float NGEnemyLifeMultiplier;
    [Tooltip("NG+ multiplicador del oro que se dropea")] public float NGGoldMultiplier;
    [Tooltip("NG+ multiplicador del valor de las pociones")] public float NGPotionsMultiplier;
    [Tooltip("NG+ multiplicador del oro en cofres que se dropea")] public float NGChestMultiplier;

    /// <summary>
    /// The NG+2 group repeats the NG+ field set in the same order, and so do the groups below it.
    /// </summary>
    [Header("New Game +2 variables")]
    [Tooltip("NG+2 multiplicador del daño del enemigo")] public float NG2EnemyDamageMultiplier;
    [Tooltip("NG+2 multiplicador de la vida del enemigo")] public float NG2EnemyLifeMultiplier;
    [Tooltip("NG+2 multiplicador del oro que se dropea")] public float NG2GoldMultiplier;
    [Tooltip("NG+2 multiplicador del valor de las pociones")] public float NG2PotionsMultiplier;
    [Tooltip("NG+2 multiplicador del oro en cofres que se dropea")] public float NG2ChestMultiplier;

    [Header("New Game +3 variables")]
    [Tooltip("NG+3 multiplicador del daño del enemigo")] public float NG3EnemyDamageMultiplier;
    [Tooltip("NG+3 multiplicador de la vida del enemigo")] public float NG3EnemyLifeMultiplier;
    [Tooltip("NG+3 multiplicador del oro que se dropea")] public float NG3GoldMultiplier;
    [Tooltip("NG+3 multiplicador del valor de las pociones")] public float NG3PotionsMultiplier;
    [Tooltip("NG+3 multiplicador del oro en cofres que se dropea")] public float NG3ChestMultiplier;
    /// <summary>
    /// The NG+4 group has no blank line before its header, but it belongs to the same pattern and
    /// the inspector groups it the same way.
    /// </summary>
    [Header("New Game +4 variables")]
    [Tooltip("NG+4 multiplicador del daño del enemigo")] public float NG4EnemyDamageMultiplier;
    [Tooltip("NG+4 multiplicador de la vida del enemigo")] public float NG4EnemyLifeMultiplier;
    [Tooltip("NG+4 multiplicador del oro que se dropea")] public float NG4GoldMultiplier;
    [Tooltip("NG+4 multiplicador del valor de las pociones")] public float NG4PotionsMultiplier;
    [Tooltip("NG+4 multiplicador del oro en cofres que se dropea")] public float NG4ChestMultiplier;
    [Header("New Game +5 variables")]
    [Tooltip("NG+5 multiplicador del daño del enemigo")] public float NG5EnemyDamageMultiplier;
    [Tooltip("NG+5 multiplicador de la vida del enemigo")] public float NG5EnemyLifeMultiplier;
    [Tooltip("NG+5 multiplicador del oro que se dropea")] public float NG5GoldMultiplier;
    [Tooltip("NG+5 multiplicador del valor de las pociones")] public float NG5PotionsMultiplier;
    [Tooltip("NG+5 multiplicador del oro en cofres que se dropea")] public float NG5ChestMultiplier;
}
