/*
 * Defines the statue kinds and a destructible statue. Its Drop spawns collectables from the
 * ObjectPoolManager according to its kind, all one unit above the statue. SetInfoVector and
 * GetInfoVector treat the info vector as the statue's local scale, so a value stored through one
 * is read back by the other.
 */
using UnityEngine;

/// <summary>
/// Enum that differentiates between the different types of statues that can spawn on the map
/// </summary>
public enum StatueType
{
    Arkanis,
    Sdruvie,
    Ghalandar,
    Valquiria,
    Arcode,
    Razor
}
public class Statue : Destructible
{
    #region InspectorVariables


    /// <summary>
    /// Selects the drop table in Drop; any value outside the listed cases drops nothing.
    /// </summary>
    public StatueType type;

    #endregion
    #region VirtualMethods
    /// <summary>
    /// Method that determines which items see spawned depending on the type of the statue
    /// </summary>
    public override void Drop()
    {
        // Every item spawns at this same point, one unit above the statue.
        Vector3 dropPos = transform.position + new Vector3(0, 1, 0);
        switch (type)
        {
            // Arkanis: one mana potion.
            case StatueType.Arkanis:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.ManaPotion, dropPos);
                break;
            // Sdruvie: one mana potion and four coins.
            case StatueType.Sdruvie:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.ManaPotion, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                break;
            // Ghalandar: one mana potion and one health potion.
            case StatueType.Ghalandar:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.ManaPotion, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.HealthPotion, dropPos);
                break;
            // Valquiria: one health potion and four coins.
            case StatueType.Valquiria:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.HealthPotion, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                break;
            // Arcode: one health potion.
            case StatueType.Arcode:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.HealthPotion, dropPos);
                break;
            // Razor: one coin bag and five coins, the largest drop of the six.
            case StatueType.Razor:
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.CoinBag, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                SemiSingleton<ObjectPoolManager>.Instance.ActivateCollectable(CollectableType.Coin, dropPos);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// This method sets the scale of the statue
    /// </summary>
    /// <param name="infoVector">The new local scale</param>
    public override void SetInfoVector(Vector3 infoVector)
    {
        // Only the scale changes; position and rotation stay as they are.
        transform.localScale = infoVector;
    }

    public override Vector3 GetInfoVector()
    {
        return transform.localScale;
    }
    #endregion
}
