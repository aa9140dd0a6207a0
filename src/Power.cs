/*
 * Describes a power as an asset: icon, spell flag, type, and name and description keys.
 */
using UnityEngine;

public class Power : ScriptableObject
{
    [Header("Programer variables")]
    public Sprite iconSprite;
    public bool isSpell;
    public PowerType type;
    public string nameKey, descriptionKey;
}
