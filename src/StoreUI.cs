/*
 * Drives an in-game store screen that lists one-off items, gem packages and potion sets sold
 * through IAPManager. It shows a detail panel for the selected entry and grants the goods when a
 * purchase completes. Awake registers one callback per product with IAPManager; each callback
 * updates the save data in SaveManager, saves to the cloud, opens the reward store and redraws the
 * panel and card labels. Start, and OnEnable on later openings, refresh the player name, prestige
 * badge, prices and offer tags, then run AnimateEntry, a coroutine that pops the cards in one at a
 * time. OnDisable cancels every running tween and resets every card transform so the next opening
 * starts from a known pose. All these steps read the elementsOnEntry array, much of it by fixed
 * index, so its order in the scene is part of the contract.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using TMPro;

public class StoreUI : MonoBehaviour
{
    /// <summary>
    /// Each gem amount below is both printed on its card and added to saveData.Gems on purchase, so
    /// changing one value changes the label and the reward together.
    /// </summary>
    [Header("Game designer variables")]
    public int apprenticeGems = 100;
    public int squireGems = 500;
    public int explorerGems = 2000;
    public int knightGems = 5000;
    public int guardianGems = 10000;
    public int legendGems = 50000;
    /// <summary>
    /// Potion set sizes: shown as plain numbers on the cards, as "x" plus the count in the detail
    /// panel (for example "x50" for the medium set), and added to saveData.EpicPotions on purchase.
    /// </summary>
    public int potionsSmall = 10;
    public int potionsMedium = 50;
    public int potionsBig = 100;

    [Header("Entry Animation")]
    public float entryScaleTime = 0.1f;
    public float entryRotationTime = 0.15f;

    [Header("Programer variables")]
    public Sprite[] spritesItems = null;
    /// <summary>
    /// colorItemsText colours the description and extra text of the three one-off items;
    /// colorPackagesText colours them for gem packages and potion sets.
    /// </summary>
    public Color colorItemsText;
    public Color colorPackagesText;

    /// <summary>
    /// Int value of the StoreItem shown in the detail panel; -1 means nothing is selected.
    /// FillItemData compares against it to ignore a repeat tap on the card already shown.
    /// </summary>
    private int _itemSelected = -1;

    /// <summary>
    /// Detail panel for the selected entry; FillItemData fades it through its CanvasGroup, so that
    /// component must be present.
    /// </summary>
    public GameObject pnlItemData = null;
    public TextMeshProUGUI txtTitle = null;
    public TextMeshProUGUI txtAditional = null;
    public Image imgIcon = null;
    public TextMeshProUGUI txtPrice = null;
    public TextMeshProUGUI txtDescription = null;
    public Button btBuy = null;
    /// <summary>
    /// Shown in place of the detail panel while nothing is selected; the two are always toggled as
    /// a pair.
    /// </summary>
    public GameObject txtInfoRight = null;
    /// <summary>
    /// Every element animated on entry. FillPrices reads StoreButton components at fixed indices
    /// (2, 4 and 6 for one-off items, 9, 11 and 13 for potion sets, 16 to 26 even for gem
    /// packages), so reordering this array changes which product each label describes.
    /// </summary>
    public GameObject[] elementsOnEntry = null;
    /// <summary>
    /// Starting scale of the detail panel's pop-in. With the default 10, the panel shrinks from ten
    /// times its size to 1 over fillTime seconds while fading from alpha 0 to 1.
    /// </summary>
    public float fillScaleInit = 10f;
    public float fillTime = 0.5f;
    [Header("Fill Data Animation")]
    public LeanTweenType fillEaseType = LeanTweenType.easeOutBack;
    /// <summary>
    /// Receives the icon, title and extra text of the selected entry from FillItemData.
    /// </summary>
    public RewardStoreUI rewardStore;
    public TextMeshProUGUI txtPlayerName;
    public GameObject pnlAcquired;
    /// <summary>
    /// Only its world y position is read: during AnimateEntry, cards above it get the gold particle
    /// burst.
    /// </summary>
    public GameObject scrollPos;
    /// <summary>
    /// Prestige badge, shown only when the saved prestige is above 0.
    /// </summary>
    public Image imgPrestige;
    public TextMeshProUGUI txtOfferPerc;
    public Image imgOffer;
    /// <summary>
    /// Shown together when the selected item has an offer. They are hidden otherwise, and also when
    /// a one-off item that has an offer is already owned.
    /// </summary>
    public GameObject[] elementsDataWithOffer;
    /// <summary>
    /// Supplies itemsWithOffer plus the parallel percentage and offerImage arrays; the index found
    /// in itemsWithOffer is used to read the other two.
    /// </summary>
    public Offers offers;

    /// <summary>
    /// Set in Start. Every purchase callback looks it up itself when it is null, since Awake
    /// registers them before Start has run.
    /// </summary>
    private SaveManager _saveManager;
    /// <summary>
    /// Set at the end of Start. The first OnEnable happens before Start and does nothing; every
    /// later enable runs the full refresh.
    /// </summary>
    private bool _init = false;
    /// <summary>
    /// Set through SetComingFromInfo. When true at the next enable, the entry animation is skipped
    /// once and the flag is cleared.
    /// </summary>
    private bool _comingFromInfo = false;
    /// <summary>
    /// Handle of the latest AnimateEntry run, so OnDisable can stop it.
    /// </summary>
    private Coroutine _lastRoutine;

    public LeanTweenType entryEaseType;
    /// <summary>
    /// A single particle system, moved to each qualifying card in turn during AnimateEntry.
    /// </summary>
    public ParticleSystem goldParticles;

    /// <summary>
    /// Registers one purchase callback per IAP product; together they cover all twelve products
    /// sold here. The callbacks may run before Start has cached _saveManager, which is why each
    /// fetches it when null.
    /// </summary>
    private void Awake()
    {
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.TREASURER_ITEM, OnTreasurerItemBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.VISIONARY_ITEM, OnVisionaryItemBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.BOOK_OF_LEGENDS_ITEM, OnBookOfLegendsBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.APPRENTICE_PACKAGE, OnApprenticePackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.SQUIRE_PACKAGE, OnSquirePackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.EXPLORER_PACKAGE, OnExplorerPackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.KNIGHT_PACKAGE, OnKnightPackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.GUARDIAN_PACKAGE, OnGuardianPackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.LEGEND_PACKAGE, OnLegendPackageBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.POTIONS_SMALL_SET, OnPotionsSmallSetBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.POTIONS_MEDIUM_SET, OnPotionsMediumSetBought);
        IAPManager.Instance.AddOnPurchaseFunction(IAPProducts.POTIONS_BIG_SET, OnPotionsBigSetBought);
    }
    /// <summary>
    /// First-time setup: restores or clears the selection, fills the header and card labels, then
    /// starts the entry animation. OnEnable repeats the same steps on every later opening.
    /// </summary>
    void Start()
    {
        // The current selection and panel are kept only when returning from the hero screen. Any
        // other way in shows the placeholder text and resets _itemSelected to -1.
        if (!SemiSingleton<UIMenuManager>.Instance.GetComingFromMyHero())
        {
            txtInfoRight.SetActive(true);
            pnlItemData.SetActive(false);
            _itemSelected = -1;
        }
        // Cleared at once so the flag affects only this opening.
        SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(false);

        // Must come before FillPrices, which reads the save data through this field.
        _saveManager = Singleton<SaveManager>.Instance;


        txtPlayerName.text = _saveManager.saveData.HeroName;

        // Prestige 0 hides the badge. Values 1 to 5 pick the sprite at the same index, and 6 or
        // more reuse index 5. For example, prestige 3 shows spritesPrestiges[3] and prestige 9
        // shows spritesPrestiges[5].
        if (_saveManager.saveData.Prestige > 0)
        {
            imgPrestige.gameObject.SetActive(true);
            if (_saveManager.saveData.Prestige < 6)
            {
                imgPrestige.sprite = SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[_saveManager.saveData.Prestige];
            }
            else
            {
                imgPrestige.sprite = SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[5];
            }
        }
        else
        {
            imgPrestige.gameObject.SetActive(false);
        }

        FillPrices();

        // The handle is kept so OnDisable can stop this run part-way.
        _lastRoutine = StartCoroutine(AnimateEntry());

        _init = true;
    }

    /// <summary>
    /// Runs on every activation but works only after Start has run once. It repeats the refresh
    /// from Start so the name, badge, prices, owned states and offer tags match the current save
    /// data.
    /// </summary>
    private void OnEnable()
    {
        if (_init)
        {
            if (!SemiSingleton<UIMenuManager>.Instance.GetComingFromMyHero())
            {
                txtInfoRight.SetActive(true);
                pnlItemData.SetActive(false);
                _itemSelected = -1;
            }
            SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(false);
            txtPlayerName.text = _saveManager.saveData.HeroName;
            if (_saveManager.saveData.Prestige > 0)
            {
                imgPrestige.gameObject.SetActive(true);
                if (_saveManager.saveData.Prestige < 6)
                {
                    imgPrestige.sprite = SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[_saveManager.saveData.Prestige];
                }
                else
                {
                    imgPrestige.sprite = SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[5];
                }
            }
            else
            {
                imgPrestige.gameObject.SetActive(false);
            }
            FillPrices();
            // When returning from the info view, the cards appear at once in their resting pose
            // instead of animating. The flag is consumed here, so the next opening animates again.
            if (!_comingFromInfo)
            {
                _lastRoutine = StartCoroutine(AnimateEntry());
            }
            else
            {
                _comingFromInfo = false;
                ResetElementsTransform();
            }
        }
    }

    /// <summary>
    /// Stops the entry coroutine, cancels tweens on every element and on each StoreButton part,
    /// then snaps them all to scale 1 with no rotation. Without this, a screen closed mid-animation
    /// could reopen with cards left at scale 0 or tilted.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine(AnimateEntry());
        if (_lastRoutine != null)
        {
            StopCoroutine(_lastRoutine);
        }
        for (int i = 0; i < elementsOnEntry.Length; i++)
        {
            LeanTween.cancel(elementsOnEntry[i]);
            // The parts gems, acquiredBacks, acquiredTxts and pnlOffer may be absent and are
            // null-checked; card, icon, rect and price are used without a check on every
            // StoreButton.
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                StoreButton sb = elementsOnEntry[i].GetComponent<StoreButton>();
                LeanTween.cancel(sb.card);
                LeanTween.cancel(sb.icon);
                LeanTween.cancel(sb.rect);
                LeanTween.cancel(sb.price.gameObject);
                if(sb.gems != null)
                {
                    LeanTween.cancel(sb.gems.gameObject);
                }
                if(sb.acquiredBacks != null)
                {
                    LeanTween.cancel(sb.acquiredBacks);
                }
                if (sb.acquiredTxts != null)
                {
                    LeanTween.cancel(sb.acquiredTxts);
                }
                if (sb.pnlOffer != null)
                {
                    LeanTween.cancel(sb.pnlOffer);
                }
            }
        }
        ResetElementsTransform();
        // Also stops the detail panel pop-in, so no tween keeps running on a hidden panel.
        LeanTween.cancel(pnlItemData);
        if(goldParticles != null)
        {
            // The particles are switched off here, as AnimateEntry switches them off after each
            // card. Both lines need to be kept in step.
            goldParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts every entry element and each StoreButton part at scale 1 and zero rotation, the resting
    /// pose AnimateEntry ends in. Called from OnDisable, and from OnEnable when the animation is
    /// skipped.
    /// </summary>
    public void ResetElementsTransform()
    {
        for (int i = 0; i < elementsOnEntry.Length; i++)
        {
            elementsOnEntry[i].transform.localScale = Vector3.one;
            elementsOnEntry[i].transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            // The same optional-part checks as in OnDisable apply to both the scale pass and the
            // rotation pass below.
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                StoreButton sb = elementsOnEntry[i].GetComponent<StoreButton>();
                sb.card.transform.localScale = Vector3.one;
                sb.icon.transform.localScale = Vector3.one;
                sb.rect.transform.localScale = Vector3.one;
                sb.price.transform.localScale = Vector3.one;
                if (sb.gems != null)
                {
                    sb.gems.transform.localScale = Vector3.one;
                }
                if (sb.acquiredBacks != null)
                {
                    sb.acquiredBacks.transform.localScale = Vector3.one;
                }
                if (sb.acquiredTxts != null)
                {
                    sb.acquiredTxts.transform.localScale = Vector3.one;
                }
                if (sb.pnlOffer != null)
                {
                    sb.pnlOffer.transform.localScale = Vector3.one;
                }
                sb.card.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                sb.icon.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                sb.rect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                sb.price.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                if (sb.gems != null)
                {
                    sb.gems.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                if (sb.acquiredBacks != null)
                {
                    sb.acquiredBacks.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                if (sb.acquiredTxts != null)
                {
                    sb.acquiredTxts.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                if (sb.pnlOffer != null)
                {
                    sb.pnlOffer.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
            }
        }

    }

    /// <summary>
    /// Takes the StoreItem as an int and casts it, then fills the detail panel and logs a
    /// "shop_select_item" analytics event carrying the enum name.
    /// </summary>
    public void SelectItem(int item)
    {
        FillItemData((StoreItem)item);
        // Logged on every call, including when FillItemData returns early because the card is
        // already shown.
        Analytics.CustomEvent("shop_select_item", new Dictionary<string, object>
        {
            { "name", ((StoreItem)item).ToString() }
        });
    }

    /// <summary>
    /// Writes the store price of each product onto its card, the gem or potion count onto packages
    /// and sets, and the owned or for-sale state of the three one-off items, then refreshes the
    /// offer tags. Prices come straight from IAPManager.GetProductPrice and are joined to "" to
    /// make a string.
    /// </summary>
    private void FillPrices()
    {
        elementsOnEntry[2].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.TREASURER_ITEM);
        elementsOnEntry[4].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.VISIONARY_ITEM);
        elementsOnEntry[6].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.BOOK_OF_LEGENDS_ITEM);

        // The potion set cards show the bare count in their gems label, without the sprite tag
        // used for gem packages.
        elementsOnEntry[9].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_SMALL_SET);
        elementsOnEntry[11].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_MEDIUM_SET);
        elementsOnEntry[13].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_BIG_SET);
        elementsOnEntry[9].GetComponent<StoreButton>().gems.text = "" + potionsSmall;
        elementsOnEntry[11].GetComponent<StoreButton>().gems.text = "" + potionsMedium;
        elementsOnEntry[13].GetComponent<StoreButton>().gems.text = "" + potionsBig;

        elementsOnEntry[16].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.APPRENTICE_PACKAGE);
        elementsOnEntry[18].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.SQUIRE_PACKAGE);
        elementsOnEntry[20].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.EXPLORER_PACKAGE);
        elementsOnEntry[22].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.KNIGHT_PACKAGE);
        elementsOnEntry[24].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.GUARDIAN_PACKAGE);
        elementsOnEntry[26].GetComponent<StoreButton>().price.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.LEGEND_PACKAGE);
        // "<sprite=1>" is a TextMeshPro rich-text tag that draws sprite 1 of the text's sprite
        // asset after the number. For example, the squire card reads 500 followed by that sprite.
        elementsOnEntry[16].GetComponent<StoreButton>().gems.text = apprenticeGems + "<sprite=1>";
        elementsOnEntry[18].GetComponent<StoreButton>().gems.text = squireGems + "<sprite=1>";
        elementsOnEntry[20].GetComponent<StoreButton>().gems.text = explorerGems + "<sprite=1>";
        elementsOnEntry[22].GetComponent<StoreButton>().gems.text = knightGems + "<sprite=1>";
        elementsOnEntry[24].GetComponent<StoreButton>().gems.text = guardianGems + "<sprite=1>";
        elementsOnEntry[26].GetComponent<StoreButton>().gems.text = legendGems + "<sprite=1>";

        // An owned one-off item shows its acquired background and text and hides the price and
        // rect; an unowned one shows the reverse. Both branches set all four objects, so the card
        // is right whatever state it was left in.
        if (_saveManager.saveData.TreasurerItemBought)
        {
            elementsOnEntry[2].GetComponent<StoreButton>().acquiredBacks.SetActive(true);
            elementsOnEntry[2].GetComponent<StoreButton>().acquiredTxts.SetActive(true);
            elementsOnEntry[2].GetComponent<StoreButton>().price.gameObject.SetActive(false);
            elementsOnEntry[2].GetComponent<StoreButton>().rect.SetActive(false);
        }
        else
        {
            elementsOnEntry[2].GetComponent<StoreButton>().acquiredBacks.SetActive(false);
            elementsOnEntry[2].GetComponent<StoreButton>().acquiredTxts.SetActive(false);
            elementsOnEntry[2].GetComponent<StoreButton>().price.gameObject.SetActive(true);
            elementsOnEntry[2].GetComponent<StoreButton>().rect.SetActive(true);
        }
        if (_saveManager.saveData.VisionaryItemBought)
        {
            elementsOnEntry[4].GetComponent<StoreButton>().acquiredBacks.SetActive(true);
            elementsOnEntry[4].GetComponent<StoreButton>().acquiredTxts.SetActive(true);
            elementsOnEntry[4].GetComponent<StoreButton>().price.gameObject.SetActive(false);
            elementsOnEntry[4].GetComponent<StoreButton>().rect.SetActive(false);
        }
        else
        {
            elementsOnEntry[4].GetComponent<StoreButton>().acquiredBacks.SetActive(false);
            elementsOnEntry[4].GetComponent<StoreButton>().acquiredTxts.SetActive(false);
            elementsOnEntry[4].GetComponent<StoreButton>().price.gameObject.SetActive(true);
            elementsOnEntry[4].GetComponent<StoreButton>().rect.SetActive(true);
        }
        if (_saveManager.saveData.BookOfLegendsItemBought)
        {
            elementsOnEntry[6].GetComponent<StoreButton>().acquiredBacks.SetActive(true);
            elementsOnEntry[6].GetComponent<StoreButton>().acquiredTxts.SetActive(true);
            elementsOnEntry[6].GetComponent<StoreButton>().price.gameObject.SetActive(false);
            elementsOnEntry[6].GetComponent<StoreButton>().rect.SetActive(false);
        }
        else
        {
            elementsOnEntry[6].GetComponent<StoreButton>().acquiredBacks.SetActive(false);
            elementsOnEntry[6].GetComponent<StoreButton>().acquiredTxts.SetActive(false);
            elementsOnEntry[6].GetComponent<StoreButton>().price.gameObject.SetActive(true);
            elementsOnEntry[6].GetComponent<StoreButton>().rect.SetActive(true);
        }

        // Run last, after the owned states above are set, so it hides the offer tag on a one-off
        // item that is already owned.
        FillOffers();
    }

    /// <summary>
    /// For each element with a StoreButton and an offer panel, the panel is hidden when the item
    /// has no offer, hidden when it is a one-off item already owned, and shown otherwise. Elements
    /// without a StoreButton or a pnlOffer are skipped. For example, a Treasurer card listed in
    /// offers shows its tag until TreasurerItemBought becomes true.
    /// </summary>
    public void FillOffers()
    {
        for (int i = 0; i < elementsOnEntry.Length; i++)
        {
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                if (elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer != null)
                {
                    if (!ItemHasOffer(elementsOnEntry[i].GetComponent<StoreButton>().item))
                    {
                        elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer.SetActive(false);
                        continue;
                    }
                }
                if (elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer != null)
                {
                    // Only the three one-off items are checked for ownership. Packages and potion
                    // sets keep their tag as long as offers lists them. The Book of Legends
                    // product appears as StoreItem.BookOfPower.
                    if ((elementsOnEntry[i].GetComponent<StoreButton>().item == StoreItem.Treasurer && _saveManager.saveData.TreasurerItemBought) ||
                        (elementsOnEntry[i].GetComponent<StoreButton>().item == StoreItem.Visionary && _saveManager.saveData.VisionaryItemBought) ||
                        (elementsOnEntry[i].GetComponent<StoreButton>().item == StoreItem.BookOfPower && _saveManager.saveData.BookOfLegendsItemBought))
                    {
                        elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer.SetActive(false);
                        continue;
                    }
                }
                if (elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer != null)
                {
                    if (ItemHasOffer(elementsOnEntry[i].GetComponent<StoreButton>().item))
                    {
                        elementsOnEntry[i].GetComponent<StoreButton>().pnlOffer.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the entry sequence. First every element and StoreButton part is set to scale 0 and
    /// tipped 90 degrees on X. After that frame, each element is tweened back in array order, one
    /// every entryScaleTime seconds. A full run takes about the array length times entryScaleTime;
    /// for example, 27 elements at 0.1 s is about 2.7 s.
    /// </summary>
    public IEnumerator AnimateEntry()
    {
        for (int i = 0; i < elementsOnEntry.Length; i++)
        {
            elementsOnEntry[i].transform.localScale = Vector3.zero;
            elementsOnEntry[i].transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                StoreButton sb = elementsOnEntry[i].GetComponent<StoreButton>();
                sb.card.transform.localScale = Vector3.zero;
                sb.icon.transform.localScale = Vector3.zero;
                sb.rect.transform.localScale = Vector3.zero;
                sb.price.transform.localScale = Vector3.zero;
                if (sb.gems != null)
                {
                    sb.gems.transform.localScale = Vector3.zero;
                }
                if (sb.acquiredBacks != null)
                {
                    sb.acquiredBacks.transform.localScale = Vector3.zero;
                }
                if (sb.acquiredTxts != null)
                {
                    sb.acquiredTxts.transform.localScale = Vector3.zero;
                }
                if (sb.pnlOffer != null)
                {
                    sb.pnlOffer.transform.localScale = Vector3.zero;
                }
                sb.card.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                sb.icon.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                sb.rect.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                sb.price.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                if (sb.gems != null)
                {
                    sb.gems.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                }
                if (sb.acquiredBacks != null)
                {
                    sb.acquiredBacks.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                }
                if (sb.acquiredTxts != null)
                {
                    sb.acquiredTxts.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                }
                if (sb.pnlOffer != null)
                {
                    sb.pnlOffer.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                }
            }
        }

        // All elements are hidden in one pass; tweening starts only once that frame has ended.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < elementsOnEntry.Length; i++)
        {

            // Scale and rotation share entryEaseType but can differ in length.
            LeanTween.scale(elementsOnEntry[i], Vector3.one, entryScaleTime).setEase(entryEaseType);
            LeanTween.rotateX(elementsOnEntry[i], 0f, entryRotationTime).setEase(entryEaseType);
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                StoreButton sb = elementsOnEntry[i].GetComponent<StoreButton>();
                LeanTween.scale(sb.card, Vector3.one, entryScaleTime).setEase(entryEaseType);
                LeanTween.scale(sb.icon, Vector3.one, entryScaleTime).setEase(entryEaseType);
                LeanTween.scale(sb.rect, Vector3.one, entryScaleTime).setEase(entryEaseType);
                LeanTween.scale(sb.price.gameObject, Vector3.one, entryScaleTime).setEase(entryEaseType);
                if (sb.gems != null)
                {
                    LeanTween.scale(sb.gems.gameObject, Vector3.one, entryScaleTime).setEase(entryEaseType);
                }
                if (sb.acquiredBacks != null)
                {
                    LeanTween.scale(sb.acquiredBacks, Vector3.one, entryScaleTime).setEase(entryEaseType);
                }
                if (sb.acquiredTxts != null)
                {
                    LeanTween.scale(sb.acquiredTxts, Vector3.one, entryScaleTime).setEase(entryEaseType);
                }
                if (sb.pnlOffer != null)
                {
                    LeanTween.scale(sb.pnlOffer, Vector3.one, entryScaleTime).setEase(entryEaseType);
                }
                LeanTween.rotateX(sb.card, 0f, entryRotationTime).setEase(entryEaseType);
                LeanTween.rotateX(sb.icon, 0f, entryRotationTime).setEase(entryEaseType);
                LeanTween.rotateX(sb.rect, 0f, entryRotationTime).setEase(entryEaseType);
                LeanTween.rotateX(sb.price.gameObject, 0f, entryRotationTime).setEase(entryEaseType);
                if (sb.gems != null)
                {
                    LeanTween.rotateX(sb.gems.gameObject, 0f, entryRotationTime).setEase(entryEaseType);
                }
                if (sb.acquiredBacks != null)
                {
                    LeanTween.rotateX(sb.acquiredBacks, 0f, entryRotationTime).setEase(entryEaseType);
                }
                if (sb.acquiredTxts != null)
                {
                    LeanTween.rotateX(sb.acquiredTxts, 0f, entryRotationTime).setEase(entryEaseType);
                }
                if (sb.pnlOffer != null)
                {
                    LeanTween.rotateX(sb.pnlOffer, 0f, entryRotationTime).setEase(entryEaseType);
                }

                // Gold particles play only for StoreButton cards whose world y is above scrollPos.
                // The one system is moved to each such card, so only one burst shows at a time.
                if (elementsOnEntry[i].transform.position.y > scrollPos.transform.position.y)
                {
                    goldParticles.transform.position = elementsOnEntry[i].transform.position;
                    goldParticles.gameObject.SetActive(true);
                    goldParticles.Play();
                }
            }

            // The next element starts only after this wait, so the cards appear in sequence rather
            // than together.
            yield return new WaitForSeconds(entryScaleTime);

            // Tweens on this element are cancelled and its values forced to scale 1 and rotation
            // 0. With the defaults, the 0.15 s rotation is stopped after 0.1 s, so this snap is
            // what leaves each card upright.
            LeanTween.cancel(elementsOnEntry[i]);
            elementsOnEntry[i].transform.localScale = Vector3.one;
            elementsOnEntry[i].transform.localEulerAngles = Vector3.zero;
            if (elementsOnEntry[i].GetComponent<StoreButton>() != null)
            {
                StoreButton sb = elementsOnEntry[i].GetComponent<StoreButton>();
                LeanTween.cancel(sb.card);
                sb.card.transform.localScale = Vector3.one;
                sb.card.transform.localEulerAngles = Vector3.zero;
                LeanTween.cancel(sb.icon);
                sb.icon.transform.localScale = Vector3.one;
                sb.icon.transform.localEulerAngles = Vector3.zero;
                LeanTween.cancel(sb.rect);
                sb.rect.transform.localScale = Vector3.one;
                sb.rect.transform.localEulerAngles = Vector3.zero;
                LeanTween.cancel(sb.price.gameObject);
                sb.price.transform.localScale = Vector3.one;
                sb.price.transform.localEulerAngles = Vector3.zero;
                if (sb.gems != null)
                {
                    LeanTween.cancel(sb.gems.gameObject);
                    sb.gems.transform.localScale = Vector3.one;
                    sb.gems.transform.localEulerAngles = Vector3.zero;
                }
                if (sb.acquiredBacks != null)
                {
                    LeanTween.cancel(sb.acquiredBacks);
                    sb.acquiredBacks.transform.localScale = Vector3.one;
                    sb.acquiredBacks.transform.localEulerAngles = Vector3.zero;
                }
                if (sb.acquiredTxts != null)
                {
                    LeanTween.cancel(sb.acquiredTxts);
                    sb.acquiredTxts.transform.localScale = Vector3.one;
                    sb.acquiredTxts.transform.localEulerAngles = Vector3.zero;
                }
                if (sb.pnlOffer != null)
                {
                    LeanTween.cancel(sb.pnlOffer);
                    sb.pnlOffer.transform.localScale = Vector3.one;
                    sb.pnlOffer.transform.localEulerAngles = Vector3.zero;
                }
            }
            // Switching the system off ends the burst, so each burst lasts at most entryScaleTime,
            // 0.1 s by default.
            goldParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the detail panel for one StoreItem: icon, offer tag, title, price, description, extra
    /// text, and the buy button or acquired panel. It then passes the same data to the reward
    /// store. With fill false, a repeat tap on the item already shown is ignored and the pop-in
    /// plays; with fill true, the panel is always redrawn and the animation is skipped.
    /// </summary>
    public void FillItemData(StoreItem item, bool fill = false)
    {
        if(!fill)
        {    
            // Both conditions are needed: if the panel is hidden, the same item is shown again
            // even though _itemSelected still matches.
            if (pnlItemData.activeSelf && _itemSelected == (int)item)
            {
                return;
            }
        }

        _itemSelected = (int)item;

        // overrideSprite is set instead of sprite, so the Image keeps its own sprite underneath.
        imgIcon.overrideSprite = spritesItems[(int)item];
        //Fill offer data
        if (ItemHasOffer(item))
        {
            for (int i = 0; i < elementsDataWithOffer.Length; i++)
            {
                elementsDataWithOffer[i].SetActive(true);
            }
            // ItemHasOffer has just returned true, so this is a real match and not the 0 fallback;
            // percentage and offerImage are read at that index.
            int position = OfferItemPosition(item);
            txtOfferPerc.text = offers.percentage[position];
            imgOffer.sprite = offers.offerImage[position];
        }
        else
        {
            for (int i = 0; i < elementsDataWithOffer.Length; i++)
            {
                elementsDataWithOffer[i].SetActive(false);
            }
        }
        // One-off items check their owned flag. Packages and potion sets always show the buy
        // button.
        switch (item)
        {
            case StoreItem.Treasurer:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("treasurer");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.TREASURER_ITEM);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("treasurer_descrip");
                txtDescription.color = colorItemsText;
                txtAditional.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("forever");
                txtAditional.color = colorItemsText;
                if (!_saveManager.saveData.TreasurerItemBought)
                {
                    btBuy.gameObject.SetActive(true);
                    pnlAcquired.SetActive(false);
                    // Listeners are replaced rather than added, so the single buy button only ever
                    // buys the item currently shown.
                    btBuy.onClick.RemoveAllListeners();
                    btBuy.onClick.AddListener(BuyTreasurerItem);
                }
                else
                {
                    // For an owned one-off item, the buy button gives way to the acquired panel,
                    // and the offer elements turned on above are hidden again.
                    btBuy.gameObject.SetActive(false);
                    pnlAcquired.SetActive(true);
                    if (ItemHasOffer(item))
                    {
                        for (int i = 0; i < elementsDataWithOffer.Length; i++)
                        {
                            elementsDataWithOffer[i].SetActive(false);
                        }
                    }
                }
                break;

            case StoreItem.Visionary:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("visionary");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.VISIONARY_ITEM);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("visionary_descrip");
                txtDescription.color = colorItemsText;
                txtAditional.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("forever");
                txtAditional.color = colorItemsText;
                if (!_saveManager.saveData.VisionaryItemBought)
                {
                    btBuy.gameObject.SetActive(true);
                    pnlAcquired.SetActive(false);
                    btBuy.onClick.RemoveAllListeners();
                    btBuy.onClick.AddListener(BuyVisionaryItem);
                }
                else
                {
                    btBuy.gameObject.SetActive(false);
                    pnlAcquired.SetActive(true);
                    if (ItemHasOffer(item))
                    {
                        for (int i = 0; i < elementsDataWithOffer.Length; i++)
                        {
                            elementsDataWithOffer[i].SetActive(false);
                        }
                    }
                }
                break;

            case StoreItem.BookOfPower:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("book_of_legends");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.BOOK_OF_LEGENDS_ITEM);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("book_of_legends_descrip");
                txtDescription.color = colorItemsText;
                txtAditional.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("forever");
                txtAditional.color = colorItemsText;
                if (!_saveManager.saveData.BookOfLegendsItemBought)
                {
                    btBuy.gameObject.SetActive(true);
                    pnlAcquired.SetActive(false);
                    btBuy.onClick.RemoveAllListeners();
                    btBuy.onClick.AddListener(BuyBookOfLegendsItem);
                }
                else
                {
                    btBuy.gameObject.SetActive(false);
                    pnlAcquired.SetActive(true);
                    if (ItemHasOffer(item))
                    {
                        for (int i = 0; i < elementsDataWithOffer.Length; i++)
                        {
                            elementsDataWithOffer[i].SetActive(false);
                        }
                    }
                }
                break;

            // Packages can be bought any number of times, so the buy button is always shown and no
            // owned state is read.
            case StoreItem.Apprentice:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("apprentice_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.APPRENTICE_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("apprentice_package_descrip");
                txtDescription.color = colorPackagesText;
                // The extra line shows the gem amount with the sprite tag; for example, the
                // explorer package shows 2000 followed by sprite 1.
                txtAditional.text = apprenticeGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyApprenticePackage);
                break;

            case StoreItem.Squire:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("squire_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.SQUIRE_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("squire_package_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = squireGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuySquirePackage);
                break;

            case StoreItem.Explorer:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("explorer_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.EXPLORER_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("explorer_package_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = explorerGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyExplorerPackage);
                break;

            case StoreItem.Knight:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("knight_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.KNIGHT_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("knight_package_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = knightGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyKnightPackage);
                break;

            case StoreItem.Guardian:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("guardian_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.GUARDIAN_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("guardian_package_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = guardianGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyGuardianPackage);
                break;

            case StoreItem.Legend:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("legend_package");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.LEGEND_PACKAGE);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("legend_package_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = legendGems + "<sprite=1>";
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyLegendPackage);
                break;

            // Potion sets show their count after an "x", for example "x10" for the small set with
            // the default size.
            case StoreItem.PotionsSmall:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_small_set");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_SMALL_SET);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_small_set_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = "x" + potionsSmall;
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyPotionsSmallSetPackage);
                break;

            case StoreItem.PotionsMedium:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_medium_set");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_MEDIUM_SET);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_medium_set_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = "x" + potionsMedium;
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyPotionsMediumSetPackage);
                break;

            case StoreItem.PotionsBig:
                txtTitle.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_big_set");
                txtPrice.text = "" + IAPManager.Instance.GetProductPrice(IAPProducts.POTIONS_BIG_SET);
                txtDescription.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("potions_big_set_descrip");
                txtDescription.color = colorPackagesText;
                txtAditional.text = "x" + potionsBig;
                txtAditional.color = colorPackagesText;
                btBuy.gameObject.SetActive(true);
                pnlAcquired.SetActive(false);
                btBuy.onClick.RemoveAllListeners();
                btBuy.onClick.AddListener(BuyPotionsBigSetPackage);
                break;
        }

        // Called after the switch so the title text is already set for the chosen item. The
        // TextMeshProUGUI component itself is passed, not just its string.
        rewardStore.FillData(spritesItems[(int)item], txtTitle.text, txtAditional);

        if (!fill)
        {
            // Pop-in: the panel starts at fillScaleInit on every axis and fully transparent. It is
            // then activated and tweened to scale 1 and alpha 1 over fillTime; fillEaseType
            // applies only to the scale tween.
            pnlItemData.transform.localScale = new Vector3(fillScaleInit, fillScaleInit, fillScaleInit);
            pnlItemData.GetComponent<CanvasGroup>().alpha = 0f;
            pnlItemData.SetActive(true);
            txtInfoRight.SetActive(false);
            LeanTween.scale(pnlItemData, new Vector3(1f, 1f, 1f), fillTime).setEase(fillEaseType);
            LeanTween.alphaCanvas(pnlItemData.GetComponent<CanvasGroup>(), 1f, fillTime).setOnComplete(() => { return; });
        }
    }

    /// <summary>
    /// Starts the store purchase only. The item is granted when IAPManager calls
    /// OnTreasurerItemBought.
    /// </summary>
    public void BuyTreasurerItem()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.TREASURER_ITEM);
    }
    /// <summary>
    /// Purchase callback for a one-off item: records it as owned, saves to the cloud and opens the
    /// reward store. It then redraws the panel with fill true, so the acquired state shows despite
    /// the repeat-tap check, and refreshes the card labels.
    /// </summary>
    public void OnTreasurerItemBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        // Set before FillItemData and FillPrices, because both read it to choose between the buy
        // button and the acquired panel.
        _saveManager.saveData.TreasurerItemBought = true;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Treasurer, true);
        FillPrices();
    }

    /// <summary>
    /// Same flow as BuyTreasurerItem for the visionary product.
    /// </summary>
    public void BuyVisionaryItem()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.VISIONARY_ITEM);
    }
    /// <summary>
    /// Same steps as OnTreasurerItemBought, using VisionaryItemBought.
    /// </summary>
    public void OnVisionaryItemBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.VisionaryItemBought = true;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Visionary, true);
        FillPrices();
    }

    public void BuyBookOfLegendsItem()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.BOOK_OF_LEGENDS_ITEM);
    }
    /// <summary>
    /// Same steps as OnTreasurerItemBought, using BookOfLegendsItemBought; the panel is redrawn as
    /// StoreItem.BookOfPower.
    /// </summary>
    public void OnBookOfLegendsBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.BookOfLegendsItemBought = true;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.BookOfPower, true);
        FillPrices();
    }

    public void BuyApprenticePackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.APPRENTICE_PACKAGE);
    }
    /// <summary>
    /// Gem package callback: adds apprenticeGems to the saved gems, saves to the cloud, refreshes
    /// the player data text and gem statistics, opens the reward store and fills the panel. For
    /// example, 120 saved gems plus the default 100 leaves 220.
    /// </summary>
    public void OnApprenticePackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += apprenticeGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(apprenticeGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        // With fill left false, the call returns before drawing anything if the panel is already
        // showing this item.
        FillItemData(StoreItem.Apprentice);
    }

    public void BuySquirePackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.SQUIRE_PACKAGE);
    }
    /// <summary>
    /// Same flow as OnApprenticePackageBought with squireGems; it also runs FillPrices to refresh
    /// the card labels and offer tags.
    /// </summary>
    public void OnSquirePackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += squireGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(squireGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Squire);
        FillPrices();
    }

    public void BuyExplorerPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.EXPLORER_PACKAGE);
    }
    /// <summary>
    /// Same flow as OnSquirePackageBought with explorerGems; for example, 300 saved gems become
    /// 2300 with the default.
    /// </summary>
    public void OnExplorerPackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += explorerGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(explorerGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Explorer);
        FillPrices();
    }

    public void BuyKnightPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.KNIGHT_PACKAGE);
    }
    /// <summary>
    /// Same flow with knightGems, 5000 by default.
    /// </summary>
    public void OnKnightPackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += knightGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(knightGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Knight);
        FillPrices();
    }

    public void BuyGuardianPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.GUARDIAN_PACKAGE);
    }
    /// <summary>
    /// Same flow with guardianGems, 10000 by default.
    /// </summary>
    public void OnGuardianPackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += guardianGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(guardianGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Guardian);
        FillPrices();
    }

    public void BuyLegendPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.LEGEND_PACKAGE);
    }
    /// <summary>
    /// Same flow with legendGems, 50000 by default.
    /// </summary>
    public void OnLegendPackageBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.Gems += legendGems;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddGemsCollected(legendGems);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.Legend);
        FillPrices();
    }
    
    public void BuyPotionsSmallSetPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.POTIONS_SMALL_SET);
    }
    /// <summary>
    /// Potion set callback: adds potionsSmall to EpicPotions and records it in the potion
    /// statistics, then follows the same save, refresh and redraw steps as the gem packages. For
    /// example, 5 saved potions become 15 with the default 10.
    /// </summary>
    public void OnPotionsSmallSetBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.EpicPotions += potionsSmall;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddEpicPotionsCollected(potionsSmall);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.PotionsSmall);
        FillPrices();
    }

    public void BuyPotionsMediumSetPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.POTIONS_MEDIUM_SET);
    }
    /// <summary>
    /// Same flow with potionsMedium, 50 by default.
    /// </summary>
    public void OnPotionsMediumSetBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.EpicPotions += potionsMedium;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddEpicPotionsCollected(potionsMedium);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.PotionsMedium);
        FillPrices();
    }

    public void BuyPotionsBigSetPackage()
    {
        IAPManager.Instance.BuyProduct(IAPProducts.POTIONS_BIG_SET);
    }
    /// <summary>
    /// Same flow with potionsBig, 100 by default.
    /// </summary>
    public void OnPotionsBigSetBought()
    {
        if (_saveManager == null)
        {
            _saveManager = Singleton<SaveManager>.Instance;
        }
        _saveManager.saveData.EpicPotions += potionsBig;
        _saveManager.SaveCloud(false);
        SemiSingleton<UIMenuManager>.Instance.UpdatePlayerDataText();
        SemiSingleton<StatsManager>.Instance.AddEpicPotionsCollected(potionsBig);
        SemiSingleton<UIMenuManager>.Instance.OpenRewardStore();
        FillItemData(StoreItem.PotionsBig);
        FillPrices();
    }

    /// <summary>
    /// Linear search of offers.itemsWithOffer. It returns true at the first match and false when
    /// the list is empty or has no match.
    /// </summary>
    public bool ItemHasOffer(StoreItem item)
    {
        for (int i = 0; i < offers.itemsWithOffer.Length; i++)
        {
            if (offers.itemsWithOffer[i] == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the index of the first match in offers.itemsWithOffer, used to read the parallel
    /// percentage and offerImage arrays. It returns 0 when the item is absent; FillItemData calls
    /// it only after ItemHasOffer has returned true.
    /// </summary>
    public int OfferItemPosition(StoreItem item)
    {
        for (int i = 0; i < offers.itemsWithOffer.Length; i++)
        {
            if (offers.itemsWithOffer[i] == item)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// When set to true before the screen is re-enabled, the next OnEnable skips AnimateEntry once,
    /// resets the card transforms and clears the flag.
    /// </summary>
    public void SetComingFromInfo(bool value)
    {
        _comingFromInfo = value;
    }
}
