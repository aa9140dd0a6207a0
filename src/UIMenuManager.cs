/*
 * Runs the main menu. Each Open method shows one screen, hides the rest and records the screen in
 * menuState, which the Escape handling in Update and OpenBack use to step back. Start copies store
 * receipts into the save flags, sets up the play and offer buttons from the save, and hides some
 * buttons until the tutorial has been played. Overlay screens first capture a camera frame into a
 * render texture and sit on a background canvas. Leaving for a game or the tutorial shows the
 * loading canvas and fades fadeImage to opaque, and the scene changes from the fade's completion
 * callback.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UIMenuManager : SemiSingleton<UIMenuManager>
{
    /// <summary>
    /// Render target that the overlay screens capture the current camera view into just before
    /// cnvBackground is shown.
    /// </summary>
    public RenderTexture test;
    public GameObject cnvMainMenu;
    public GameObject pnlOptions;
    public GameObject cnvCredits;
    public GameObject cnvUpgrades;
    public GameObject cnvStore;
    public GameObject cnvCamp;
    public GameObject cnvCampBack;
    public GameObject cnvGenericWindow_type1;
    public GameObject cnvGenericWindow_type2;
    public GameObject cnvBackground;
    public GameObject cnvInfoUpgrade;
    public GameObject cnvLoading;
    public GameObject cnvHeroName;
    public GameObject cnvRewardStore;
    public GameObject cnvRewardTitle;
    public GameObject pnlControls;
    public GameObject pnlLanguage;
    public GameObject cnvTutorialCamp;
    public GameObject cnvEditControls;

    public TextMeshProUGUI[] txtsPlayerData;
    public TextMeshProUGUI txtBttPlay;
    public TextMeshProUGUI txtVersion;
    public UnityEngine.UI.Image fadeImage;

    public Sprite[] spritesPrestiges;

    public GameObject[] offerElements;
    /// <summary>
    /// These are hidden in Start while HasPlayTutorial is false, and nothing in this class turns
    /// them back on.
    /// </summary>
    public GameObject[] buttonsToHideBeforeTutorial;
    public GameObject btTavern;
    /// <summary>
    /// The current screen. Update and OpenBack route Escape by it, and OpenCamp reads it before
    /// overwriting it.
    /// </summary>
    public MenuState menuState;
    Toggle tgMusic, tgSound;
    /// <summary>
    /// Counts Escape presses on the main screen; the second press opens the quit window, which
    /// resets it to 0. Leaving Main does not reset it, so presses made on different visits add up.
    /// </summary>
    int contForQuitApplication;
    /// <summary>
    /// _comingFromMyHero is set true only by the overlay screens and false by most of the others,
    /// and is read through GetComingFromMyHero. _comingFromUpgrades remembers which screen
    /// SureToGoToGame hid.
    /// </summary>
    bool _comingFromMyHero, _comingFromUpgrades;
    AsyncOperation asyncGame, asyncTutorial;

    // Start is called before the first frame update
    void Start()
    {
        contForQuitApplication = 0;
        _comingFromMyHero = false;
        // With a saved run the play button reads resume and the tavern button is hidden.
        if (Singleton<SaveManager>.Instance.saveData.isRunSaved)
        {
            txtBttPlay.text = 
                Singleton<LocalizationManager>.Instance.GetLocalizedValue("resume");
            btTavern.SetActive(false);
        }
        else
        {
            txtBttPlay.text = 
                Singleton<LocalizationManager>.Instance.GetLocalizedValue("play");
            btTavern.SetActive(true);
        }
        OpenMain();
        Singleton<GameManager>.Instance.SetState(State.Menu);
        txtVersion.text = Application.version;
        // Each receipt found for an item not yet flagged as bought sets that item's flag. The save
        // is written once at the end, and only if some flag changed.
        bool saveData=false;
        
        if(IAPManager.Instance.ProductHasReceipt(IAPProducts.TREASURER_ITEM)
                    && !Singleton<SaveManager>.Instance.saveData.TreasurerItemBought)
        {
            Singleton<SaveManager>.Instance.saveData.TreasurerItemBought = true;
            saveData=true;
        }
        if(IAPManager.Instance.ProductHasReceipt(IAPProducts.VISIONARY_ITEM)
                    && !Singleton<SaveManager>.Instance.saveData.VisionaryItemBought)
        {
            Singleton<SaveManager>.Instance.saveData.VisionaryItemBought = true;
            saveData=true;
        }
        if(IAPManager.Instance.ProductHasReceipt(IAPProducts.BOOK_OF_LEGENDS_ITEM)
                    && !Singleton<SaveManager>.Instance.saveData.BookOfLegendsItemBought)
        {
            Singleton<SaveManager>.Instance.saveData.BookOfLegendsItemBought = true;
            saveData=true;
        }
        if(saveData)
        {
            Singleton<SaveManager>.Instance.SaveLocal();
        }
        
        // Runs after the receipt sync so the offer buttons reflect the flags just set.
        UpdateOfferElements();

        if (Singleton<SaveManager>.Instance.saveData.HasPlayTutorial == false)
        {
            for (int i = 0; i < buttonsToHideBeforeTutorial.Length; i++)
            {
                buttonsToHideBeforeTutorial[i].SetActive(false);
            }
        }
        Singleton<AudioManager>.Instance.PlaySong(EnumMusic.MenuMusic);
    }

    // Update is called once per frame
    void Update()
    {
        // Outside Main, Escape acts as a back button; on Main it counts toward the quit prompt.
        if (menuState != MenuState.Main)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OpenBack();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                contForQuitApplication++;
                if(contForQuitApplication >= 2)
                {
                    OpenGenericWindow_Type1();
                }
            }
        }

        // In debug builds only, key 9 jumps straight to the boss scene.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Alpha9))
        {
            Singleton<Preloader>.Instance.LoadSceneNow("04_BossScene");
        }
    }

    public void UpdatePlayerDataText()
    {
        // Every text gets the same line: gold, gems and epic potions, each followed by its sprite
        // tag, then the localized lv label in a colour tag and the level. For example, 120, 5 and
        // 2 give "120<sprite=0>" and so on, ending with the label and the level.
        for (int i = 0; i < txtsPlayerData.Length; i++)
        {
            txtsPlayerData[i].text = string.Empty +
                Singleton<SaveManager>.Instance.saveData.Gold + "<sprite=0>    " +
                    Singleton<SaveManager>.Instance.saveData.Gems + "<sprite=1>      " +
                    Singleton<SaveManager>.Instance.saveData.EpicPotions + "<sprite=2>      " +
                    "<color=#F6D056FF>" +
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue("lv") +
                    "</color> " +
                    Singleton<SaveManager>.Instance.saveData.statsPermanents.level;
        }
    }

    public void UpdateOfferElements()
    {
        // The offer elements stay shown while at least one listed offer is unbought. For example,
        // three listed items with two bought flags set gives 3 > 2, so they show. An item with no
        // case here never counts as bought, and a duplicate entry is counted each time it appears.
        if (gameObject.GetComponent<Offers>().itemsWithOffer.Length > 0)
        {
            //Cuantos items con oferta hay,ya que en esta parte del codigo no se cuantos hay
            int offersBought = 0;
            for (int i = 0; i < gameObject.GetComponent<Offers>().itemsWithOffer.Length; i++)
            {
                switch (gameObject.GetComponent<Offers>().itemsWithOffer[i])
                {
                    case StoreItem.BookOfPower:
                        if (Singleton<SaveManager>.Instance.saveData.BookOfLegendsItemBought)
                            offersBought++;
                        break;
                    case StoreItem.Treasurer:
                        if (Singleton<SaveManager>.Instance.saveData.TreasurerItemBought)
                            offersBought++;
                        break;
                    case StoreItem.Visionary:
                        if (Singleton<SaveManager>.Instance.saveData.VisionaryItemBought)
                            offersBought++;
                        break;
                    default:
                        break;
                }
            }
            //Si el producto/offerta no esta comprado activa el boton de la tienda.
            if (gameObject.GetComponent<Offers>().itemsWithOffer.Length > offersBought)
            {
                for (int i = 0; i < offerElements.Length; i++)
                {
                    offerElements[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < offerElements.Length; i++)
                {
                    offerElements[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < offerElements.Length; i++)
            {
                offerElements[i].SetActive(false);
            }
        }
    }

    public void OpenMain()
    {
        // Resets to the main screen. Unlike the other Open methods, it also hides the loading
        // canvas and the controls and language panels.
        cnvMainMenu.SetActive(true);
        menuState = MenuState.Main;
        Singleton<GameManager>.Instance.ShowWaringAlpha(cnvMainMenu.transform);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvStore.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvLoading.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        pnlControls.SetActive(false);
        pnlLanguage.SetActive(false);
        cnvRewardTitle.SetActive(false);
        _comingFromMyHero = false;
    }

    public void OpenOptions()
    {
        // Options opens over the main canvas, which stays active.
        cnvMainMenu.SetActive(true);
        pnlOptions.SetActive(true);
        menuState = MenuState.Options;
        cnvCredits.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvStore.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
        _comingFromMyHero = false;
    }

    public void OpenCredits()
    {
        cnvCredits.SetActive(true);
        menuState = MenuState.Credits;
        pnlOptions.SetActive(false);
        cnvMainMenu.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvStore.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
        _comingFromMyHero = false;
    }

    /// <summary>
    /// Controls and language only switch on their own panel and set the state, leaving every other
    /// canvas as it was.
    /// </summary>
    public void OpenControls()
    {
        cnvMainMenu.SetActive(true);
        pnlControls.SetActive(true);
        menuState = MenuState.Controls;
    }

    public void OpenLanguage()
    {
        pnlLanguage.SetActive(true);
        menuState = MenuState.Language;
    }

    public void OpenPlay()
    {
        // There are three cases. If the tutorial is done and no run is saved, upgrades opens with
        // its temporary choices reset. If the tutorial has not been played, the game fades to the
        // tutorial scene even when a run is saved. Otherwise the saved run starts at once.
        if (Singleton<SaveManager>.Instance.saveData.HasPlayTutorial &&
                !Singleton<SaveManager>.Instance.saveData.isRunSaved)
        {
            cnvUpgrades.GetComponent<UpgradesUI>().ResetTemp();
            OpenUpgrades();
        }
        else if(!Singleton<SaveManager>.Instance.saveData.HasPlayTutorial)
        {
            cnvLoading.SetActive(true);
            Singleton<GameManager>.Instance.SetState(State.Game);
            // The scene switch happens only once the half-second fade to opaque has completed.
            LeanTween.alpha(fadeImage.rectTransform, 1, .5f).setOnComplete(LoadTutorial);
        }else{
            InitRun();
        }
    }

    void LoadTutorial()
    {
        Singleton<Preloader>.Instance.ActivateScene("03_Tutorial");
    }

    public void OpenUpgrades()
    {
        UpdatePlayerDataText();
        cnvUpgrades.SetActive(true);
        menuState = MenuState.Upgrades;
        UpdateOfferElements();

        cnvCredits.SetActive(false);
        pnlOptions.SetActive(false);
        cnvMainMenu.SetActive(false);
        cnvStore.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
    }

    public void OpenGenericWindow_Type1()
    {
        cnvGenericWindow_type1.SetActive(true);
        // Accepting the window calls CloseApplication; no cancel callback is passed.
        cnvGenericWindow_type1.GetComponent<ModalWindowUI>().
            OpenWindow(CloseApplication, null);

        contForQuitApplication = 0;
        _comingFromMyHero = false;
    }

    public void OpenStores()
    {
        UpdatePlayerDataText();
        cnvStore.SetActive(true);
        menuState = MenuState.Store;
        UpdateOfferElements();

        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
    }

    public void OpenCamp()
    {
        // The camp tutorial overlay opens only until the Camp tutorial's EndTutorial sets
        // TutorialCamp.
        if (!Singleton<SaveManager>.Instance.saveData.TutorialCamp)
        {
            cnvTutorialCamp.SetActive(true);
        }
        cnvCamp.SetActive(true);
        cnvCampBack.SetActive(true);
        bool buttonToUpgrade = true;
        // Where the camp was opened from is judged from menuState before it is overwritten with
        // MyHero: from the store, SetOpenedFrom gets false, and from anywhere else it gets true.
        if (menuState == MenuState.Store)
        {
            buttonToUpgrade = false;
        }
        cnvCamp.GetComponent<CampUI>().SetOpenedFrom(buttonToUpgrade);
        menuState = MenuState.MyHero;
        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvStore.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
        _comingFromMyHero = false;
    }

    public void OpenInfoUpgrade()
    {
        // One frame of the main camera is drawn into test, and the camera's target is cleared
        // again so it goes back to drawing on screen. cnvBackground is then shown.
        Camera c = Camera.main;
        c.targetTexture = test;
        c.Render();
        c.targetTexture = null;
        cnvBackground.SetActive(true);
        cnvInfoUpgrade.SetActive(true);
        cnvUpgrades.SetActive(false);

        menuState = MenuState.InfoUpgrade;

        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvStore.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        _comingFromMyHero = true;
    }

    public void OpenRewardStore()
    {
        Camera c = Camera.main;
        c.targetTexture = test;
        c.Render();
        c.targetTexture = null;
        cnvBackground.SetActive(true);
        cnvRewardStore.SetActive(true);
        cnvStore.SetActive(false);

        // The state stays Store, so OpenBack treats this overlay like the store, which has no back
        // case.
        menuState = MenuState.Store;

        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvUpgrades.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvRewardTitle.SetActive(false);
        _comingFromMyHero = true;
    }
    public void OpenRewardTitle()
    {
        Camera c = Camera.main;
        c.targetTexture = test;
        c.Render();
        c.targetTexture = null;
        cnvBackground.SetActive(true);
        cnvRewardTitle.SetActive(true);
        cnvUpgrades.SetActive(false);

        // With the state set to Upgrades, Escape from this overlay runs OpenMain.
        menuState = MenuState.Upgrades;

        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvStore.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvHeroName.SetActive(false);
        cnvRewardStore.SetActive(false);
        _comingFromMyHero = true;
    }

    public void OpenHeroName()
    {
        cnvHeroName.SetActive(true);
        menuState = MenuState.HeroName;

        cnvMainMenu.SetActive(false);
        pnlOptions.SetActive(false);
        cnvCredits.SetActive(false);
        cnvStore.SetActive(false);
        cnvGenericWindow_type1.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
        cnvCamp.SetActive(false);
        cnvCampBack.SetActive(false);
        cnvBackground.SetActive(false);
        cnvInfoUpgrade.SetActive(false);
        cnvRewardStore.SetActive(false);
        cnvRewardTitle.SetActive(false);
    }

    public void OpenCustomControls()
    {
        // OpenBack maps EditControls to OpenControls.
        menuState = MenuState.EditControls;
        cnvMainMenu.SetActive(false);
        
        Singleton<Preloader>.Instance.LoadSceneNow("05_EditControls");
    }
    
    public void OpenBack()
    {
        // States without a case, such as Store, InfoUpgrade and HeroName, make Escape do nothing
        // here. MyHero goes back to upgrades, and Language hides its panel before reopening
        // options.
        switch(menuState)
        {
            case MenuState.Upgrades:
                OpenMain();
                break;
            case MenuState.Credits:
                OpenOptions();
                break;
            case MenuState.Options:
                OpenMain();
                break;
            case MenuState.MyHero:
                OpenUpgrades();
                break;
            case MenuState.Controls:
                OpenMain();
                break;
            case MenuState.Language:
                pnlLanguage.SetActive(false);
                OpenOptions();
                break;
            case MenuState.EditControls:
                OpenControls();
                break;
        }
    }

    private void CloseApplication()
    {
        // The save data is written before the process exits.
        Singleton<SaveManager>.Instance.SaveLocal();
        Application.Quit();
    }

    public void SureToGoToGame()
    {
        Camera c = Camera.main;
        c.targetTexture = test;
        c.Render();
        c.targetTexture = null;

        // Whether upgrades or the store is hidden depends on whether upgrades is active; if it is
        // not, the store is assumed. Confirming runs InitRun, and cancelling runs ReturnGoToGame,
        // which reopens the same screen.
        if (cnvUpgrades.activeSelf)
        {
            _comingFromUpgrades = true;
            cnvUpgrades.SetActive(false);
        }else{
            _comingFromUpgrades = false;
            cnvStore.SetActive(false);
        }
        cnvBackground.SetActive(true);
        cnvGenericWindow_type2.SetActive(true);
        cnvGenericWindow_type2.GetComponent<ModalWindowUI>().
            OpenWindow(InitRun, ReturnGoToGame);
    }

    public void ReturnGoToGame()
    {
        if (_comingFromUpgrades)
        {
            // The coming-from-info flag is set before the canvas is reactivated.
            cnvUpgrades.GetComponent<UpgradesUI>().SetComingFromInfo(true);
            cnvUpgrades.SetActive(true);
        }else{
            cnvStore.GetComponent<StoreUI>().SetComingFromInfo(true);
            cnvStore.SetActive(true);
        }

        cnvBackground.SetActive(false);
        cnvGenericWindow_type2.SetActive(false);
    }

    void InitRun()
    {
        cnvLoading.SetActive(true);
        // All running tweens are cancelled before the fade starts, and LoadGame loads the game
        // scene when the fade completes.
        LeanTween.cancelAll();
        LeanTween.alpha(fadeImage.rectTransform, 1, .5f).setOnComplete(LoadGame);
        Singleton<AudioManager>.Instance.StopSong();
    }

    void LoadGame()
    {
        Singleton<Preloader>.Instance.LoadSceneNow("02_Game");
    }

    public void FacebookOnClick()
    {
        Application.OpenURL("https://www.facebook.com/examplegames");
    }
    
    public void TwitterOnClick()
    {
        Application.OpenURL("https://twitter.com/examplegames");
    }
    
    public void WebOnClick()
    {
        Application.OpenURL("https://www.examplegames.example");
    }

    public void ShowLeaderboard()
    {
        Singleton<SocialManager>.Instance.ShowRanking();
    }

    public void ShowAchievements()
    {
        Singleton<SocialManager>.Instance.ShowAchievements();
    }

    public void SetComingFromMyHero(bool value)
    {
        _comingFromMyHero = value;
    }

    public bool GetComingFromMyHero()
    {
        return _comingFromMyHero;
    }

    /// <summary>
    /// Sets the state that OpenBack and Update read, without touching any canvas.
    /// </summary>
    public void SetState(MenuState newState)
    {
        menuState = newState;
    }

    public void RestorePurchases()
    {
        IAPManager.Instance.RestorePurchases();
    }
}
