using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Son objetos que pueden ser destruimos por el sword o anvil.
/// </summary>
public class Activable : Parseable
{
    public bool isDeath;

    public ItemData itemData;

    /// <summary>
    /// Revived every time the object is re-enabled, so a pooled instance starts alive again.
    /// </summary>
    private void OnEnable()
    {
        isDeath = false;
    }

    /// <summary>
    /// Base version ignores the hit and reports false; subclasses override to react to the sword.
    /// </summary>
    public virtual bool CollidedWithSword (int damage, int directionOfPlayer, bool critical)
    {
        return false;
    }
}
