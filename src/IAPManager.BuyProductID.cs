using UnityEngine;
using UnityEngine.Purchasing;

public partial class IAPManager
{
    // Starts the purchase through the store; its result comes back in ProcessPurchase or
    // OnPurchaseFailed.
    void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID: store not initialized.");
            return;
        }

        Product product = m_StoreController.products.WithID(productId);

        if (product == null)
        {
            Debug.Log("BuyProductID: product " + productId + " not found.");
            return;
        }

        m_StoreController.InitiatePurchase(product);
    }
}
