/*
 * Runs a pause screen with four tab panels (spells, stats, talents and map) and a scale-and-fade
 * entry and exit on pnlPausa that ignores time scale. Each Open method shows one panel, hides the
 * others, swaps button sprites and label colours, and records the tab so OnEnable can reopen it.
 * SetComingFromMap makes the next open show the map without recording it. AnimateClose deactivates
 * the whole object after its fade and, outside boss levels, tells InGameUI the pause has closed.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class PauseUI : MonoBehaviour
{
    public GameObject pnlPausa;

    public GameObject panelStats;
    public GameObject panelTalents;
    public GameObject panelSpells;
    public GameObject panelMap;

    public Image btSpells;
    public Image btStats;
    public Image btTalents;
    public Image btMap;

    public Sprite spriteSelected;
    public Sprite spriteUnselected;

    public TextMeshProUGUI textStage;
    public TextMeshProUGUI textLevel;

    public Image imgPrestige;

    /// <summary>
    /// Read from the talents label in Start before any Open call recolours it, so it holds the
    /// label's starting colour.
    /// </summary>
    private Color colorUnselected;

    [Header("Entry Animation")]
    public LeanTweenType entryEaseType;
    public float entryTime = 0.2f;

    private bool _init = false;

    /// <summary>
    /// Remembered tab for reopening. OpenMap(false) leaves it untouched, so a trip through the map
    /// keeps the earlier choice.
    /// </summary>
    private PauseTab _actualTab;

    // Start is called before the first frame update
    void Start()
    {
        // Must come before the Open calls below, because they assign this colour to unselected
        // labels.
        colorUnselected = btTalents.gameObject.GetComponentInChildren<TextMeshProUGUI>().color;

        if (!_comingFromMap)
        {
            OpenSpells();
        }
        else
        {
            OpenMap(false);
        }

        // Set to Spells even after OpenMap(false), so a later normal open starts on spells.
        _actualTab = PauseTab.Spells;

        pnlPausa.SetActive(false);

        AnimateEntry();

        _init = true;
    }

    private void OnEnable()
    {
        // Skipped on the first enable, which comes before Start. Start does the same work once
        // colorUnselected is known.
        if (_init)
        {
            if (!_comingFromMap)
            {
                switch (_actualTab)
                {
                    case PauseTab.Spells:
                        OpenSpells();
                        break;
                    case PauseTab.Talents:
                        OpenTalents();
                        break;
                    case PauseTab.Stats:
                        OpenStats();
                        break;
                    case PauseTab.Map:
                        OpenMap(true);
                        break;
                }
            }
            else
            {
                OpenMap(false);
            }

            pnlPausa.SetActive(false);
            AnimateEntry();
        }
    }

    /// <summary>
    /// All four panels are hidden whenever the pause object turns off, so the next enable shows
    /// only the tab it opens.
    /// </summary>
    private void OnDisable()
    {
        panelSpells.SetActive(false);
        panelStats.SetActive(false);
        panelTalents.SetActive(false);
        panelMap.SetActive(false);
    }

    #region animation
    /// <summary>
    /// True from AnimateEntry until its scale tween completes; callers read it through
    /// GetIsAnimatingEntry.
    /// </summary>
    bool _animatingEntry;

    public void AnimateEntry()
    {
        _animatingEntry = true;
        this.pnlPausa.transform.localScale = Vector3.zero;
        // pnlPausa must carry a CanvasGroup. Alpha and scale start at zero so the panel grows and
        // fades in together.
        this.pnlPausa.GetComponent<CanvasGroup>().alpha = 0;
        this.pnlPausa.SetActive(true);
        // Both entry tweens ignore time scale, so they still play when the game is paused at
        // timeScale 0.
        LeanTween.alphaCanvas(this.pnlPausa.GetComponent<CanvasGroup>(), 1, this.entryTime).setIgnoreTimeScale(true);
        LeanTween.scale(this.pnlPausa, Vector3.one, this.entryTime).setEase(entryEaseType).setIgnoreTimeScale(true).setOnComplete(()=>
        {
            _animatingEntry = false;
        });
    }

    public void AnimateClose()
    {
        // Starts from full scale and alpha wherever the entry had reached, so closing during entry
        // snaps to full first.
        this.pnlPausa.transform.localScale = Vector3.one;
        this.pnlPausa.GetComponent<CanvasGroup>().alpha = 1;
        this.pnlPausa.SetActive(true);
        LeanTween.scale(this.pnlPausa, Vector3.zero, this.entryTime).setEase(entryEaseType).setIgnoreTimeScale(true);
        // Completion hangs on the alpha tween, which has the same duration as the scale tween.
        LeanTween.alphaCanvas(this.pnlPausa.GetComponent<CanvasGroup>(), 0, this.entryTime).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            this.pnlPausa.SetActive(false);

            this.gameObject.SetActive(false);
            if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            {
                SemiSingleton<InGameUI>.Instance.EndClosingPause();
            }
            // Scale is put back to one after deactivation so the panel isn't left at zero.
            this.pnlPausa.transform.localScale = Vector3.one;
        });
    }
    #endregion

    #region Pannel changes
    public void OpenSpells()
    {
        panelSpells.gameObject.SetActive(true);
        panelStats.gameObject.SetActive(false);
        panelTalents.gameObject.SetActive(false);
        panelMap.gameObject.SetActive(false);

        btSpells.overrideSprite = spriteSelected;
        btStats.overrideSprite = spriteUnselected;
        btTalents.overrideSprite = spriteUnselected;

        // On boss levels the map button keeps its current sprite and colour when other tabs open.
        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.overrideSprite = spriteUnselected;

        btSpells.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        btStats.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;
        btTalents.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        _actualTab = PauseTab.Spells;
    }
    public void OpenStats()
    {
        panelStats.gameObject.SetActive(true);
        panelSpells.gameObject.SetActive(false);
        panelTalents.gameObject.SetActive(false);
        panelMap.gameObject.SetActive(false);

        btStats.overrideSprite = spriteSelected;
        btSpells.overrideSprite = spriteUnselected;
        btTalents.overrideSprite = spriteUnselected;

        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.overrideSprite = spriteUnselected;

        btStats.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        btSpells.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;
        btTalents.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        _actualTab = PauseTab.Stats;
    }
    public void OpenTalents()
    {
        panelTalents.gameObject.SetActive(true);
        panelSpells.gameObject.SetActive(false);
        panelStats.gameObject.SetActive(false);
        panelMap.gameObject.SetActive(false);

        btTalents.overrideSprite = spriteSelected;
        btStats.overrideSprite = spriteUnselected;
        btSpells.overrideSprite = spriteUnselected;

        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.overrideSprite = spriteUnselected;

        btTalents.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        btSpells.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;
        btStats.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        if (!SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            btMap.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        _actualTab = PauseTab.Talents;
    }
    public void OpenMap(bool changeTab = true)
    {
        panelMap.gameObject.SetActive(true);
        panelTalents.gameObject.SetActive(false);
        panelSpells.gameObject.SetActive(false);
        panelStats.gameObject.SetActive(false);

        // Showing the map tab also asks MiniMapManager for the large minimap.
        SemiSingleton<MiniMapManager>.Instance.ShowBigMinimap();

        // Stages 1 to 3 write a coloured rich-text stage label and the current level; any other
        // stage leaves both texts as they were.
        switch (SemiSingleton<GamePlayManager>.Instance.GetStage())
        {
            case 1:
                textStage.text = "<color=#f6d056>" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("stage") + " 1</color>";
                textLevel.text = string.Empty + Singleton<LocalizationManager>.Instance.GetLocalizedValue("level") + " " + SemiSingleton<GamePlayManager>.Instance.GetLvl();
                break;
            case 2:
                textStage.text = "<color=#f6d056>" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("stage") + " 2</color>";
                textLevel.text = string.Empty + Singleton<LocalizationManager>.Instance.GetLocalizedValue("level") + " " + SemiSingleton<GamePlayManager>.Instance.GetLvl();
                break;
            case 3:
                textStage.text = "<color=#f6d056>" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("stage") + " 3</color>";
                textLevel.text = string.Empty + Singleton<LocalizationManager>.Instance.GetLocalizedValue("level") + " " + SemiSingleton<GamePlayManager>.Instance.GetLvl();
                break;
        }

        // The prestige index is capped at 5: values 0 to 5 pick their own sprite, and 6 or more
        // reuse index 5 (Prestige 8 gives sprite 5). Boss levels read the sprites from
        // InGameBossUI, others from InGameUI.
        if (Singleton<SaveManager>.Instance.saveData.Prestige < 6)
        {
            if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            {
                imgPrestige.sprite = SemiSingleton<InGameBossUI>.Instance.spritesPrestiges[Singleton<SaveManager>.Instance.saveData.Prestige];
            }

            else
            {
                imgPrestige.sprite = SemiSingleton<InGameUI>.Instance.spritesPrestiges[Singleton<SaveManager>.Instance.saveData.Prestige];
            }
        }
        else
        {
            if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            {
                imgPrestige.sprite = SemiSingleton<InGameBossUI>.Instance.spritesPrestiges[5];
            }

            else
            {
                imgPrestige.sprite = SemiSingleton<InGameUI>.Instance.spritesPrestiges[5];
            }
        }

        // Unlike the other tabs, this one restyles btMap even on boss levels.
        btMap.overrideSprite = spriteSelected;
        btTalents.overrideSprite = spriteUnselected;
        btStats.overrideSprite = spriteUnselected;
        btSpells.overrideSprite = spriteUnselected;

        btMap.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
        btTalents.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;
        btSpells.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;
        btStats.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = colorUnselected;

        // A false value keeps _actualTab, so a map forced by SetComingFromMap doesn't replace the
        // remembered tab.
        if (changeTab) _actualTab = PauseTab.Map;
    }
    #endregion

    public bool GetIsAnimatingEntry()
    {
        return _animatingEntry;
    }

    /// <summary>
    /// Read on the next Start or OnEnable. While true, the pause opens on the map instead of the
    /// remembered tab.
    /// </summary>
    public void SetComingFromMap(bool value)
    {
        _comingFromMap = value;
    }

    bool _comingFromMap;
}
