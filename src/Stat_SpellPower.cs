/*
 * Each SpellPower upgrade adds manaCostUpgrade to the player's saved spellPowerCost.
 */
using UnityEngine;

public class Stat_SpellPower : Stat
{
    [Tooltip("Porcentaje de coste de maná que sube el poder de hechizo")]
    public float manaCostUpgrade;
}
