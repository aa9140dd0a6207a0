/*
 * Runs a tutorial version of the upgrade-tree screen, where affordability is judged against the
 * local fakeGold and fakeLevel fields instead of the player's real gold. Start and OnEnable
 * refresh the stat buttons and the player header. Start also rebuilds the permanent stats from
 * statsObjects and writes them to the SaveManager before saving locally. Selecting a stat routes
 * through FillUpgradePanelInfo, which styles and animates the detail panel and wires the coin
 * button. An upgrade then goes through UpgradeStat, which may unlock dependent buttons and
 * restyles them all. AnimateAllButtonsEntry hands off to IdleAnimation, which repeats its aura
 * pulse until the coroutines are stopped. SureToGoToGame confirms through a modal, then fades out
 * and activates the game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.Events;

public class FakeUpgradeTree : MonoBehaviour
{
    /// <summary>
    /// Sound that OnClickAnimation plays through the AudioPoolManager on every call.
    /// </summary>
    public EnumAudios clickAudio = EnumAudios.A_UI_Click;

    #region Public Variables



    /// <summary>
    /// Its OnClickNext is added as the last listener on the coin upgrade button each time the panel
    /// is filled for an affordable stat.
    /// </summary>
    public TutorialManager tutorialManager;

    /// <summary>
    /// Each entry supplies the stat data, label, frame, icon, cover object and aura image that
    /// UpdateFakeButtons and the animation loops read. The animation loops and OnDisable skip null
    /// entries.
    /// </summary>
    public FakeUpgradeStat[] fakeStatsButtons;
    /// <summary>
    /// Shown whenever the upgrade panel is hidden. It is turned off when FillUpgradePanelInfo plays
    /// the panel's entry animation.
    /// </summary>
    public GameObject txtInfoRight;
    public GameObject pnlUpgradeData;
    /// <summary>
    /// Child index 1 of this transform must hold the TextMeshProUGUI that FillUpgradePanelInfo
    /// writes the per-stat value into.
    /// </summary>
    public Transform pnlDetails;
    public TextMeshProUGUI txtName;
    public Image imgIconInfo;
    public TextMeshProUGUI txtLevelInfo;
    /// <summary>
    /// Both buttons are expected to have a child at index 0 with an Image, and under it a
    /// TextMeshProUGUI that holds the cost label.
    /// </summary>
    public Button btUpgradeGems;
    public Button btUpgradeCoins;

    public InfoUpgradeUI infoUI;

    public GameObject pnlUpgradeButtons;
    public GameObject pnlMaximum;
    public TextMeshProUGUI txtMaxLevel;

    /// <summary>
    /// Aura objects pulsed by OnClickAnimation when passed in. The coin one is passed from the coin
    /// button listener.
    /// </summary>
    public GameObject imgAuraBtUpgradeGems;
    public GameObject imgAuraBtUpgradeCoins;

    [Header("Entry Animation")]
    public float entryScaleTime = 0.1f;
    /// <summary>
    /// With the defaults (0.15 here, 0.1 for scale), the per-button cancel fires at 0.1 s, while
    /// this rotation tween would still be running.
    /// </summary>
    public float entryRotationTime = 0.15f;
    public LeanTweenType entryEaseType;
    /// <summary>
    /// Seconds IdleAnimation waits before each aura pass. With 5, affordable buttons pulse roughly
    /// every five seconds plus the pulse time.
    /// </summary>
    public float timeBetweenIdle = 5f;


    [Header("Idle Animation")]
    public LeanTweenType idleEaseType;
    public float idleAuraTime = 0.05f;
    /// <summary>
    /// Starting aura scale. With 0.8 here and 0.2 below, the idle pulse goes 0.8 to 1.0 and back.
    /// </summary>
    public float idleAuraScaleInit = 0.8f;
    public float idleAuraScale = 0.2f;

    [Header("Fill Data Animation")]
    public LeanTweenType fillEaseType;
    /// <summary>
    /// Upgrade panel start scale for its entry tween. With 10 and a fillTime of 0.5, it shrinks
    /// from ten times size to 1 over half a second while fading in.
    /// </summary>
    public float fillScaleInit = 10f;
    public float fillTime = 0.5f;
    public ParticleSystem smokeParticles;

    [Header("OnClick Animation")]
    public float onClickScale = 0.2f;
    public float onClickScaleTime = 0.2f;
    public float onClickAuraTime = 0.05f;
    public float onClickAuraScaleInit = 1f;
    public float onClickAuraScale = 0.2f;

    /// <summary>
    /// Header texts filled by Start and OnEnable from the SaveManager plus the fake gold and level.
    /// </summary>
    public TextMeshProUGUI txtPlayerName;
    public TextMeshProUGUI txtPlayerData;

  

    #endregion

    #region Private Variables

    /// <summary>
    /// Set at the end of Start. Unity calls OnEnable before Start on first activation, so this
    /// keeps OnEnable from touching _saveManager before it is assigned.
    /// </summary>
    bool _init;
    private SaveManager _saveManager;
    /// <summary>
    /// The last stat shown in the panel and the callbacks it was shown with. OnEnable uses them to
    /// refill the panel after the object is re-enabled, and ResetTemp clears the stat so that
    /// refill is skipped.
    /// </summary>
    private Stat tempStatData;
    private UnityAction tempFunctionCoins;
    private UnityAction tempFunctionGems;

    #endregion

    #region Fake Variables

    /// <summary>
    /// Displayed as the player's level in the header; not changed by this code.
    /// </summary>
    public int fakeLevel;
    /// <summary>
    /// Stands in for the player's gold in every affordability check here. A stat is affordable when
    /// fakeGold is at least its GetActualCost(), so with 60 a stat costing 60 is affordable and one
    /// costing 61 is not.
    /// </summary>
    public int fakeGold = 60;

    /// <summary>
    /// Shown as the current value for the Life stat in the detail panel, instead of the saved
    /// maxLife.
    /// </summary>
    public float fakeMaxLife = 100;

    public Image fadeImage;
    public GameObject cnvKey;
    public GameObject cnvLoading;

    /// <summary>
    /// Stats whose levels UpdatePermanentStats converts into saveData.statsPermanents values.
    /// </summary>
    public Stat[] statsObjects;

    #endregion

    #region MonoBehaviour Methods

    /// <summary>
    /// Order matters: buttons and the panel state are set first, then the SaveManager is cached,
    /// and the header and permanent stats follow, since both read from it.
    /// </summary>
    void Start()
    {


        UpdateFakeButtons();

        txtInfoRight.SetActive(true);
        pnlUpgradeData.SetActive(false);

        // Set before the SaveManager lookup on the next line. A later OnEnable relies on
        // _saveManager having been assigned here.
        _init = true;

        _saveManager = Singleton<SaveManager>.Instance;

        int fakeEPs = _saveManager.saveData.EpicPotions;
        int fakeGems = _saveManager.saveData.Gems;

        txtPlayerName.text = _saveManager.saveData.HeroName;
        // Builds a rich-text header with sprite tags 0, 1 and 2 after the gold, gem and potion
        // counts. For example, gold 60, gems 5, potions 2 and level 0 give "60<sprite=0>
        // 5<sprite=1>   2<sprite=2>     <color=#F6D056FF>Lv</color> 0".
        txtPlayerData.text = fakeGold + "<sprite=0>" + "    " + fakeGems + "<sprite=1>" + "   " + fakeEPs + "<sprite=2>" + "     " + "<color=#F6D056FF>Lv</color> " + fakeLevel;

        UpdatePermanentStats();

    }

    /// <summary>
    /// Recomputes each permanent stat from its stat object's level and writes it into
    /// saveData.statsPermanents, then saves. Most stats use level * skillUpgrade + initialStat,
    /// capped at maxStat. Float stats are rounded to two decimals, and int stats are truncated by
    /// the cast before the cap is applied.
    /// </summary>
    public void UpdatePermanentStats()
    {
        SaveManager sm = Singleton<SaveManager>.Instance;


        for (int i = 0; i < statsObjects.Length; i++)
        {
            Stat s = statsObjects[i];

            // Re-fetches the SaveManager if the lookup before the loop returned null.
            if (sm == null)
                sm = Singleton<SaveManager>.Instance;

            // Calls the stat's Start directly so its level data is ready before GetActualLevel is
            // read below.
            s.Start();

            // Placeholder value. It is replaced by a cast of s in the Resistance, AttackSpeed and
            // MovementSpeed cases, the only ones that read it.
            Stat_Special spStat = new Stat_Special();
            switch (s.statType)
            {
                #region LIFE
                case StatType.Life:
                    {
                        // Example: level 3, skillUpgrade 12.5 and initialStat 100 give 137.5,
                        // which the int cast truncates to 137 before the maxStat cap is checked.
                        sm.saveData.statsPermanents.maxLife = (int)(s.GetActualLevel() * s.skillUpgrade + s.initialStat);
                        if (sm.saveData.statsPermanents.maxLife > s.maxStat)
                            sm.saveData.statsPermanents.maxLife = (int)s.maxStat;
                        break;
                    }
                #endregion
                #region MANA
                case StatType.Mana:
                    {
                        sm.saveData.statsPermanents.maxMana = (int)(s.GetActualLevel() * s.skillUpgrade + s.initialStat);
                        if (sm.saveData.statsPermanents.maxMana > s.maxStat)
                            sm.saveData.statsPermanents.maxMana = (int)s.maxStat;
                        break;
                    }
                #endregion
                #region RESISTANCE
                case StatType.Resistance:
                    {
                        // The capped level-based value is stored in resistanceFake. The displayed
                        // resistance is a separate value mapped below.
                        sm.saveData.statsPermanents.resistanceFake = (int)(s.GetActualLevel() * s.skillUpgrade + s.initialStat);
                        if (sm.saveData.statsPermanents.resistanceFake > s.maxStat)
                            sm.saveData.statsPermanents.resistanceFake = (int)s.maxStat;

                        // Cast that requires this stat object to be a Stat_Special. It throws
                        // InvalidCastException otherwise.
                        spStat = (Stat_Special)s;
                        float actualStat = s.initialStat +
                                           s.skillUpgrade * s.GetActualLevel();
                        // Maps the stat from its initialStat..maxStat range onto
                        // realValueMin..realValueMax using CalculateRealValue. The result is
                        // truncated to an int for resistance.
                        float value = s.CalculateRealValue(s.initialStat, s.maxStat,
                            spStat.realValueMin,
                            spStat.realValueMax,
                            actualStat);
                        sm.saveData.statsPermanents.resistance = (int)value;
                        break;
                    }
                #endregion
                #region SPELL_POWER
                case StatType.SpellPower:
                    {
                        sm.saveData.statsPermanents.spellPower = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        // Rounding to two decimals keeps float error out of the saved value. For
                        // example, 3 * 0.05 + 1 is stored as 1.15.
                        sm.saveData.statsPermanents.spellPower = (float)System.Math.Round(sm.saveData.statsPermanents.spellPower, 2);
                        if (sm.saveData.statsPermanents.spellPower > s.maxStat)
                            sm.saveData.statsPermanents.spellPower = s.maxStat;

                        // Spell power stats must be Stat_SpellPower so their manaCostUpgrade can
                        // be read.
                        Stat_SpellPower spStat1 = (Stat_SpellPower)s;
                        // The mana cost multiplier starts at 1 and grows by manaCostUpgrade per
                        // level, rounded to three decimals. For example, level 4 with 0.025 gives
                        // 1.1.
                        sm.saveData.statsPermanents.spellPowerCost = s.GetActualLevel() * spStat1.manaCostUpgrade + 1;
                        sm.saveData.statsPermanents.spellPowerCost = (float)System.Math.Round(sm.saveData.statsPermanents.spellPowerCost, 3);

                        break;
                    }
                #endregion
                #region ATTACK_DAMAGE
                case StatType.AttackDamage:
                    {
                        sm.saveData.statsPermanents.attackDamage = (int)(s.GetActualLevel() * s.skillUpgrade + s.initialStat);
                        if (sm.saveData.statsPermanents.attackDamage > s.maxStat)
                            sm.saveData.statsPermanents.attackDamage = (int)s.maxStat;
                        break;
                    }
                #endregion
                #region ATTACK_SPEED
                case StatType.AttackSpeed:
                    {
                        sm.saveData.statsPermanents.attackSpeedFake = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.attackSpeedFake = (float)System.Math.Round(sm.saveData.statsPermanents.attackSpeedFake, 2);
                        if (sm.saveData.statsPermanents.attackSpeedFake > s.maxStat)
                            sm.saveData.statsPermanents.attackSpeedFake = s.maxStat;

                        spStat = (Stat_Special)s;
                        float actualStat = s.initialStat +
                                           s.skillUpgrade * s.GetActualLevel();
                        // Attack speed uses the inverse mapping over realValueMin..realValueMax,
                        // while resistance and movement speed use the direct one.
                        float value = s.CalculateInverseRealValue(s.initialStat, s.maxStat,
                            spStat.realValueMin,
                            spStat.realValueMax,
                            actualStat);
                        sm.saveData.statsPermanents.attackSpeed = value;
                        sm.saveData.statsPermanents.attackSpeed = (float)System.Math.Round(sm.saveData.statsPermanents.attackSpeed, 2);

                        break;
                    }
                #endregion
                #region CRITIC_CHANCE
                case StatType.CriticalChance:
                    {
                        sm.saveData.statsPermanents.criticalChance = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.criticalChance = (float)System.Math.Round(sm.saveData.statsPermanents.criticalChance, 2);
                        if (sm.saveData.statsPermanents.criticalChance > s.maxStat)
                            sm.saveData.statsPermanents.criticalChance = s.maxStat;
                        break;
                    }
                #endregion
                #region CRITIC_DAMAGE
                case StatType.CriticalDamage:
                    {
                        sm.saveData.statsPermanents.criticalDamage = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.criticalDamage = (float)System.Math.Round(sm.saveData.statsPermanents.criticalDamage, 2);
                        if (sm.saveData.statsPermanents.criticalDamage > s.maxStat)
                            sm.saveData.statsPermanents.criticalDamage = s.maxStat;

                        break;
                    }
                #endregion
                #region GOLD_EARNINGS
                case StatType.GoldEarnings:
                    {
                        sm.saveData.statsPermanents.goldEarnings = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.goldEarnings = (float)System.Math.Round(sm.saveData.statsPermanents.goldEarnings, 2);
                        if (sm.saveData.statsPermanents.goldEarnings > s.maxStat)
                            sm.saveData.statsPermanents.goldEarnings = s.maxStat;

                        break;
                    }
                #endregion
                #region POTION_UPGRADES
                case StatType.PotionsUpgrade:
                    {
                        sm.saveData.statsPermanents.potionsUpgrade = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.potionsUpgrade = (float)System.Math.Round(sm.saveData.statsPermanents.potionsUpgrade, 2);

                        if (sm.saveData.statsPermanents.potionsUpgrade > s.maxStat)
                            sm.saveData.statsPermanents.potionsUpgrade = s.maxStat;
                        break;
                    }
                #endregion
                #region INVULNERABILITY_TIME
                case StatType.InvulnerabilityTime:
                    {
                        sm.saveData.statsPermanents.invulnerabilityTime = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.invulnerabilityTime = (float)System.Math.Round(sm.saveData.statsPermanents.invulnerabilityTime, 2);

                        if (sm.saveData.statsPermanents.invulnerabilityTime > s.maxStat)
                            sm.saveData.statsPermanents.invulnerabilityTime = s.maxStat;
                        break;
                    }
                #endregion

                #region SPELL_COST
                case StatType.SpellCost:
                    {
                        // Unlike the other stats, the comparison is reversed, so maxStat acts as a
                        // floor: the value is raised to maxStat when level-based changes take it
                        // below.
                        sm.saveData.statsPermanents.spellCost = s.initialStat + s.GetActualLevel() * s.skillUpgrade;
                        sm.saveData.statsPermanents.spellCost = (float)System.Math.Round(sm.saveData.statsPermanents.spellCost, 3);
                        if (sm.saveData.statsPermanents.spellCost < s.maxStat)
                            sm.saveData.statsPermanents.spellCost = s.maxStat;

                        break;
                    }
                #endregion
                #region ENTRY_COST
                case StatType.EntryCost:
                    {
                        sm.saveData.statsPermanents.entryCost = s.initialStat + s.GetActualLevel() * s.skillUpgrade;
                        sm.saveData.statsPermanents.entryCost = (float)System.Math.Round(sm.saveData.statsPermanents.entryCost, 2);
                        // Same floor as spell cost: entryCost never ends below maxStat.
                        if (sm.saveData.statsPermanents.entryCost < s.maxStat)
                            sm.saveData.statsPermanents.entryCost = s.maxStat;

                        break;
                    }
                #endregion
                #region RESURRECTION_CHANCE
                case StatType.ResurrectionChance:
                    {
                        sm.saveData.statsPermanents.resurrectionChance = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.resurrectionChance = (float)System.Math.Round(sm.saveData.statsPermanents.resurrectionChance, 2);

                        if (sm.saveData.statsPermanents.resurrectionChance > s.maxStat)
                            sm.saveData.statsPermanents.resurrectionChance = s.maxStat;
                        break;
                    }
                #endregion
                #region DROP_CHANCE
                case StatType.DropChance:
                    {
                        sm.saveData.statsPermanents.dropChance = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.dropChance = (float)System.Math.Round(sm.saveData.statsPermanents.dropChance, 2);

                        if (sm.saveData.statsPermanents.dropChance > s.maxStat)
                            sm.saveData.statsPermanents.dropChance = s.maxStat;

                        break;
                    }
                #endregion
                #region MOVEMENT_SPEED
                case StatType.MovementSpeed:
                    {
                        sm.saveData.statsPermanents.movementSpeedFake = s.GetActualLevel() * s.skillUpgrade + s.initialStat;
                        sm.saveData.statsPermanents.movementSpeedFake = (float)System.Math.Round(sm.saveData.statsPermanents.movementSpeedFake, 2);
                        if (sm.saveData.statsPermanents.movementSpeedFake > s.maxStat)
                            sm.saveData.statsPermanents.movementSpeedFake = s.maxStat;

                        spStat = (Stat_Special)s;
                        float actualStat = s.initialStat +
                                           s.skillUpgrade * s.GetActualLevel();
                        float value = s.CalculateRealValue(s.initialStat, s.maxStat,
                            spStat.realValueMin,
                            spStat.realValueMax,
                            actualStat);
                        sm.saveData.statsPermanents.movementSpeed = value;
                        sm.saveData.statsPermanents.movementSpeed = (float)System.Math.Round(sm.saveData.statsPermanents.movementSpeed, 2);

                        break;
                    }
                #endregion
            }
        }

        // Writes the recomputed permanent stats to local storage once, after every stat object has
        // been processed.
        sm.SaveLocal();

    }

    /// <summary>
    /// On re-enable after Start, repeats Start's UI refresh and restores the last selected stat's
    /// panel.
    /// </summary>
    void OnEnable()
    {
        if (_init)
        {
            UpdateFakeButtons();

            txtInfoRight.SetActive(true);
            // Hiding the panel before the refill means FillUpgradePanelInfo's same-stat early
            // return cannot trigger, so the panel is rebuilt and its entry animation plays again.
            pnlUpgradeData.SetActive(false);

            int fakeEPs = _saveManager.saveData.EpicPotions;
            int fakeGems = _saveManager.saveData.Gems;

            txtPlayerName.text = _saveManager.saveData.HeroName;
            txtPlayerData.text = fakeGold + "<sprite=0>" + "    " + fakeGems + "<sprite=1>" + "   " + fakeEPs + "<sprite=2>" + "     " + "<color=#F6D056FF>Lv</color> " + fakeLevel;

            // Null until a stat has been shown, or after ResetTemp, in which case the panel stays
            // hidden.
            if (tempStatData != null)
            {
                FillUpgradePanelInfo(tempStatData, tempFunctionCoins, tempFunctionGems);
            }
        }

    }

    /// <summary>
    /// Stops the entry and idle coroutines and cancels tweens on every button, aura and the upgrade
    /// panel, so none keep running while the screen is inactive.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine(AnimateAllButtonsEntry());
        StopCoroutine(IdleAnimation());

        for (int i = 0; i < fakeStatsButtons.Length; i++)
        {
            if (fakeStatsButtons[i] == null)
                continue;

            // Cancels both the button's own scale and rotation tweens and its aura pulse, which
            // are separate LeanTween targets.
            LeanTween.cancel(fakeStatsButtons[i].gameObject);
            LeanTween.cancel(fakeStatsButtons[i].aura.gameObject);
        }

        LeanTween.cancel(pnlUpgradeData);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Restyles every unlocked button from its stat and fakeGold. Locked buttons are left as they
    /// are, so this method never hides a button it has shown.
    /// </summary>
    public void UpdateFakeButtons()
    {
        for (int i = 0; i < fakeStatsButtons.Length; i++)
        {
            Stat actualStat = fakeStatsButtons[i].statData;
            TextMeshProUGUI txt = fakeStatsButtons[i].text;
            Image frame = fakeStatsButtons[i].frame;
            Image icon = fakeStatsButtons[i].icon;
            GameObject front = fakeStatsButtons[i].front;

            // Only unlocked stats are activated and styled. GetUnlocked can change through
            // UpgradeStat's FakeSetUnlocked calls.
            if (actualStat.GetUnlocked())
            {
                fakeStatsButtons[i].gameObject.SetActive(true);
                txt.gameObject.SetActive(true);

                frame.gameObject.SetActive(true);
                icon.gameObject.SetActive(true);

                front.SetActive(true);

                Image imgAura = fakeStatsButtons[i].aura;
                // Resets the aura to its idle start scale and hides it, so a pulse interrupted by
                // this refresh does not stay visible.
                imgAura.transform.localScale = new Vector3(idleAuraScaleInit, idleAuraScaleInit, idleAuraScaleInit);
                imgAura.gameObject.SetActive(false);
                imgAura.color = new Color(1, 1, 1, 0.6f);

                // Affordable stats get full-colour frame and icon with dark label text and no
                // cover. Unaffordable ones are greyed and keep the front cover active.
                if (fakeGold >= actualStat.GetActualCost())
                {
                    frame.color = new Color(1, 1, 1, 1);
                    icon.color = new Color(1, 1, 1, 1);
                    icon.overrideSprite = actualStat.iconColor;

                    txt.color = new Color(10f / 255, 18f / 255, 25f / 255, 1);

                    front.SetActive(false);
                }
                else
                {
                    frame.color = new Color(114f / 255, 114f / 255, 114f / 255, 1);
                    icon.color = new Color(91f / 255, 91f / 255, 116f / 255, 1);
                    icon.overrideSprite = actualStat.iconColor;

                    txt.color = new Color(1, 1, 1, 1);

                    front.SetActive(true);
                }

                // A level-0 stat shows the localized "unlock" text and its grey icon, overriding
                // the colours chosen above. Otherwise the label reads like "2/5", current level
                // over maxLevels.
                if (actualStat.GetActualLevel() == 0)
                {
                    txt.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlock");
                    icon.color = new Color(1, 1, 1, 1);
                    icon.overrideSprite = actualStat.iconGray;
                }
                else
                {
                    txt.text = string.Empty + actualStat.GetActualLevel() + "/" + actualStat.maxLevels;
                }
            }
        }
    }

    /// <summary>
    /// Opens the confirmation modal. Confirming calls InitRun, and cancelling calls Nope, which
    /// just hides the modal canvas.
    /// </summary>
    public void SureToGoToGame()
    {
        cnvKey.SetActive(true);
        cnvKey.GetComponent<ModalWindowUI>().OpenWindow(() => InitRun(), () => Nope());
    }

    /// <summary>
    /// Marks the tutorial as played, shows the loading canvas and makes sure the game scene is
    /// loading. It then fades to black and activates the scene when the fade completes.
    /// </summary>
    void InitRun()
    {
        Singleton<SaveManager>.Instance.saveData.HasPlayTutorial = true;
        cnvLoading.SetActive(true);
        // Cancels every running tween first, so idle and click animations stop. The fade is
        // started afterwards so this cancel cannot stop it.
        LeanTween.cancelAll();

        // A return of -1 means the scene is not preloaded yet, so loading is started here before
        // the 0.5 s fade ends.
        int gameSceneIndex = Singleton<Preloader>.Instance.IsScenePreloaded("02_Game");
        if (gameSceneIndex == -1)
            Singleton<Preloader>.Instance.LoadOneScene("02_Game");

        LeanTween.alpha(fadeImage.rectTransform, 1, .5f).setOnComplete(LoadGame);
    }

    /// <summary>
    /// Runs as the fade's completion callback. It reports tutorial completion to Unity Analytics
    /// and then activates the game scene through the Preloader.
    /// </summary>
    void LoadGame()
    {
        AnalyticsEvent.TutorialComplete();
        Singleton<Preloader>.Instance.ActivateScene("02_Game");
    }

    public void Nope()
    {
        cnvKey.SetActive(false);
    }

    /// <summary>
    /// Plays the entry for unlocked buttons one at a time, then starts the idle loop. It waits one
    /// frame first so the buttons' layout is in place before the tweens start.
    /// </summary>
    public IEnumerator AnimateAllButtonsEntry()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < fakeStatsButtons.Length; i++)
        {

            if (fakeStatsButtons[i] == null)
                continue;

            if (fakeStatsButtons[i].statData.GetUnlocked())
            {
                Vector3 finalScale = new Vector3(1, 1, 1);
                // Starts each unlocked button edge-on (90 degrees on X) so the rotation tween
                // flips it into view.
                fakeStatsButtons[i].transform.localEulerAngles = new Vector3(90, 0, 0);
                LeanTween.scale(fakeStatsButtons[i].gameObject, finalScale, entryScaleTime).setEase(entryEaseType);
                LeanTween.rotateX(fakeStatsButtons[i].gameObject, 0, entryRotationTime).setEase(entryEaseType);

                // Waiting entryScaleTime per button staggers the entries. With the default 0.1 s,
                // ten unlocked buttons take about one second in total.
                yield return new WaitForSeconds(entryScaleTime);
                // Cancels whatever tweens are still running on this button once the stagger delay
                // ends, before the next button starts.
                LeanTween.cancel(fakeStatsButtons[i].gameObject);
            }

        }

        // Hands off to the idle loop after the last button, regardless of how many were unlocked.
        StartCoroutine(IdleAnimation());
    }


    /// <summary>
    /// Every timeBetweenIdle seconds, pulses the aura of each button that is unlocked, affordable
    /// with fakeGold and below maxLevels. It then starts a fresh copy of itself, so the loop runs
    /// until the coroutines are stopped or the object is disabled.
    /// </summary>
    public IEnumerator IdleAnimation()
    {
        yield return new WaitForSeconds(timeBetweenIdle);
        for (int i = 0; i < fakeStatsButtons.Length; i++)
        {
            if (fakeStatsButtons[i] == null)
                continue;

            Stat statData = fakeStatsButtons[i].statData;
            Debug.Log("idel anim - Stat: " + statData.name + " ->actual cost: " + statData.GetActualCost() + ", " + fakeGold);
            // A stat at maxLevels is excluded even when affordable, so maxed buttons never pulse.
            if (statData.GetUnlocked() && fakeGold >= statData.GetActualCost() && statData.GetActualLevel() != statData.maxLevels)
            {
                Image imgAura = fakeStatsButtons[i].aura;

                imgAura.transform.localScale = new Vector3(idleAuraScaleInit, idleAuraScaleInit, idleAuraScaleInit);
                imgAura.gameObject.SetActive(true);

                // Grows x and y by idleAuraScale over idleAuraTime and, with ping-pong count 1,
                // returns to the start scale. z is left unchanged.
                LeanTween.scale(imgAura.gameObject, new Vector3(imgAura.transform.localScale.x + idleAuraScale,
                            imgAura.transform.localScale.y + idleAuraScale, imgAura.transform.localScale.z), idleAuraTime)
                            .setEase(idleEaseType)
                            .setLoopPingPong(1);
                // Fades the aura image to transparent in parallel with the scale. On completion it
                // hides the aura and restores alpha 0.6, ready for the next pass.
                LeanTween.alpha(imgAura.GetComponent<RectTransform>(), 0, idleAuraTime).setOnComplete(delegate ()
                {
                    imgAura.gameObject.SetActive(false);

                    imgAura.color = new Color(1, 1, 1, 0.6f);
                });
            }
        }

        // Restarts as a new coroutine instead of looping in place. Each pass therefore begins with
        // its own timeBetweenIdle wait.
        StartCoroutine(IdleAnimation());
    }

    /// <summary>
    /// Handles the effects of an upgrade on the tree; it does not spend gold or change fakeGold.
    /// When the stat has just reached level 1, it unlocks every button whose stat type appears in
    /// fakeTypesToUnlock, then restyles all buttons.
    /// </summary>
    public void UpgradeStat(Stat statData)
    {
        // The guard checks that statsToUnlock is non-empty, while the loop walks
        // fakeTypesToUnlock; the two arrays are read independently.
        if (statData.GetActualLevel() == 1 && statData.statsToUnlock.Length > 0)
        {
            for (int i = 0; i < statData.fakeTypesToUnlock.Length; i++)
            {
                for (int j = 0; j < fakeStatsButtons.Length; j++)
                {
                    if (fakeStatsButtons[j].statData.statType == statData.fakeTypesToUnlock[i])
                    {
                        // Several buttons can share a stat type, and every matching one is
                        // unlocked.
                        fakeStatsButtons[j].statData.FakeSetUnlocked(true);
                    }
                }
            }
        }

        // Restyles even when nothing was unlocked, so the upgraded button's new level and
        // affordability show.
        UpdateFakeButtons();
    }

    /// <summary>
    /// Clears the remembered stat so the next OnEnable leaves the upgrade panel hidden.
    /// </summary>
    public void ResetTemp()
    {
        tempStatData = null;
    }

    /// <summary>
    /// Shows the detail panel for a stat. It styles it by affordability against fakeGold, wires the
    /// coin button to functionCoins, and writes the level, cost and per-stat value. With fill false
    /// it also plays the panel's entry animation; with fill true it only refreshes the contents.
    /// functionGems is stored for OnEnable but not added to a button here.
    /// </summary>
    public void FillUpgradePanelInfo(Stat statData, UnityAction functionCoins, UnityAction functionGems, bool fill = false)
    {
        // Skips everything when the panel is already open on the same stat, judged by comparing
        // the displayed name to the stat's localized name. This keeps repeat taps from replaying
        // the animation. Passing fill true bypasses the check.
        if (!fill && pnlUpgradeData.activeSelf)
        {
            if (txtName.text == Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.nameKey))
                return;
        }
        // Remembered for OnEnable, even when this call later returns nothing visible.
        tempStatData = statData;
        tempFunctionCoins = functionCoins;
        tempFunctionGems = functionGems;

        Debug.Log("Stat: " + statData.name + " ->actual cost: " + statData.GetActualCost() + ", " + fakeGold);
        // Affordable branch: full-colour panel and icon, the panel's child 4 hidden, coin button
        // enabled. The gem button is always disabled in this tutorial screen.
        if (fakeGold >= statData.GetActualCost())
        {
            pnlUpgradeData.transform.GetChild(2).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            imgIconInfo.color = new Color(1, 1, 1, 1);
            imgIconInfo.overrideSprite = statData.iconColor;

            txtLevelInfo.color = new Color(10f / 255, 18f / 255, 25f / 255, 1);

            pnlUpgradeData.transform.GetChild(4).gameObject.SetActive(false);

            if (fakeGold >= statData.GetActualCost())
            {
                btUpgradeCoins.interactable = true;
                btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color = new Color(10f / 255, 74f / 255, 40f / 255, 1);
                btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1);

                // Clearing first stops listeners from piling up across repeated fills. The
                // remaining three run in the order added: the upgrade callback, the click
                // animation, then the tutorial step.
                btUpgradeCoins.onClick.RemoveAllListeners();
                btUpgradeCoins.onClick.AddListener(functionCoins);
                btUpgradeCoins.onClick.AddListener(() => OnClickAnimation(btUpgradeCoins.gameObject, imgAuraBtUpgradeCoins));
                btUpgradeCoins.onClick.AddListener(tutorialManager.OnClickNext);
            }
            else
            {
                btUpgradeCoins.interactable = false;
                btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color = new Color(45f / 255, 45f / 255, 45f / 255, 1);
                btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(184f / 255, 184f / 255, 184f / 255, 1);
            }

            btUpgradeGems.interactable = false;
            btUpgradeGems.transform.GetChild(0).GetComponent<Image>().color = new Color(45f / 255, 45f / 255, 45f / 255, 1);
            btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(184f / 255, 184f / 255, 184f / 255, 1);
        }
        else
        {
            pnlUpgradeData.transform.GetChild(2).GetComponent<Image>().color = new Color(114f / 255, 114f / 255, 114f / 255, 1);
            imgIconInfo.color = new Color(91f / 255, 91f / 255, 116f / 255, 1);
            imgIconInfo.overrideSprite = statData.iconColor;

            txtLevelInfo.color = new Color(1, 1, 1, 1);

            // In the unaffordable branch the panel's child 4 is shown and both buttons are
            // disabled. Their old listeners stay attached but cannot fire while the buttons are
            // not interactable.
            pnlUpgradeData.transform.GetChild(4).gameObject.SetActive(true);

            btUpgradeGems.interactable = false;
            btUpgradeGems.transform.GetChild(0).GetComponent<Image>().color = new Color(45f / 255, 45f / 255, 45f / 255, 1);
            btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(184f / 255, 184f / 255, 184f / 255, 1);

            btUpgradeCoins.interactable = false;
            btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color = new Color(45f / 255, 45f / 255, 45f / 255, 1);
            btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color = new Color(184f / 255, 184f / 255, 184f / 255, 1);
        }

        // Same level text rule as the buttons: "unlock" with the grey icon at level 0, otherwise
        // level over maxLevels.
        if (statData.GetActualLevel() == 0)
        {
            txtLevelInfo.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlock");
            imgIconInfo.color = new Color(1, 1, 1, 1);
            imgIconInfo.overrideSprite = statData.iconGray;
        }
        else
        {
            txtLevelInfo.text = string.Empty + statData.GetActualLevel() + "/" + statData.maxLevels;
        }

        // Always resets to the upgrade-buttons view with the maximum panel and max-level text
        // hidden, whatever the stat's level.
        pnlDetails.gameObject.SetActive(true);
        pnlUpgradeButtons.SetActive(true);
        pnlMaximum.SetActive(false);
        txtMaxLevel.gameObject.SetActive(false);
        // Cost labels use sprite tag 0 for coins and 1 for gems, matching the header. For example,
        // a cost of 30 reads "30<sprite=0>".
        btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty + statData.GetActualCost() + "<sprite=0>";
        btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Empty + statData.GetActualGemsCost() + "<sprite=1>";

        #region Particular Stat Info

        txtName.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.nameKey);

        // Writes the current value followed by the per-level gain in green into pnlDetails child
        // 1. Life reads fakeMaxLife; the others read saveData.statsPermanents as last computed by
        // UpdatePermanentStats. Fractional stats are shown as percentages.
        switch (statData.statType)
        {
            #region LIFE
            case StatType.Life:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + fakeMaxLife;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region MANA
            case StatType.Mana:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.maxMana;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region RESISTANCE
            case StatType.Resistance:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.resistance;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region SPELL_POWER
            case StatType.SpellPower:
                {
                    // Percent display: a stored 1.15 with skillUpgrade 0.05 reads "115% + 5%"
                    // (subject to float formatting).
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.spellPower * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region ATTACK_DAMAGE
            case StatType.AttackDamage:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackDamage;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region ATTACK_SPEED
            case StatType.AttackSpeed:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackSpeed;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region CRITIC_CHANCE
            case StatType.CriticalChance:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalChance * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region CRITIC_DAMAGE
            case StatType.CriticalDamage:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalDamage * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region GOLD_EARNINGS
            case StatType.GoldEarnings:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.goldEarnings * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region POTIONS_UPGRADES
            case StatType.PotionsUpgrade:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.potionsUpgrade * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region INVULNERABILITY_TIME
            case StatType.InvulnerabilityTime:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.invulnerabilityTime;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
            #endregion
            #region SPELL_COST
            case StatType.SpellCost:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.spellCost * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    // Prints a minus sign and negates skillUpgrade, so a skillUpgrade of -0.05
                    // reads "- 5%" instead of "- -5%".
                    txt.text += "<color=#5AEB61FF> - " + statData.skillUpgrade * 100f * -1 + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region ENTRY_COST
            case StatType.EntryCost:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.entryCost * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    // Same sign handling as spell cost.
                    txt.text += "<color=#5AEB61FF> - " + statData.skillUpgrade * 100f * -1 + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region RESURRECTION_CHANCE
            case StatType.ResurrectionChance:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.resurrectionChance * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region DROP_CHANCE
            case StatType.DropChance:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.dropChance * 100f + "%";

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade * 100f + "%" +
                    "</color>";
                    break;
                }
            #endregion
            #region MOVEMENT_SPEED
            case StatType.MovementSpeed:
                {
                    pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.movementSpeed;

                    TextMeshProUGUI txt = pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>();

                    txt.text += "<color=#5AEB61FF> + " + statData.skillUpgrade +
                    "</color>";
                    break;
                }
                #endregion
        }
        #endregion

        // Entry animation only for a fresh show. The panel starts at fillScaleInit scale and alpha
        // 0, then scales to 1 and fades in over fillTime, with the smoke particles played once the
        // fade completes.
        if (!fill)
        {
            // Scale and alpha are reset before SetActive so the panel never shows a frame at full
            // size and opacity.
            pnlUpgradeData.transform.localScale = new Vector3(fillScaleInit, fillScaleInit, fillScaleInit);
            pnlUpgradeData.GetComponent<CanvasGroup>().alpha = 0;
            pnlUpgradeData.SetActive(true);

            txtInfoRight.SetActive(false);
            LeanTween.scale(pnlUpgradeData, new Vector3(1, 1, 1), fillTime).setEase(fillEaseType);
            LeanTween.alphaCanvas(pnlUpgradeData.GetComponent<CanvasGroup>(), 1, fillTime).setOnComplete(delegate ()
            {
                smokeParticles.Play();
            });
        }

    }

    /// <summary>
    /// Plays the click sound and bounces the button. It optionally pulses an aura the same way the
    /// idle loop does, but with the onClick timing values.
    /// </summary>
    public void OnClickAnimation(GameObject button, GameObject imgAura = null)
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(clickAudio);

        // Adds onClickScale to the current x and y and forces z to 1, then tweens back to unit
        // scale. A button at 1 therefore jumps to 1.2 and settles over onClickScaleTime with the
        // defaults.
        button.transform.localScale = new Vector3(button.transform.localScale.x + onClickScale,
        button.transform.localScale.y + onClickScale, 1f);
        LeanTween.scale(button, Vector3.one, onClickScaleTime);


        // The aura is optional; without it only the sound and button bounce run.
        if (imgAura != null)
        {
            imgAura.transform.localScale = new Vector3(onClickAuraScaleInit, onClickAuraScaleInit, onClickAuraScaleInit);
            imgAura.SetActive(true);

            // Uses idleEaseType as well, so idle and click pulses share one easing curve.
            LeanTween.scale(imgAura, new Vector3(imgAura.transform.localScale.x + onClickAuraScale,
            imgAura.transform.localScale.y + onClickAuraScale, imgAura.transform.localScale.z), onClickAuraTime)
            .setEase(idleEaseType)
            .setLoopPingPong(1);

            LeanTween.alpha(imgAura.GetComponent<RectTransform>(), 0, onClickAuraTime).setOnComplete(delegate ()
            {
                imgAura.SetActive(false);

                // Restores only the alpha to 0.6 and keeps the image's existing RGB, after the
                // fade left it transparent.
                imgAura.GetComponent<Image>().color = new Color(imgAura.GetComponent<Image>().color.r, imgAura.GetComponent<Image>().color.g,
                imgAura.GetComponent<Image>().color.b, 0.6f);
            });
        }
    }
    #endregion

}
