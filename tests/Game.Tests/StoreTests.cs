using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// The store's purchases through IAPManager and the billing stand-in, offers shown, restore.
public class StoreTests : GameTest
{
    // The card of each StoreItem (by its value) among the store's 27 entries, as FillPrices reads them.
    static readonly int[] Slots = { 2, 4, 6, 16, 18, 20, 22, 24, 26, 9, 11, 13 };

    SaveData Saved()
    {
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
    }

    [Fact]
    public void IAPManagerInitialisesWithAllTheProductsOfIAPProducts()
    {
        Boot();
        foreach (FieldInfo product in typeof(IAPProducts).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            Assert.Equal("$0.99", IAPManager.Instance.GetProductPrice((string)product.GetValue(null)));
        }
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothingAndAPaidOneAddsTheGemsAndSaves()
    {
        Boot();
        StoreUI store = OpenStore();
        int gems = SaveManager.Instance.saveData.Gems;
        string before = File.ReadAllText(Path.Combine(dataPath, "save.json"));

        store.SelectItem((int)StoreItem.Squire);
        store.btBuy.onClick.Invoke();
        EngineLoop.Step();
        Assert.Equal(gems, SaveManager.Instance.saveData.Gems);
        Assert.Equal(before, File.ReadAllText(Path.Combine(dataPath, "save.json")));
        Assert.False(UIMenuManager.Instance.cnvRewardStore.activeSelf);

        UnityPurchasing.MarkBoughtForTest(IAPProducts.SQUIRE_PACKAGE);
        store.btBuy.onClick.Invoke();
        Assert.Equal(gems + store.squireGems, Saved().Gems);
        Assert.Equal(store.squireGems, Saved().globalStats.GemsCollected);
        Assert.True(UIMenuManager.Instance.cnvRewardStore.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void OffersShowOnTheirCardsUntilThePermanentItemIsBought()
    {
        Boot();
        StoreUI store = OpenStore(StoreItem.Treasurer, StoreItem.Knight);
        StoreButton treasurer = Card(store, StoreItem.Treasurer);
        Assert.True(treasurer.pnlOffer.activeSelf);
        Assert.True(Card(store, StoreItem.Knight).pnlOffer.activeSelf);
        Assert.False(Card(store, StoreItem.Legend).pnlOffer.activeSelf);
        store.SelectItem((int)StoreItem.Knight);
        Assert.Equal("20", store.txtOfferPerc.text);

        store.SelectItem((int)StoreItem.Treasurer);
        UnityPurchasing.MarkBoughtForTest(IAPProducts.TREASURER_ITEM);
        store.btBuy.onClick.Invoke();
        Assert.True(Saved().TreasurerItemBought);
        Assert.False(treasurer.pnlOffer.activeSelf);
        Assert.True(treasurer.acquiredBacks.activeSelf);
        Assert.False(treasurer.price.gameObject.activeSelf);
        Assert.True(store.pnlAcquired.activeSelf);
        Assert.False(store.btBuy.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void PurchasesMadeWithNoStoreOpenAreRestoredByTheMenuAndDeliveredWhenTheStoreOpens()
    {
        Boot();
        UnityPurchasing.MarkBoughtForTest(IAPProducts.VISIONARY_ITEM);
        UnityPurchasing.MarkBoughtForTest(IAPProducts.KNIGHT_PACKAGE);
        IAPManager.Instance.BuyProduct(IAPProducts.VISIONARY_ITEM);
        IAPManager.Instance.BuyProduct(IAPProducts.KNIGHT_PACKAGE);
        int gems = SaveManager.Instance.saveData.Gems;

        StoreUI store = BuildMenu();
        EngineLoop.Step();
        // The menu's start sets the flag of an item whose receipt the save doesn't reflect.
        Assert.True(Saved().VisionaryItemBought);
        Assert.Equal(gems, SaveManager.Instance.saveData.Gems);
        UIMenuManager.Instance.RestorePurchases();

        UIMenuManager.Instance.OpenStores();
        EngineLoop.Step();
        Assert.Equal(gems + store.knightGems, Saved().Gems);
        NoExceptions();
    }

    static StoreButton Card(StoreUI store, StoreItem item)
    {
        return store.elementsOnEntry[Slots[(int)item]].GetComponent<StoreButton>();
    }

    /// Builds the menu and opens the store, which fills its cards at its start.
    static StoreUI OpenStore(params StoreItem[] offered)
    {
        StoreUI store = BuildMenu(offered);
        EngineLoop.Step();
        UIMenuManager.Instance.OpenStores();
        EngineLoop.Step();
        return store;
    }

    /// The main menu as its scene holds it for the store: the main camera, UIMenuManager with its
    /// Offers (the offered items at 20% each) and canvases, and the store canvas, closed, with its
    /// detail panel and its 27 entries, StoreButton cards at the slots FillPrices reads. WebTests
    /// uses it for the offers that the server sends.
    internal static StoreUI BuildMenu(params StoreItem[] offered)
    {
        GameManager.Instance.changelogPanel = new GameObject("Changelog");
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject menuObject = new GameObject("UIMenuManager");
        menuObject.SetActive(false);
        Offers offers = menuObject.AddComponent<Offers>();
        offers.itemsWithOffer = offered;
        offers.percentage = System.Array.ConvertAll(offered, item => "20");
        offers.offerImage = new Sprite[offered.Length];
        UIMenuManager menu = menuObject.AddComponent<UIMenuManager>();
        menu.cnvStore = new GameObject("cnvStore");
        menu.cnvStore.SetActive(false);
        StoreUI store = menu.cnvStore.AddComponent<StoreUI>();
        Wire(menu);

        store.offers = offers;
        store.spritesItems = new Sprite[Slots.Length];
        store.elementsOnEntry = new GameObject[27];
        for (int i = 0; i < 27; i++) store.elementsOnEntry[i] = new GameObject("Entry" + i);
        for (int item = 0; item < Slots.Length; item++)
        {
            Wire(store.elementsOnEntry[Slots[item]].AddComponent<StoreButton>()).item = (StoreItem)item;
        }
        Wire(store);
        store.pnlItemData.AddComponent<CanvasGroup>();
        store.rewardStore.imgIcon = Make<UnityEngine.UI.Image>();
        store.rewardStore.txtTitle = Make<TMPro.TextMeshProUGUI>();
        store.rewardStore.txtStatus = Make<TMPro.TextMeshProUGUI>();
        menuObject.SetActive(true);
        return store;
    }

    /// Sets each of the component's unset object fields to a new object, and each empty array of
    /// objects to that many new ones, as the scene wires them (the other test files use it too).
    internal static T Wire<T>(T component, int arrays = 0) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            System.Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component))) continue;
            if (!f.FieldType.IsArray && f.GetValue(component) == null) f.SetValue(component, New(type, f.Name));
            if (f.FieldType.IsArray && ((System.Array)f.GetValue(component)).Length == 0)
            {
                System.Array all = System.Array.CreateInstance(type, arrays);
                for (int i = 0; i < arrays; i++) all.SetValue(New(type, f.Name + i), i);
                f.SetValue(component, all);
            }
        }
        return component;
    }

    static object New(System.Type type, string name)
    {
        GameObject created = new GameObject(name);
        return type == typeof(GameObject) ? created : (object)created.AddComponent(type);
    }
}
