/*
 * One JSON product entry, and InitializePurchasing registers its itemID and productType.
 */
using System;
using UnityEngine.Purchasing;

[Serializable]
public class IAPItem
{
    public string itemID;
    public string variableName;
    public ProductType productType;
}
