/*
 * Wraps Unity IAP. Awake loads a product list from a Resources JSON file. If no store controller
 * exists yet, it registers each product and starts initialization with this object as the
 * listener. Each purchase reaches ProcessPurchase, which runs every handler registered for that
 * product ID. IDs that have no handler yet are queued, and Update replays them once one is added.
 * The controller and extension provider are static, so they outlive any single instance.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Handlers per product ID, run in the order they were added on each purchase of that ID.
    /// </summary>
    private Dictionary<string, List<OnPurchase>> _onPurchaseProduct;
    private IAPData data;

    /// <summary>
    /// Product IDs bought before any handler existed for them; the same ID can appear more than
    /// once and is replayed once per entry.
    /// </summary>
    List<string> _delayedPurchases;

    public static IAPManager Instance { get; set; }

    /// <summary>
    /// Static, so a later instance's Awake skips initialization once OnInitialized has stored a
    /// controller.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    private void Awake()
    {
        Instance = this;
        LoadIAPData();
        _onPurchaseProduct = new Dictionary<string, List<OnPurchase>>();
        _delayedPurchases = new List<string>();

        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    private void Update()
    {
        if (_delayedPurchases.Count > 0)
        {
            // Walks backward so RemoveAt(i) never shifts an entry not yet visited. IDs still
            // without handlers stay queued for a later frame, e.g. with queue [a, b] and handlers
            // only for b, b runs and is removed while a stays.
            for (int i = _delayedPurchases.Count - 1; i >= 0; i--)
            {
                if (_onPurchaseProduct.ContainsKey(_delayedPurchases[i]))
                {
                    List<OnPurchase> list = _onPurchaseProduct[_delayedPurchases[i]];
                    for (int j = 0; j < list.Count; j++)
                    {
                        list[j]();
                    }
                    _delayedPurchases.RemoveAt(i);
                }
            }
        }
    }

    void LoadIAPData()
    {
        // Resolves to Modular/IAPData/data under a Resources folder; Resources.Load takes the path
        // without a file extension.
        string jsonPath = Path.Combine("Modular/IAPData/", "data");
        TextAsset dataAsset = Resources.Load(jsonPath) as TextAsset;

        if (dataAsset != null)
        {
            string jsonString = dataAsset.text;
            data = JsonUtility.FromJson<IAPData>(jsonString);
        }
        else
        {
            // data stays null here, and InitializePurchasing reads data.items, so initialization
            // depends on this file loading.
            Debug.Log("IAP data not founded.");
            return;
        }
    }

    /// <summary>
    /// Appends rather than replaces, so adding the same function twice makes it run twice per
    /// purchase.
    /// </summary>
    public void AddOnPurchaseFunction(string productId, OnPurchase function)
    {
        if (_onPurchaseProduct.ContainsKey(productId))
        {
            _onPurchaseProduct[productId].Add(function);
        }
        else
        {
            List<OnPurchase> list = new List<OnPurchase>();
            list.Add(function);
            _onPurchaseProduct.Add(productId, list);
        }
    }

    void OnPurchase(string productId)
    {
        if (_onPurchaseProduct.ContainsKey(productId))
        {
            List<OnPurchase> list = _onPurchaseProduct[productId];
            for (int i = 0; i < list.Count; i++)
            {
                list[i]();
            }
        }
        else
        {
            // Queued so Update can run the handlers once one is registered for this ID.
            _delayedPurchases.Add(productId);
        }

    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every listed product is added before Initialize; UnityPurchasing then calls
        // OnInitialized or OnInitializeFailed on this listener.
        for (int i = 0; i < data.items.Length; i++)
        {
            builder.AddProduct(data.items[i].itemID, data.items[i].productType);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both are set together, and only in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProduct(string productId)
    {
        BuyProductID(productId);
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        this.OnPurchase(productId);

        // Complete tells Unity IAP the purchase is finished; handlers have already run
        // synchronously above, or the ID was queued.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

    }

    /// <summary>
    /// Reads m_StoreController without a check, so the store must have finished initializing first.
    /// </summary>
    public bool ProductHasReceipt(string productId)
    {
        Product product = m_StoreController.products.WithID(productId);
        return product.hasReceipt;
    }

    public string GetProductPrice(string productId)
    {
        Product product = m_StoreController.products.WithID(productId);
        return product.metadata.localizedPriceString;
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            return;
        }

        // A restore is requested only on iPhone and macOS players, through the Apple extension; on
        // other platforms the method does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {

            });
        }
        else
        {

        }
    }
}
