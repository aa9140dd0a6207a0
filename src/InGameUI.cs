/*
 * Coordinates the in-game canvases, the two cameras and the HUD for a run. Start registers
 * InitLoad, InitRun and LevelCompleted with GameManager, and OnDisable removes them. The stats and
 * gold delegates are subscribed only while the object is enabled. Most full-screen panels switch
 * rendering from the game camera to cameraUI, and closing pause or the save panel switches it
 * back. After a level, the reward flow runs OpenSelectPower, then OpenReward, then CloseReward or
 * DiscardReward, then OpenSaveGame. CloseSaveGame then deletes the run save and fires the
 * loading-map callbacks that InitLoad is registered for.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Rendering;
using System.Text;

public class InGameUI : SemiSingleton<InGameUI>
{
    #region Designer variables
    [Header("Game designer")]
    public Color spellColor;
    public Color talentColor;
    #endregion
    #region Programer variables
    [Header("Programer variables")]
    public GameObject cnvGame;
    public GameObject cnvRevivir;
    public GameObject cnvEndGame;
    public GameObject cnvRewardPower;
    public GameObject cnvSelectPower;
    public GameObject cnvPause;
    public GameObject cnvInfoPower;
    /// <summary>
    /// Confirmation window that SureToGoMenu opens before leaving to the main menu.
    /// </summary>
    public GameObject cnvcnvGenericWindow;
    public GameObject cnvLoading;
    public GameObject cnvMinimap;
    public GameObject cnvEndLevel;
    public GameObject cnvSaveGame;
    public GameObject cnvRunStats;
    public GameObject cnvLevelProgress;
    public GameObject cnvRateUs;

    public GameObject cameraUI;
    public GameObject fadeImage;
    public Camera cameraInGame;
    public Sprite[] spritesPrestiges;

    public Slider healthBar;
    public Slider manaBar;
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI manaText;
    public TextMeshProUGUI[] txtsGold;

    public Color col_NoMana;

    public GameObject btSpellEquiped;
    public GameObject pnlShortcutSpell;

    public Controls selectedControls;

    
    private PlayerManager _player;
    private GameObject _mainCamera;
    /// <summary>
    /// Set only by SureToGoMenu and cleared by OpenMenu or ClosePause. It decides whether OpenMenu
    /// records the run's statistics.
    /// </summary>
    private bool _comingFromPause;
    /// <summary>
    /// True once the extra power pick granted by BookOfLegendsItemBought has been taken in the
    /// current reward flow.
    /// </summary>
    private bool _doublePowerDone = false;
    /// <summary>
    /// Read and written by other code through the getter and setter below. This class only resets
    /// it when a reward flow ends.
    /// </summary>
    private bool _firstSelectPowerDone = false;
    #endregion
    #region StandardMethods
    private void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so the delegates stop
        // calling this object while it is disabled.
        EventManager.UpdateStatsDelegate += UpdateStats;
        EventManager.UpdateGoldDelegate += UpdateGoldText;
    }
    private void OnDisable()
    {
        EventManager.UpdateStatsDelegate -= UpdateStats;
        EventManager.UpdateGoldDelegate -= UpdateGoldText;
        Singleton<GameManager>.Instance.RemoveOnGameFunction(InitRun);
        Singleton<GameManager>.Instance.RemoveOnLevelCompletedFunction(LevelCompleted);
        Singleton<GameManager>.Instance.RemoveOnLoadingMapFunction(InitLoad);
    }

    void Start()
    {
        _player = SemiSingleton<PlayerManager>.Instance;
        // Caches the game camera's GameObject, because every panel switch toggles that object
        // rather than the Camera component.
        _mainCamera = cameraInGame.gameObject;

        Singleton<GameManager>.Instance.AddOnGameFunction(InitRun);
        Singleton<GameManager>.Instance.AddOnLevelCompletedFunction(LevelCompleted);
        Singleton<GameManager>.Instance.AddOnLoadingMapFunction(InitLoad);

        int temp = selectedControls.GetPosById(Singleton<SaveManager>.Instance.saveData.controlsSelectedID);
       
        UpdateStats();
    }

    private void Update()
    {
        // Joystick button 10 toggles normal pause and button 11 opens pause in map mode. Either
        // button closes pause if it is already open.
        if(Input.GetKeyDown(KeyCode.Joystick1Button10))
        {
            if (cnvPause.activeInHierarchy)
            {
                ClosePause();
            }
            else
            {
                OpenPause();
            }
        }
        else if(Input.GetKeyDown(KeyCode.Joystick1Button11))
        {
            if (cnvPause.activeInHierarchy)
            {
                ClosePause();
            }
            else
            {
                OpenPauseMap();
            }
        }
    }
    #endregion
    #region Functions
    /// <summary>
    /// Called when a run starts. It swaps the loading screen for the HUD and minimap and refreshes
    /// gold, health, mana and the spell button.
    /// </summary>
    void InitRun()
    {
        cnvGame.SetActive(true);
        cnvMinimap.SetActive(true);
        cnvLoading.SetActive(false);
        UpdateGoldText();
        UpdateStats();
        UpdatePowerEquiped();
    }

    public void LevelCompleted()
    {
        cnvGame.SetActive(false);
        cnvMinimap.SetActive(false);
        cnvEndLevel.SetActive(true);
    }
    /// <summary>
    /// Called when a map starts loading. It shows the loading canvas, restores the game camera and
    /// hides every overlay, so the new map starts with no leftover panel.
    /// </summary>
    void InitLoad()
    {
        cnvLoading.SetActive(true);

        _mainCamera.SetActive(true);
        cameraUI.SetActive(false);
        cnvGame.SetActive(false);
        cnvEndGame.SetActive(false);
        cnvRevivir.SetActive(false);
        cnvPause.SetActive(false);
        cnvSelectPower.SetActive(false);
        cnvRewardPower.SetActive(false);
        cnvcnvGenericWindow.SetActive(false);
        cnvEndLevel.SetActive(false);
        cnvSaveGame.SetActive(false);
    }

    public void OpenLevelProgress()
    {
        cnvLevelProgress.SetActive(true);
    }

    /// <summary>
    /// Activa cnvSelectPower y hace las llamadas necesarias para que cameraUI sea el render de la cámara en vez de cameraInGame
    /// </summary>
    public void OpenSelectPower()
    {
        // Switches to cameraUI before choosing the panel. On a boss level the power choice is
        // skipped and the save panel opens directly, with cameraUI still rendering.
        _mainCamera.SetActive(false);
        cameraUI.SetActive(true);

        if (SemiSingleton<GamePlayManager>.Instance.GetIsBossLvl())
        {
            OpenSaveGame();
        }
        else
        {
            cnvSelectPower.SetActive(true);
           
            // Hides the end-of-level panel so it does not stay under the power selection.
            cnvEndLevel.SetActive(false);
        }

    }

    /// <summary>
    /// Abre el panel de recompensa, y le envia los datos del poder recibido
    /// </summary>
    /// <param name="power">Recompenda obtenida</param>
    public void OpenReward(Power power)
    {
        _mainCamera.SetActive(false);
        cameraUI.SetActive(true);
       
        // The panel is filled before it is activated, so its first visible frame already shows the
        // received power.
        cnvRewardPower.GetComponent <RewardPowerUI>().FillData(power);
        cnvRewardPower.SetActive(true);
    }

    /// <summary>
    /// Cierra el paenl de recompensa, y continua la partida
    /// </summary>
    public void CloseReward()
    {
        cnvRewardPower.SetActive(false);
        cnvSelectPower.SetActive(false);

        // With the book bought, the first close reopens power selection and sets _doublePowerDone.
        // The next close goes to the save panel and clears both flags. Without the book, the first
        // close goes straight to saving.
        if (Singleton<SaveManager>.Instance.saveData.BookOfLegendsItemBought && !_doublePowerDone)
        {
            OpenSelectPower();
            _doublePowerDone = true;
        }
        else
        {
            OpenSaveGame();
            _doublePowerDone = false;
            _firstSelectPowerDone = false;
        }
    }

    /// <summary>
    /// Discarding goes straight to saving and resets the double-pick flags.
    /// </summary>
    public void DiscardReward()
    {
        cnvRewardPower.SetActive(false);
        cnvSelectPower.SetActive(false);
        OpenSaveGame();
        _doublePowerDone = false;
        _firstSelectPowerDone = false;
    }

    /// <summary>
    /// Abre el panel de guardado de partida
    /// </summary>
    public void OpenSaveGame()
    {
        cnvSaveGame.SetActive(true);
    }

    public void CloseSaveGame()
    {
        _mainCamera.SetActive(true);
        cameraUI.SetActive(false);
        cnvSaveGame.SetActive(false);
        // RunSaveManager must sit on the same GameObject. The run save is deleted before the next
        // map load is triggered.
        GetComponent<RunSaveManager>().DeleteRunSave();
        Singleton<GameManager>.Instance.InvokeOnLoadingMap();
    }

    public void OpenEndGame()
    {
        cnvEndGame.SetActive(true);
    }

    public void OpenRevive()
    {
        cnvRevivir.SetActive(true);
    }

    public void OpenRunStats()
    {
        cnvEndGame.SetActive(false);
        cnvRunStats.SetActive(true);
    }

    public void SureToGoMenu()
    {
        _comingFromPause = true;
        cnvcnvGenericWindow.SetActive(true);
        // OpenMenu is passed to ModalWindowUI.OpenWindow as the first callback and null as the
        // second.
        cnvcnvGenericWindow.GetComponent<ModalWindowUI>().OpenWindow(OpenMenu, null);
    }
    /// <summary>
    /// Se encarga de cargar la escena de MainMenu y resetear los ajustes necesarios para la carga
    /// </summary>
    public void OpenMenu()
    {
        // Pause sets timeScale to 0, so it is restored here before the scene change.
        Time.timeScale = 1f;

        bool rateUsActive = false;

        // Run statistics are recorded only when the exit came through the pause confirmation, and
        // the flag is cleared afterward.
        if (_comingFromPause)
        {
            SemiSingleton<StatsManager>.Instance.UpdateScoreRecord(SemiSingleton<ScoreManager>.Instance.CalculateFinalScore());
            Singleton<GameManager>.Instance.AddTimePlayed();
            SemiSingleton<StatsManager>.Instance.SetTimeSinceLevelStarted();
            SemiSingleton<StatsManager>.Instance.AddTotalTime();
            SemiSingleton<StatsManager>.Instance.AddGoldCollected(_player.GetNGold());
            SemiSingleton<StatsManager>.Instance.AddTotalRoomsExplored();
            SemiSingleton<StatsManager>.Instance.AddTotalPowersLearned(SemiSingleton<InventoryManager>.Instance.GetAllPowers().Length - 1);
            SemiSingleton<StatsManager>.Instance.AddTotalEnemiesKilled();
            SemiSingleton<StatsManager>.Instance.AddTotalChestsOpened();
            SemiSingleton<StatsManager>.Instance.AddTotalObjectsBroken();
            SemiSingleton<StatsManager>.Instance.AddTotalSpellCast();
            _comingFromPause = false;
        }

        // The rating prompt is checked only while the run-stats panel is showing and the rating
        // panel is not already open. If CheckRateUs returns true, the scene load is held back and
        // the rating panel opens instead. A later call with the rating panel active skips the
        // check and loads the menu.
        if(cnvRunStats.activeSelf && !cnvRateUs.activeSelf)
        {
            rateUsActive = cnvRateUs.GetComponent<RateUs>().CheckRateUs();
        }

        if (!rateUsActive)
        {
           
            Singleton<AudioManager>.Instance.StopAmbientSound();
            SceneManager.LoadScene("01_MainMenu");
        }
        else
        {
            OpenRateUs();
        }
    }

    public void OpenInfoPower()
    {
        cnvInfoPower.SetActive(true);
    }

    public void OnApplicationPause()
    {
        // Pausing on application pause happens only in the Game state, outside testing mode, and
        // after the tutorial has been played.
        if (Singleton<GameManager>.Instance.GetState() == State.Game
            && !SemiSingleton<GamePlayManager>.Instance.testing && Singleton<SaveManager>.Instance.saveData.HasPlayTutorial)
        {
            OpenPause();
        }
    }
    public void OpenPause()
    {
        _mainCamera.SetActive(false);
        cameraUI.SetActive(true);
        cnvPause.GetComponent<PauseUI>().SetComingFromMap(false);
        cnvPause.SetActive(true);

        // Freezes gameplay that is scaled by time. EndClosingPause sets the time scale back to 1.
        Time.timeScale = 0f;

        SemiSingleton<MiniMapManager>.Instance.ShowBigMinimap();
        SemiSingleton<TouchScreen>.Instance.SetActive(false);
    }

    public void OpenPauseMap()
    {
        _mainCamera.SetActive(false);
        cameraUI.SetActive(true);
        // The only difference from OpenPause is telling PauseUI that it was opened in map mode.
        cnvPause.GetComponent<PauseUI>().SetComingFromMap(true);
        cnvPause.SetActive(true);

        Time.timeScale = 0f;

        SemiSingleton<MiniMapManager>.Instance.ShowBigMinimap();
        SemiSingleton<TouchScreen>.Instance.SetActive(false);
    }

    public void ClosePause()
    {
        // The game camera is re-enabled before the close animation runs, while cameraUI is still
        // active. Its AudioListener stays off until EndClosingPause turns it back on.
        _mainCamera.GetComponent<AudioListener>().enabled = false;
        _mainCamera.SetActive(true);
        _comingFromPause = false;

        cnvPause.GetComponent<PauseUI>().AnimateClose();
    }

    /// <summary>
    /// Completes what ClosePause started: it drops cameraUI, restores audio, time scale, the small
    /// minimap and touch input.
    /// </summary>
    public void EndClosingPause()
    {
        cameraUI.SetActive(false);
        _mainCamera.GetComponent<AudioListener>().enabled = true;

        Time.timeScale = 1f;
        
        SemiSingleton<MiniMapManager>.Instance.ShowLittleMinimap();
        SemiSingleton<TouchScreen>.Instance.SetActive(true);
    }

    public void OpenRateUs()
    {
        cnvRateUs.SetActive(true);
    }

    public void NoEnoughMana()
    {
        Color white = new Color(1f, 1f, 1f);
        var backgoundMana = manaBar.transform.GetChild(0).gameObject;

        // The flash starts only while the background is plain white. During a flash it holds
        // col_NoMana, so repeated calls are ignored until it is restored.
        if (backgoundMana.GetComponent<Image>().color == white)
        {
            var backgoundManaFill = manaBar.transform.GetChild(1).GetChild(0).gameObject;
            var original = backgoundManaFill.GetComponent<Image>().color;
            backgoundMana.GetComponent<Image>().color = col_NoMana;
            backgoundManaFill.GetComponent<Image>().color = col_NoMana;


            // Each bar part ping-pongs its alpha toward 0.3 over 0.5 s for 4 loops. On completion
            // the background goes back to white and the fill to the color it had before.
            LeanTween.alpha(backgoundMana.GetComponent<RectTransform>(), 0.3f, 0.5f).setLoopPingPong().setLoopCount(4).setOnComplete(() => backgoundMana.GetComponent<Image>().color = white);
            LeanTween.alpha(backgoundManaFill.GetComponent<RectTransform>(), 0.3f, 0.5f).setLoopPingPong().setLoopCount(4).setOnComplete(() => backgoundManaFill.GetComponent<Image>().color = original);
        }


    }

    public void OpenPanelShortculSpells()
    {
        // Acts as a toggle: it closes the panel through SpellShortcutManagerUI when the panel is
        // visible, and activates it otherwise.
        if (pnlShortcutSpell.activeInHierarchy)
        {
            pnlShortcutSpell.GetComponentInChildren<SpellShortcutManagerUI>().ClosePanel();          
        }
        else
        {
            pnlShortcutSpell.SetActive(true);
        }
    }

    #endregion

    #region Updaters
    /// <summary>
    /// Se encarga de actualizar toda la parte de vida y mana del jugador
    /// </summary>
    public void UpdateStats()
    {
        // Returns early when the HUD text reference is unassigned.
        if(healthText == null)
        {
            return;
        }
        float life = SemiSingleton<PlayerManager>.Instance.statsTemp.maxLife;
        float mana = SemiSingleton<PlayerManager>.Instance.statsTemp.maxMana;

        // These hold current life and mana, not percentages. With life 30 and maxLife 120, the
        // text reads 30/120 and the bar value is 0.25.
        float lifePerc = _player.GetLife();
        float manaPerc = _player.GetMana();

        healthText.text = string.Empty + lifePerc + "/" + life + " <sprite=6>";
        manaText.text = string.Empty + manaPerc + "/" + mana + " <sprite=5>";

        float fixPerc = lifePerc/life;
        healthBar.value = fixPerc;

        fixPerc = manaPerc/mana;
        manaBar.value = fixPerc;

        
    }

    public void UpdateGoldText()
    {
        // Every gold label gets the same gold count.
        for (int i = 0; i < txtsGold.Length; i++)
        {
            txtsGold[i].text = "" + SemiSingleton<PlayerManager>.Instance.GetNGold() + "<sprite=0>";
        }
    }

    public void UpdatePowerEquiped()
    {
        int number = 0;
        // The shortcut icon defaults to the spell's own icon. When ghostfire is active, the two
        // fireball types switch to their ghost icons.
        btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = SemiSingleton<InventoryManager>.Instance.equippedSpell.iconShorcut;

        if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
        {
            if (SemiSingleton<InventoryManager>.Instance.equippedSpell.type == PowerType.Fireball)
            {
                Spell_FireBall spellFireball = (Spell_FireBall)SemiSingleton<InventoryManager>.Instance.equippedSpell;
                btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = spellFireball.ghostIconShortcut;

            }
            else if (SemiSingleton<InventoryManager>.Instance.equippedSpell.type == PowerType.FireballArc)
            {
                Spell_FireBallArc spellFireballArc = (Spell_FireBallArc)SemiSingleton<InventoryManager>.Instance.equippedSpell;
                btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = spellFireballArc.ghostIconShortcut;
            }
        }

        StringBuilder strinbBuilder = new StringBuilder(30);

        // Mana cost is appended first, then life cost, and number counts how many costs are shown.
        // With mana 10 and life 5, the text is "10 <sprite=5>  5 <sprite=6>" and the wide layout
        // is used.
        if (SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealManaCost() > 0)
        {
            int power = SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealManaCost();
            strinbBuilder.Append(power + " <sprite=5>  ");
            number++;
        }
        if (SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealLifeCost() > 0)
        {
            strinbBuilder.Append(SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealLifeCost() + " <sprite=6>");
            number++;
        }

        // Zero or one cost uses a 160-wide box at x 28. Two costs use a 242-wide box shifted to x
        // -14.4.
        if(number <= 1)
        {
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(160, 46);
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(28, -3.8f);
        }
        else
        {
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(242, 46);
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-14.4f, -3.8f);
        }
        btSpellEquiped.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = strinbBuilder.ToString();


    }

    public bool GetFirstSelectPowerDone()
    {
        return _firstSelectPowerDone;
    }

    public void SetFirstSelectPowerDone(bool value)
    {
        _firstSelectPowerDone = value;
    }

   
    #endregion

}
