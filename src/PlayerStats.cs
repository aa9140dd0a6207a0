/*
 * Stores the player's stats with their starting defaults, such as 100 life, 30 mana, 50 attack
 * damage and 5.5 movement speed. Because it is a plain class marked Serializable, Unity stores it
 * inline inside whichever serialized field holds it.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerStats
{
    public int level = 2;
    public int maxLife = 100;
    public int maxMana = 30;
    public float spellPower = 1;
    public float spellPowerCost = 1;
    public int attackDamage = 50;
    public float criticalChance = 0;
    public float criticalDamage = 2;
    public float attackSpeed = 0.4f;
    public float attackSpeedFake = 1;
    public int resistance = 0;
    public int resistanceFake = 0;

    public float movementSpeed = 5.5f;
    public float movementSpeedFake = 1;
    public float goldEarnings = 1;
    public float potionsUpgrade = 1;

    public float invulnerabilityTime = 0.5f;
    public float resurrectionChance = 0;
    public float spellCost = 1;
    public float entryCost = 1;
    public float dropChance = 0.4f;
}
