/*
 * Serializable root that JsonUtility fills with the store's product list.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class IAPData
{

    public IAPItem[] items;
}
