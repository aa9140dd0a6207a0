/*
 * Hero profile panel. It builds a name line with a title coloured by permanent-level band, a gold
 * and potion line, the level label and nine stat fields. Stats come from PlayerManager's run stats
 * while the game state is State.Game, otherwise from the saved permanent stats. Start does the
 * first fill and OnEnable refills on later activations; both can replay a scale-and-fade entry.
 * The back button returns to the upgrades or store menu depending on the flag set with
 * SetOpenedFrom.
 */
using UnityEngine;
using TMPro;

public class MyHeroUI : MonoBehaviour
{
    public GameObject parentTextToFill;
    public TextMeshProUGUI txtName;

    public TextMeshProUGUI txtLevel;
    public GameObject pnlData;
    /// <summary>
    /// The colorBackGround and tittle arrays are indexed by GetIndexFromLvl, so they need an entry
    /// for every index it can return (0 to 36).
    /// </summary>
    public RoyalTittleData data;

    public TextMeshProUGUI txtLoot;
    public EpicPotion epicPotion;
    [Header("Entry Animation")]
    public bool animateEntry;
    public float entryScaleInit=10;
    public float entryTime=0.5f;
    public LeanTweenType entryEaseType;

    /// <summary>
    /// Set through SetOpenedFrom before opening. It decides which menu OpenBack returns to.
    /// </summary>
    bool openedFromUpgrades;

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation. This flag keeps OnEnable from
    /// filling before Start has run and from filling twice on that first activation.
    /// </summary>
    bool _init;
    private void Start() 
    {
        FillStatsWithData();
        if (animateEntry)
        {
            // The panel is hidden before AnimateEntry, which sets its scale and alpha and then
            // reactivates it.
            pnlData.SetActive(false);
            AnimateEntry();
        }
        _init=true;
    }
    private void OnEnable() 
    {
        if (_init)
        {
            FillStatsWithData();
            if (animateEntry)
            {
                pnlData.SetActive(false);
                AnimateEntry();
            }
        }
        
    }

    public void OpenBack()
    {
        // Both navigation actions mark the menu manager as coming from this screen before
        // switching.
        SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(true);
        if (openedFromUpgrades)
        {
            SemiSingleton<UIMenuManager>.Instance.OpenUpgrades();
        }
        else
        {
            SemiSingleton<UIMenuManager>.Instance.OpenStores();
        }
    }

    public void FillStatsWithData()
    {

        int index=GetIndexFromLvl(Singleton<SaveManager>.Instance.saveData.statsPermanents.level);
        // The title colour and the localized title key share one band index taken from the saved
        // permanent level.
        Color32 c=data.colorBackGround[index];
        // Builds an RGB hex string with two uppercase digits per channel and the alpha dropped,
        // e.g. (255, 128, 0) becomes "FF8000" for the rich-text color tag.
        string hex=c.r.ToString("X2")+c.g.ToString("X2")+c.b.ToString("X2");
        string tittle=string.Empty;
        if (Singleton<SaveManager>.Instance.saveData.isSir)
        {
            tittle=Singleton<LocalizationManager>.Instance.GetLocalizedValue(data.tittle[index]);
            txtName.text="SIR "+Singleton<SaveManager>.Instance.saveData.HeroName+" <color=#"+hex+">"+tittle+"</color>";
        }
        else
        {
            // The "_lady" key variant is used only when the system language is Spanish; other
            // languages use the plain title key.
            if (Application.systemLanguage.ToString().Equals("Spanish"))
            {
                
                tittle=Singleton<LocalizationManager>.Instance.GetLocalizedValue(data.tittle[index]+"_lady");
            }
            else
            {
                tittle=Singleton<LocalizationManager>.Instance.GetLocalizedValue(data.tittle[index]);
            }
            txtName.text="LADY "+Singleton<SaveManager>.Instance.saveData.HeroName+" <color=#"+hex+">"+tittle+"</color>";
        }
        // <sprite=0> and <sprite=2> are TextMeshPro inline sprite tags placed after the gold
        // amount and the camp potion count.
        txtLoot.text=""+Singleton<SaveManager>.Instance.saveData.Gold+"<sprite=0>      "+epicPotion.GetPotionsOnCamp()+"<sprite=2>";
        txtLevel.text=""+Singleton<LocalizationManager>.Instance.GetLocalizedValue("level")+" "+Singleton<SaveManager>.Instance.saveData.statsPermanents.level;
        // Stat fields are matched by their order in GetComponentsInChildren (hierarchy order).
        // Index 0 is max life and index 8 is movement speed. Texts past index 8 are left
        // unchanged, and with fewer texts the later stats are not shown.
        TextMeshProUGUI[] texts=parentTextToFill.GetComponentsInChildren<TextMeshProUGUI>();
        int cant=texts.Length;
        // During a run the temporary stats are shown; in any other state the saved permanent stats
        // are shown.
        if (Singleton<GameManager>.Instance.GetState()==State.Game)
        {
            for (int i = 0; i < cant; i++)
            {
                switch (i)
                {
                    case 0:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.maxLife;
                        break;
                    case 1:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.maxMana;
                        break;
                    case 2:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.resistanceFake;
                        break;
                    case 3:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.attackDamage;
                        break;
                    case 4:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.spellPower;
                        break;
                    case 5:
                        // The fraction is shown as a percentage, e.g. 0.25 becomes "25%".
                        texts[i].text=(SemiSingleton<PlayerManager>.Instance.statsTemp.criticalChance*100)+"%";
                        break;
                    case 6:
                        texts[i].text=(SemiSingleton<PlayerManager>.Instance.statsTemp.criticalDamage*100)+"%";
                        break;
                    case 7:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.attackSpeedFake;
                        break;
                    case 8:
                        texts[i].text=""+SemiSingleton<PlayerManager>.Instance.statsTemp.movementSpeedFake;
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < cant; i++)
            {
                switch (i)
                {
                    case 0:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.maxLife;
                        break;
                    case 1:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.maxMana;
                        break;
                    case 2:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.resistanceFake;
                        break;
                    case 3:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.attackDamage;
                        break;
                    case 4:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.spellPower;
                        break;
                    case 5:
                        texts[i].text=(Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalChance*100)+"%";
                        break;
                    case 6:
                        texts[i].text=(Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalDamage*100)+"%";
                        break;
                    case 7:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.attackSpeedFake;
                        break;
                    case 8:
                        texts[i].text=""+Singleton<SaveManager>.Instance.saveData.statsPermanents.movementSpeedFake;
                        break;
                }
            }
        }
    }

    public void AnimateEntry()
    {
        // Requires a CanvasGroup on pnlData. The panel starts at entryScaleInit scale with zero
        // alpha, and both values tween to 1 over entryTime; only the scale tween uses
        // entryEaseType.
        pnlData.transform.localScale=new Vector3(entryScaleInit,entryScaleInit,entryScaleInit);
        pnlData.GetComponent<CanvasGroup>().alpha=0;
        pnlData.SetActive(true);
        LeanTween.scale(pnlData,Vector3.one,entryTime).setEase(entryEaseType);
        LeanTween.alphaCanvas(pnlData.GetComponent<CanvasGroup>(),1,entryTime);
    }



    public void SetOpenedFrom(bool m_openedFromUpgrades)
    {
        openedFromUpgrades=m_openedFromUpgrades;
    }

    public void OpenEditName()
    {
        SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(true);
        SemiSingleton<UIMenuManager>.Instance.OpenHeroName();
    }

    /// <summary>
    /// Maps a level to a title band. Bands are 1–4, then 5-wide (5–9), then 10-wide up to 99,
    /// 15-wide to 159, 20-wide to 199, one 40-wide band (200–239), then 20-wide to 599. Example:
    /// 150 falls in 145–159 and returns 14. Levels of 600 and above return 36, and anything below 1
    /// keeps the default 0.
    /// </summary>
    public int GetIndexFromLvl(int lvl)
    {
        int indx=0;
        if (lvl>=1 && lvl<=4)
        indx=0;
        else if (lvl>=5 && lvl<=9)
        indx=1;
        else if (lvl>=10 && lvl<=19)
        indx=2;
        else if (lvl>=20 && lvl<=29)
        indx=3;
        else if (lvl>=30 && lvl<=39)
        indx=4;
        else if (lvl>=40 && lvl<=49)
        indx=5;
        else if (lvl>=50 && lvl<=59)
        indx=6;
        else if (lvl>=60 && lvl<=69)
        indx=7;
        else if (lvl>=70 && lvl<=79)
        indx=8;
        else if (lvl>=80 && lvl<=89)
        indx=9;
        else if (lvl>=90 && lvl<=99)
        indx=10;
        else if (lvl>=100 && lvl<=114)
        indx=11;
        else if (lvl>=115 && lvl<=129)
        indx=12;
        else if (lvl>=130 && lvl<=144)
        indx=13;
        else if (lvl>=145 && lvl<=159)
        indx=14;
        else if (lvl>=160 && lvl<=179)
        indx=15;
        else if (lvl>=180 && lvl<=199)
        indx=16;
        else if (lvl>=200 && lvl<=239)
        indx=17;
        else if (lvl>=240 && lvl<=259)
        indx=18;
        else if (lvl>=260 && lvl<=279)
        indx=19;
        else if (lvl>=280 && lvl<=299)
        indx=20;
        else if (lvl>=300 && lvl<=319)
        indx=21;
        else if (lvl>=320 && lvl<=339)
        indx=22;
        else if (lvl>=340 && lvl<=359)
        indx=23;
        else if (lvl>=360 && lvl<=379)
        indx=24;
        else if (lvl>=380 && lvl<=399)
        indx=25;
        else if (lvl>=400 && lvl<=419)
        indx=26;
        else if (lvl>=420 && lvl<=439)
        indx=27;
        else if (lvl>=440 && lvl<=459)
        indx=28;
        else if (lvl>=460 && lvl<=479)
        indx=29;
        else if (lvl>=480 && lvl<=499)
        indx=30;
        else if (lvl>=500 && lvl<=519)
        indx=31;
        else if (lvl>=520 && lvl<=539)
        indx=32;
        else if (lvl>=540 && lvl<=559)
        indx=33;
        else if (lvl>=560 && lvl<=579)
        indx=34;
        else if (lvl>=580 && lvl<=599)
        indx=35;
        else if (lvl>=600)
        indx=36;
        return indx;
    }

}
