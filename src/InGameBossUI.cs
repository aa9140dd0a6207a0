/*
 * Drives the boss-scene interface: it switches between the game, pause, revive, end, victory,
 * run-stats and prestige-reward canvases, freezes time while paused and restores it before the
 * main menu loads. Health, mana and gold readouts refresh through EventManager delegates that are
 * subscribed while the object is enabled, and they read the player fetched in Start. Leaving from
 * the pause menu goes through a confirmation window that flags the run as abandoned, so OpenMenu
 * records its stats before it loads the menu scene. It also draws the equipped spell's icon and
 * cost badge and flashes the mana bar in a warning colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Reached from other scripts through SemiSingleton&lt;InGameBossUI&gt;.Instance; LoadingBossScene
/// uses it to show cnvGame after the boss entry.
/// </summary>
public class InGameBossUI : SemiSingleton<InGameBossUI>
{
    [Header("Programer variables")]
    public GameObject            cnvGame;
    public GameObject        cnvRevivir;
    public GameObject       cnvEndGame;
    public GameObject       cnvVictory;
    public GameObject         cnvPause;
    public GameObject cnvcnvGenericWindow;
    public GameObject       cnvLoading;
    public GameObject        cnvRunStats;
    public GameObject   cnvRewardPrestige;

    public GameObject            fadeImage;
    public Camera            cameraInGame;

    public Sprite[]       spritesPrestiges;
    public Slider              healthBar;
	public Slider                manaBar;
    public TextMeshProUGUI     healthText;
	public TextMeshProUGUI       manaText;
    public TextMeshProUGUI[]     txtsGold;

    public Color             col_NoMana;

    public GameObject      btSpellEquiped;
    public GameObject     pnlShortcutSpell;

    public Controls selectedControls;

    PlayerManager _player;

    GameObject _mainCamera;

    /// <summary>
    /// Set only by the confirm callback in SureToGoMenu, and read and cleared in OpenMenu.
    /// </summary>
    bool _comingFromPause = false;

    void Start () 
	{
        _player = SemiSingleton<PlayerManager>.Instance;
        int controlSelected = selectedControls.GetPosById(Singleton<SaveManager>.Instance.saveData.controlsSelectedID);

        // This comes after _player is assigned because UpdateStats reads the player's life and
        // mana.
        UpdateStats();
        UpdateGoldText();
	}

    void OnEnable()
    {
        // Each subscription is removed in OnDisable, so a disabled UI gets no stat or gold
        // callbacks.
        EventManager.UpdateStatsDelegate += UpdateStats;

        EventManager.UpdateGoldDelegate += UpdateGoldText;
    }

    void OnDisable()
    {
        EventManager.UpdateStatsDelegate -= UpdateStats;

        EventManager.UpdateGoldDelegate -= UpdateGoldText;
    }

    public void OpenPanelShortculSpells()
    {
        // When the panel is already visible, the child SpellShortcutManagerUI is asked to close
        // it, so its own closing logic runs instead of a plain deactivate.
        if(pnlShortcutSpell.activeInHierarchy == true)
        {
            pnlShortcutSpell.GetComponentInChildren<SpellShortcutManagerUI>().ClosePanel();
        }
        else
        {
            pnlShortcutSpell.SetActive(true);
        }
    }

    public void OpenVictory()
    {
        cnvVictory.SetActive(true);
    }

    public void OpenEndGame()
    {
        cnvEndGame.SetActive(true);
        cnvGame.SetActive(false);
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

    public void OpenRewardPrestige()
    {
        // The reward screen appears only when Prestige is 5 or less and the level is completed; a
        // prestige of 6, or a run that ended any other way, goes straight to the menu.
        if(Singleton<SaveManager>.Instance.saveData.Prestige <= 5 && Singleton<GameManager>.Instance.GetState() == State.LevelCompleted)
        {
            cnvRunStats.SetActive(false);
            cnvRewardPrestige.SetActive(true);
        }
        else
        {
            OpenMenu();
        }
    }

    public void SureToGoMenu()
    {
        cnvcnvGenericWindow.SetActive(true);
        // The first callback runs on confirm and the second is null; confirming marks the exit as
        // coming from pause, so OpenMenu flushes the run's stats.
        cnvcnvGenericWindow.GetComponent<ModalWindowUI>().OpenWindow(() => { _comingFromPause = true; OpenMenu(); }, null);
    }

    public void OpenMenu()
    {
        // Pause sets timeScale to 0, and Time.timeScale is global and persists across scene loads,
        // so it is reset before the menu is loaded.
        Time.timeScale = 1;

        //if we come from pause we update stats that did not add yet
        if(_comingFromPause)
        {
            // The score record is updated from the final score first, then playtime is added and
            // the level timer is read before the total time is accumulated.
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

            // Cleared so the boss-level state does not carry over to the next run.
            SemiSingleton<GamePlayManager>.Instance.isBoosLvl = false;
        }
        Singleton<Preloader>.Instance.LoadSceneNow("01_MainMenu", false);
    }

    public void OnApplicationPause()
    {
        // The pause menu opens only during the Game state, so it is never layered over end, revive
        // or victory screens.
        if(Singleton<GameManager>.Instance.GetState() == State.Game)
        {
            OpenPause();
        }
    }

    public void OpenPause()
    {
        cnvPause.SetActive(true);
        cnvGame.SetActive(false);
        // Freezing time and turning off touch input keeps the player from moving or being hit
        // while the pause canvas is shown.
        Time.timeScale = 0;
        SemiSingleton<TouchScreen>.Instance.SetActive(false);
    }

    public void ClosePause()
    {
        // Reverses every step of OpenPause.
        Time.timeScale = 1;
        SemiSingleton<TouchScreen>.Instance.SetActive(true);
        cnvPause.SetActive(false);
        cnvGame.SetActive(true);
    }

    public void UpdateStats()
    {
        // Returns early when no text is assigned, so the readouts are never partly filled.
        if(healthText == null)
            return;
        
        float maxLife = _player.statsTemp.maxLife;
        float maxMana = _player.statsTemp.maxMana;
        float currentLife = _player.GetLife();
        float currentMana = _player.GetMana();
        // TextMeshPro inline sprite tags follow the numbers; 30 life of 50 shows "30/50
        // <sprite=6>".
        healthText.text = "" + currentLife + "/" + maxLife + " <sprite=6>";
        manaText.text   = "" + currentMana + "/" + maxMana + " <sprite=5>";

        float perc;
        // The slider gets the fraction of the maximum, so 30 of 50 gives 0.6.
        perc = currentLife / maxLife;
        healthBar.value = perc;
        perc = currentMana / maxMana;
        manaBar.value = perc;
    }

    public void UpdateGoldText()
    {
        //update all text golds on the ui that exists, we need to have a public list that stores all text gold
        for(int i = 0; i < txtsGold.Length; i++)
        {
            // Every registered gold label shows the same count followed by sprite 0.
            txtsGold[i].text = "" + SemiSingleton<PlayerManager>.Instance.GetNGold() + "<sprite=0>";
        }
    }

    public void UpdatePowerEquiped()
    {
        // Child 1 of the button holds the icon image, and child 0 is the cost background with its
        // text as its own first child.
        btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = SemiSingleton<InventoryManager>.Instance.equippedSpell.iconShorcut;
        // With ghostfire on, only Fireball and FireballArc switch to their ghost icons; other
        // spell types keep the icon set above.
        if(SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
        {
            if(SemiSingleton<InventoryManager>.Instance.equippedSpell.type == PowerType.Fireball)
            {
                Spell_FireBall power = ((Spell_FireBall) SemiSingleton<InventoryManager>.Instance.equippedSpell);
                btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = power.ghostIconShortcut;
            }
            else if(SemiSingleton<InventoryManager>.Instance.equippedSpell.type == PowerType.FireballArc)
            {
                Spell_FireBallArc power = ((Spell_FireBallArc) SemiSingleton<InventoryManager>.Instance.equippedSpell);
                btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite = power.ghostIconShortcut;
            }
        }
        // Counts the non-zero costs so the background can fit one or two entries; mana 10 and life
        // 0 gives "10 <sprite=5>  " and a count of 1.
        int contCosts = 0;
        StringBuilder sb = new StringBuilder(30);
        if(SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealManaCost() > 0)
        {
            sb.Append(SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealManaCost() + " <sprite=5>  ");
            contCosts++;
        }
        if(SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealLifeCost() > 0)
        {
            sb.Append(SemiSingleton<InventoryManager>.Instance.equippedSpell.GetRealLifeCost() + " <sprite=6>");
            contCosts++;
        }

        // One cost or none uses the narrow 160-wide background at x 28, and two costs use the
        // 242-wide one at x -14.4.
        if (contCosts <= 1)
        {
            // Set size of Bg
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(160f, 46f);
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(28f, -3.8f);
        }
        else
        {
            // Set size of Bg
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(242f, 46f);
            btSpellEquiped.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-14.4f, -3.8f);
        }
        btSpellEquiped.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = sb.ToString();
    }

    public void NoEnoughMana()
    {
        Color white = new Color(1f, 1f, 1f);
        GameObject backgoundMana = manaBar.transform.GetChild(0).gameObject;

        // A white background means no flash is running, so a second call during a flash does
        // nothing and the saved fill colour is not overwritten by the warning colour.
        if(backgoundMana.GetComponent<Image>().color == white)
        {
            GameObject backgoundManaFill = manaBar.transform.GetChild(1).GetChild(0).gameObject;
            // The fill's own colour is saved before recolouring so it can be restored when the
            // flash ends, while the background goes back to white.
            Color original = backgoundManaFill.GetComponent<Image>().color;

            backgoundMana.GetComponent<Image>().color = col_NoMana;
            backgoundManaFill.GetComponent<Image>().color = col_NoMana;

            // Alpha runs to 0.3 over 0.5 seconds and back for 4 loops; restoring white at the end
            // allows the next flash.
            LeanTween.alpha(backgoundMana.GetComponent<RectTransform>(), 0.3f, 0.5f).setLoopPingPong().setLoopCount(4).setOnComplete( () => 
            {
                backgoundMana.GetComponent<Image>().color = white;
            });

            LeanTween.alpha(backgoundManaFill.GetComponent<RectTransform>(), 0.3f, 0.5f).setLoopPingPong().setLoopCount(4).setOnComplete( () =>
            {
                backgoundManaFill.GetComponent<Image>().color = original;
            });
        }
    }
}
