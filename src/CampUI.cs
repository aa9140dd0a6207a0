/*
 * Drives a hero profile screen with a player tab and a games tab. On Start, and on every later
 * enable, FillStatsWithData reads the save through SaveManager and writes the hero's name and
 * title, level, permanent stats, medal counts and lifetime totals into TextMeshPro fields. The
 * same pass also sets the prestige badge and can play a scale-and-fade entry tween on pnlData.
 * GetIndexFromLvl turns the level into a rank index that selects both the title key and its colour
 * from RoyalTittleData. OpenBack returns to upgrades or stores depending on the last SetOpenedFrom
 * call, so the caller should set that before the screen is used.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
public class CampUI : MonoBehaviour
{

    //INSPECTOR VARIABLES
    public GameObject pnlPlayer;
    public GameObject pnlGames;
    public Sprite tabSelectedSprite;
    public Sprite tabNOSelectedSprite;
    public Image btPlayer;    
    public Image btGames;
    /// <summary>
    /// The TextMeshPro texts under this object are filled by their position in the array
    /// GetComponentsInChildren returns. Only active children are found, in hierarchy order. Only
    /// the first nine get values and any further texts are left unchanged.
    /// </summary>
    public GameObject playerParentTextToFill;
    /// <summary>
    /// Same fill-by-position scheme as playerParentTextToFill, using the first seventeen texts
    /// found under this object.
    /// </summary>
    public GameObject statsParentTextToFill;
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtLevel;
    public TextMeshProUGUI txtBossTrophies;
    public Sprite bossTrophySprite;
    public Sprite bossNOTrophySprite;
    public Image imgBoss;
    public TextMeshProUGUI txtLevelMedals;
    public Sprite levelMedalSprite;
    public Sprite levelNOMedalSprite;
    public Image imgMedal;
    /// <summary>
    /// Each of the five medal arrays is read at indices 0, 1 and 2 (bronze, silver, gold), so each
    /// needs at least three entries.
    /// </summary>
    public TextMeshProUGUI[] timeMedalsTexts;
    public TextMeshProUGUI[] enemiesMedalsTexts;
    public TextMeshProUGUI[] roomsMedalsTexts;
    public TextMeshProUGUI[] chestsMedalsTexts;
    public TextMeshProUGUI[] destrucMedalsTexts;
    public GameObject pnlData;
    /// <summary>
    /// colorBackGround and tittle are both indexed by GetIndexFromLvl, which can return up to 36,
    /// so each array needs 37 entries to cover every level.
    /// </summary>
    public RoyalTittleData data;
    /// <summary>
    /// Its sprite comes from UIMenuManager.spritesPrestiges, read only at indices 0 to 5.
    /// </summary>
    public Image imgPrestige;

    [Header("Entry Animation")]
    public bool animateEntry;
    public LeanTweenType entryEaseType;
    public float entryScaleInit = 10f;
    public float entryTime = 0.5f;

    //CACHE
    private bool openedFromUpgrades;
    /// <summary>
    /// Set only at the end of Start. Unity calls OnEnable before Start on the first activation, so
    /// this guard keeps that first enable from filling and animating a second time.
    /// </summary>
    bool _init;
    /// <summary>
    /// Captured once in Start from the games tab's text. It is then applied to whichever tab is
    /// unselected.
    /// </summary>
    Color _colorUnselected;


    #region MONOBEHAVIOUR

    void Start()
    {
        FillStatsWithData();
        // Prestige values of 6 and above reuse the last sprite, so prestige 8 shows
        // spritesPrestiges[5].
        if (SaveManager.Instance.saveData.Prestige < 6)
        {
            imgPrestige.sprite = UIMenuManager.Instance.spritesPrestiges[SaveManager.Instance.saveData.Prestige];
        }
        else
        {
            imgPrestige.sprite = UIMenuManager.Instance.spritesPrestiges[5];
        }
        if (animateEntry)
        {
            // The panel is deactivated first; AnimateEntry sets the start scale and alpha before
            // turning it back on, so it never appears at full size.
            pnlData.SetActive(false);
            AnimateEntry();
        }
		_colorUnselected = btGames.gameObject.GetComponentInChildren<TextMeshProUGUI>().color;
        _init = true;
    }
	
    void OnEnable()
    {
        // Later enables repeat the Start refresh, so stats changed while the screen was hidden are
        // shown again.
        if (_init)
        {
            FillStatsWithData();
            if (SaveManager.Instance.saveData.Prestige < 6)
            {
                imgPrestige.sprite = UIMenuManager.Instance.spritesPrestiges[SaveManager.Instance.saveData.Prestige];
            }
            else
            {
                imgPrestige.sprite = UIMenuManager.Instance.spritesPrestiges[5];
            }

            if (animateEntry)
            {
                pnlData.SetActive(false);
                AnimateEntry();
            }
        }
    }

    #endregion

    public void OpenBack()
    {
        // The menu manager is told the move comes from this screen before the target screen is
        // opened.
        UIMenuManager.Instance.SetComingFromMyHero(true);
        if (openedFromUpgrades)
            UIMenuManager.Instance.OpenUpgrades();
        else
            UIMenuManager.Instance.OpenStores();
    }

    public void OpenPlayer()
    {
        // Does nothing if the player panel is already showing. Otherwise it swaps the panels and
        // the tab sprites, resets both tabs and their first children to x scale 1, and colours the
        // active tab's text white.
        if (!pnlPlayer.activeSelf)
        {
            pnlGames.SetActive(false);
            pnlPlayer.SetActive(true);
            btPlayer.overrideSprite = tabSelectedSprite;
            btPlayer.transform.localScale = new Vector3(1, 1, 1);
            btPlayer.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            btGames.overrideSprite = tabNOSelectedSprite;
            btGames.transform.localScale = new Vector3(1, 1, 1);
            btGames.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            btPlayer.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
            btGames.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = _colorUnselected;
        }
    }


    public void OpenGames()
    {
        if (!pnlGames.activeSelf)
        {
            pnlPlayer.SetActive(false);
            pnlGames.SetActive(true);
            btGames.overrideSprite = tabSelectedSprite;
            // Both tabs are mirrored with x scale -1. Their first child is also set to -1, so its
            // net scale is 1 and its content is not mirrored.
            btGames.transform.localScale = new Vector3(-1, 1, 1);
            btGames.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
            btPlayer.overrideSprite = tabNOSelectedSprite;
            btPlayer.transform.localScale = new Vector3(-1, 1, 1);
            btPlayer.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
            btGames.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
            btPlayer.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = _colorUnselected;
        }
    }

    public void FillStatsWithData()
    {

        // For example, level 125 gives index 12, which picks both the title key and its colour.
        int index = GetIndexFromLvl(SaveManager.Instance.saveData.statsPermanents.level);
        Color32 colorHexBackGround = data.colorBackGround[index];
        // Each channel becomes two uppercase hex digits, e.g. (255, 128, 0) gives "FF8000", for
        // the TMP rich-text color tag. Alpha is dropped.
        string hexBackGround = colorHexBackGround.r.ToString("X2") + colorHexBackGround.g.ToString("X2") + colorHexBackGround.b.ToString("X2");
        string actualTittle = string.Empty;
        // isSir picks the "SIR" or "LADY" prefix. The title under the name is wrapped in the rank
        // colour.
        if (SaveManager.Instance.saveData.isSir)
        {
            actualTittle = LocalizationManager.Instance.GetLocalizedValue(data.tittle[index]);
            txtName.text = "SIR " + SaveManager.Instance.saveData.HeroName + "\n<color=#" + hexBackGround + ">" + actualTittle + "</color>";
        }
        else
        {
            // The "_lady" localization key is used only when the system language is Spanish. Other
            // languages use the same title key as the SIR branch.
            if (Application.systemLanguage.ToString().Equals("Spanish"))
            {
                actualTittle = LocalizationManager.Instance.GetLocalizedValue(data.tittle[index]+"_lady");
            }
            else
            {
                actualTittle = LocalizationManager.Instance.GetLocalizedValue(data.tittle[index]);
            }
            txtName.text = "LADY " + SaveManager.Instance.saveData.HeroName + "\n<color=#" + hexBackGround + ">" + actualTittle + "</color>";
        }


        txtLevel.text = "" + LocalizationManager.Instance.GetLocalizedValue("level") + " " + SaveManager.Instance.saveData.statsPermanents.level;

        TextMeshProUGUI[] texts = playerParentTextToFill.GetComponentsInChildren<TextMeshProUGUI>();
        int n = texts.Length;
        // Each loop index maps to one stat. Texts past index 8 match no case and stay untouched,
        // and fewer texts simply leave later stats unshown.
        for (int i = 0; i < n; i++)
        {
            switch (i)
            {
                case 0:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.maxLife;
                    break;
                case 1:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.maxMana;
                    break;
                case 2:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.resistanceFake;
                    break;
                case 3:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.attackDamage;
                    break;
                case 4:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.spellPower;
                    break;
                case 5:
                    // Stored as a fraction and shown as a percentage, so 0.25 becomes "25%".
                    texts[i].text = SaveManager.Instance.saveData.statsPermanents.criticalChance * 100f + "%";
                    break;
                case 6:
                    texts[i].text = SaveManager.Instance.saveData.statsPermanents.criticalDamage * 100f + "%";
                    break;
                case 7:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.attackSpeedFake;
                    break;
                case 8:
                    texts[i].text = "" + SaveManager.Instance.saveData.statsPermanents.movementSpeedFake;
                    break;
            }
        }

        // A count above zero shows the earned trophy sprite; zero shows the empty one. The level
        // medal below follows the same rule.
        if (SaveManager.Instance.saveData.globalStats.BossTrophies > 0)
            imgBoss.overrideSprite = bossTrophySprite;
        else
            imgBoss.overrideSprite = bossNOTrophySprite;

        txtBossTrophies.text = "" + SaveManager.Instance.saveData.globalStats.BossTrophies;

        if (SaveManager.Instance.saveData.globalStats.LevelMedals > 0)
            imgMedal.overrideSprite = levelMedalSprite;
        else
            imgMedal.overrideSprite = levelNOMedalSprite;

        txtLevelMedals.text = "" + SaveManager.Instance.saveData.globalStats.LevelMedals;

        timeMedalsTexts[0].text = "" + SaveManager.Instance.saveData.globalStats.TimeBronzeMedals;
        timeMedalsTexts[1].text = "" + SaveManager.Instance.saveData.globalStats.TimeSilverMedals;
        timeMedalsTexts[2].text = "" + SaveManager.Instance.saveData.globalStats.TimeGoldMedals;
        enemiesMedalsTexts[0].text = "" + SaveManager.Instance.saveData.globalStats.EnemiesBronzeMedals;
        enemiesMedalsTexts[1].text = "" + SaveManager.Instance.saveData.globalStats.EnemiesSilverMedals;
        enemiesMedalsTexts[2].text = "" + SaveManager.Instance.saveData.globalStats.EnemiesGoldMedals;
        roomsMedalsTexts[0].text = "" + SaveManager.Instance.saveData.globalStats.RoomsBronzeMedals;
        roomsMedalsTexts[1].text = "" + SaveManager.Instance.saveData.globalStats.RoomsSilverMedals;
        roomsMedalsTexts[2].text = "" + SaveManager.Instance.saveData.globalStats.RoomsGoldMedals;
        chestsMedalsTexts[0].text = "" + SaveManager.Instance.saveData.globalStats.ChestsBronzeMedals;
        chestsMedalsTexts[1].text = "" + SaveManager.Instance.saveData.globalStats.ChestsSilverMedals;
        chestsMedalsTexts[2].text = "" + SaveManager.Instance.saveData.globalStats.ChestsGoldMedals;
        destrucMedalsTexts[0].text = "" + SaveManager.Instance.saveData.globalStats.DestrucBronzeMedals;
        destrucMedalsTexts[1].text = "" + SaveManager.Instance.saveData.globalStats.DestrucSilverMedals;
        destrucMedalsTexts[2].text = "" + SaveManager.Instance.saveData.globalStats.DestrucGoldMedals;



        texts = statsParentTextToFill.GetComponentsInChildren<TextMeshProUGUI>();
        n = texts.Length;
        // Same index-to-stat mapping as above, covering cases 0 to 16.
        for (int i = 0; i < n; i++)
        {
            switch (i)
            {
                case 0:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.ScoreRecord;
                    break;
                case 1:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.MaxLevelReached;
                    break;
                case 2:
                    // TotalTime is treated as seconds. For 3725: hours = floor(3725/3600) = 1,
                    // minutes = floor(125/60) = 2, seconds = 3725 % 60 = 5, giving "01:02:05".
                    // Above 99 hours the hours field simply grows past two digits.
                    float hours = Mathf.Floor(SaveManager.Instance.saveData.globalStats.TotalTime / 3600f);
                    float minutes = Mathf.Floor((SaveManager.Instance.saveData.globalStats.TotalTime - (hours * 3600)) / 60);
                    float seconds = Mathf.Floor((SaveManager.Instance.saveData.globalStats.TotalTime) % 60);
                    texts[i].text = "" + hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
                    break;
                case 3:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.GoldCollected;
                    break;
                case 4:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.GemsCollected;
                    break;
                case 5:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.MissionsCompleted;
                    break;
                case 6:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.DungeonKeysBought;
                    break;
                case 7:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.LevelsCompleted;
                    break;
                case 8:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.RoomsExplored;
                    break;
                case 9:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.PowersLearned;
                    break;
                case 10:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.EnemiesKilled;
                    break;
                case 11:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.ChestsOpened;
                    break;
                case 12:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.ObjectsBroken;
                    break;
                case 13:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.MaxCritical;
                    break;
                case 14:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.EpicPotionsCollected;
                    break;
                case 15:
                    texts[i].text = "" + SaveManager.Instance.saveData.globalStats.EpicPotionsUsed;
                    break;
                case 16:
                    // The raw prestige value is shown here, without the cap to 5 used for the
                    // badge sprite.
                    texts[i].text = "" + SaveManager.Instance.saveData.Prestige;
                    break;
            }
        }

    }

    public void AnimateEntry()
    {
        // Scale and alpha are set before activation so the first rendered frame already uses the
        // start state. pnlData must carry a CanvasGroup.
        pnlData.transform.localScale = new Vector3(entryScaleInit, entryScaleInit, entryScaleInit);
        pnlData.GetComponent<CanvasGroup>().alpha = 0;
        pnlData.SetActive(true);

        // Scale and fade run in parallel with the same duration; entryEaseType is applied only to
        // the scale tween.
        LeanTween.scale(pnlData, Vector3.one, entryTime).setEase(entryEaseType);
        LeanTween.alphaCanvas(pnlData.GetComponent<CanvasGroup>(), 1, entryTime);


    }

    /// <summary>
    /// Records which screen opened this one, so OpenBack can return there.
    /// </summary>
    public void SetOpenedFrom(bool m_openedFromUpgrades)
    {
        openedFromUpgrades = m_openedFromUpgrades;
    }

    public void OpenEditName()
    {
        // Flags the source screen the same way OpenBack does before opening the name editor.
        UIMenuManager.Instance.SetComingFromMyHero(true);
        UIMenuManager.Instance.OpenHeroName();
    }

    /// <summary>
    /// Maps a level to a rank index through fixed bands. 1–4 gives 0 and 5–9 gives 1. Ten-level
    /// bands then run up to 99 (index 10), and fifteen-level bands cover 100–159 (11 to 14).
    /// Twenty-level bands cover 160–199 (15 and 16), and one forty-level band covers 200–239 (17).
    /// Twenty-level bands then run to 599 (index 35), and 600 or more gives 36. For example, level
    /// 250 falls in 240–259 and returns 18.
    /// </summary>
    public int GetIndexFromLvl(int lvl)
    {
        // Starts at 0, so a level of 0 or below matches no band and returns 0.
        int aux = 0;
        if (lvl >= 1 && lvl <= 4)
        {
            aux = 0;
        }
        else if (lvl >= 5 && lvl <= 9)
        {
            aux = 1;
        }
        else if (lvl >= 10 && lvl <= 19)
        {
            aux = 2;
        }
        else if (lvl >= 20 && lvl <= 29)
        {
            aux = 3;
        }
        else if (lvl >= 30 && lvl <= 39)
        {
            aux = 4;
        }
        else if (lvl >= 40 && lvl <= 49)
        {
            aux = 5;
        }
        else if (lvl >= 50 && lvl <= 59)
        {
            aux = 6;
        }
        else if (lvl >= 60 && lvl <= 69)
        {
            aux = 7;
        }
        else if (lvl >= 70 && lvl <= 79)
        {
            aux = 8;
        }
        else if (lvl >= 80 && lvl <= 89)
        {
            aux = 9;
        }
        else if (lvl >= 90 && lvl <= 99)
        {
            aux = 10;
        }
        else if (lvl >= 100 && lvl <= 114)
        {
            aux = 11;
        }
        else if (lvl >= 115 && lvl <= 129)
        {
            aux = 12;
        }
        else if (lvl >= 130 && lvl <= 144)
        {
            aux = 13;
        }
        else if (lvl >= 145 && lvl <= 159)
        {
            aux = 14;
        }
        else if (lvl >= 160 && lvl <= 179)
        {
            aux = 15;
        }
        else if (lvl >= 180 && lvl <= 199)
        {
            aux = 16;
        }
        else if (lvl >= 200 && lvl <= 239)
        {
            aux = 17;
        }
        else if (lvl >= 240 && lvl <= 259)
        {
            aux = 18;
        }
        else if (lvl >= 260 && lvl <= 279)
        {
            aux = 19;
        }
        else if (lvl >= 280 && lvl <= 299)
        {
            aux = 20;
        }
        else if (lvl >= 300 && lvl <= 319)
        {
            aux = 21;
        }
        else if (lvl >= 320 && lvl <= 339)
        {
            aux = 22;
        }
        else if (lvl >= 340 && lvl <= 359)
        {
            aux = 23;
        }
        else if (lvl >= 360 && lvl <= 379)
        {
            aux = 24;
        }
        else if (lvl >= 380 && lvl <= 399)
        {
            aux = 25;
        }
        else if (lvl >= 400 && lvl <= 419)
        {
            aux = 26;
        }
        else if (lvl >= 420 && lvl <= 439)
        {
            aux = 27;
        }
        else if (lvl >= 440 && lvl <= 459)
        {
            aux = 28;
        }
        else if (lvl >= 460 && lvl <= 479)
        {
            aux = 29;
        }
        else if (lvl >= 480 && lvl <= 499)
        {
            aux = 30;
        }
        else if (lvl >= 500 && lvl <= 519)
        {
            aux = 31;
        }
        else if (lvl >= 520 && lvl <= 539)
        {
            aux = 32;
        }
        else if (lvl >= 540 && lvl <= 559)
        {
            aux = 33;
        }
        else if (lvl >= 560 && lvl <= 579)
        {
            aux = 34;
        }
        else if (lvl >= 580 && lvl <= 599)
        {
            aux = 35;
        }
        else if (lvl >= 600)
        {
            aux = 36;
        }
        return aux;
    }
}
