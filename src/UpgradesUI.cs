/*
 * Builds the hero upgrades menu: a grid of stat buttons, a detail panel for the selected stat, and
 * the hero's name and prestige badge. Start and OnEnable refresh every button from its Stat asset,
 * and can replay a staggered entry animation that hands off to an idle aura loop that keeps
 * restarting itself. FillUpgradePanelInfo fills the right-side panel and wires the coin and gem
 * upgrade buttons to callbacks passed in by the caller. After an upgrade, UpgradeStat refreshes
 * costs and buttons. UpdatePermanentStats turns each stat's level into the values kept in the save
 * data and writes them out. Animations run through LeanTween tweens and coroutines, and the single
 * stored coroutine handle lets OnDisable stop whichever one is current.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

/// <summary>
/// Unity component for the menu. OnEnable runs before Start on the first activation, so the _init
/// flag lets Start do the first refresh and OnEnable handle every later re-show.
/// </summary>
public class UpgradesUI : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// Seconds each button part takes to scale from zero to full size during the entry animation.
    /// </summary>
    [Header("Entry Animation")]
    public float entryScaleTime = 0.1f;
    /// <summary>
    /// Seconds for the X-axis rotation from 90 degrees back to 0. The entry coroutine waits for the
    /// longer of this value and entryScaleTime before moving on to the next button.
    /// </summary>
    public float entryRotationTime = 0.15f;

    /// <summary>
    /// Seconds IdleAnimation waits between aura pulses on the buttons that can still be upgraded.
    /// </summary>
    public float timeBetweenIdle = 5;
    public float idleAuraTime = 0.05f;
    /// <summary>
    /// Uniform scale each aura is reset to before a pulse. UpdateAllButtons also applies it when it
    /// hides the auras.
    /// </summary>
    public float idleAuraScaleInit = 0.8f;
    /// <summary>
    /// Amount added to the aura's X and Y scale at the peak of an idle pulse. With the defaults the
    /// aura grows from 0.8 to 1.0 and back.
    /// </summary>
    public float idleAuraScale = 0.2f;

    /// <summary>
    /// Starting scale of the detail panel before it shrinks to 1 while fading in. With the default
    /// of 10 it starts ten times larger.
    /// </summary>
    public float fillScaleInit = 10;
    public float fillTime = 0.5f;

    [Header("OnClick Animation")]
    public float onClickScale = 0.2f;
    public float onClickScaleTime = 0.2f;

    public float onClickAuraTime = 0.05f;
    /// <summary>
    /// Scale the click aura is reset to on each click, before it pulses by onClickAuraScale.
    /// </summary>
    public float onClickAuraScaleInit = 1f;
    public float onClickAuraScale = 0.2f;

    /// <summary>
    /// One entry per upgradeable stat. Every loop in this class walks this array and reads each
    /// entry's statData, text, frame, icon, front, aura and gem, so each of these must be assigned
    /// on every element.
    /// </summary>
    public UpgradeStat[] statsButtons;

    public GameObject txtInfoRight;
    /// <summary>
    /// Detail panel for the selected stat. FillUpgradePanelInfo reaches its children by index:
    /// child 2 is the icon background Image and child 4 is the object shown when neither currency
    /// can pay. Reordering its children in the hierarchy changes what gets tinted and toggled.
    /// </summary>
    public GameObject pnlUpgradeData;
    public Transform pnlDetails; //NameSmith0
    public TextMeshProUGUI txtName; //NameSmith
    public Image imgIconInfo; //ResistanceIcon
    public TextMeshProUGUI txtLevelInfo; //0/5
    /// <summary>
    /// The gem and coin buttons get their click listeners replaced on each FillUpgradePanelInfo
    /// call that finds that currency sufficient. Their first child holds the background Image, and
    /// that child's first child holds the cost label.
    /// </summary>
    public Button btUpgradeGems; //LockedHero
    public Button btUpgradeCoins; //LockedHero
    /// <summary>
    /// Receives the selected Stat through FillData before this class fills the rest of the panel.
    /// </summary>
    public InfoUpgradeUI infoUI;
    public GameObject pnlUpgradeButtons;
    public GameObject pnlMaximum;
    public TextMeshProUGUI txtMaxLevel; //MAX
    /// <summary>
    /// Aura objects passed to OnClickAnimation when the matching upgrade button is clicked. They
    /// pulse and fade, then are hidden again.
    /// </summary>
    public GameObject imgAuraBtUpgradeGems;
    public GameObject imgAuraBtUpgradeCoins;
    public TextMeshProUGUI txtPlayerName;
    public TextMeshProUGUI txtPlayerData;
    public Image imgPrestige;
    public LeanTweenType entryEaseType;
    [Header("Idle Animation")]
    public LeanTweenType idleEaseType;
    [Header("Fill Data Animation")]
    public LeanTweenType fillEaseType;
    /// <summary>
    /// Played once the detail panel's fade-in tween completes.
    /// </summary>
    public ParticleSystem smokeParticles;
    public EnumAudios clickAudio = EnumAudios.A_UI_Click;
    /// <summary>
    /// Set at the end of Start. Until then OnEnable does nothing, so the first activation is not
    /// refreshed twice.
    /// </summary>
    private bool _init = false;
    /// <summary>
    /// Cached in Start. UpdatePermanentStats fetches it again if it is still null, because that
    /// method can be called before Start has run.
    /// </summary>
    private SaveManager _saveManager;

    // TEMP
    private Stat tempStatData;
    /// <summary>
    /// Together with tempStatData, these remember the last stat and the upgrade callbacks shown in
    /// the detail panel, so OnEnable can rebuild the panel after the menu is hidden and shown
    /// again. ResetTemp clears only the stat.
    /// </summary>
    private UnityEngine.Events.UnityAction tempFunctionCoins;
    private UnityEngine.Events.UnityAction tempFunctionGems;
    /// <summary>
    /// Handle of the most recently started entry or idle coroutine. Each step of the chain
    /// overwrites it, so OnDisable can stop whichever one is currently running.
    /// </summary>
    private Coroutine _lastRoutine;
    /// <summary>
    /// One-shot flag set through SetComingFromInfo. The next OnEnable consumes it to refresh the
    /// buttons without the entry animation.
    /// </summary>
    private bool _comingFromInfo = false;

    #endregion

    /// <summary>
    /// First-time setup: refreshes the buttons with the entry animation, decides whether the detail
    /// panel stays open, recomputes and saves the permanent stats, and shows the hero's name and
    /// prestige badge.
    /// </summary>
    void Start()
    {
        // Runs before _saveManager is cached. UpdateAllButtons reads the SaveManager singleton
        // directly, so the order is safe.
        UpdateAllButtons(true);

        // Unless the menu was reached with the "coming from my hero" flag set, the detail panel is
        // hidden and the right-side info text is shown in its place.
        if (!SemiSingleton<UIMenuManager>.Instance.GetComingFromMyHero())
        {
            txtInfoRight.SetActive(true);
            pnlUpgradeData.SetActive(false);
        }
        // The flag is cleared right after it is read, so it only affects this one opening of the
        // menu.
        SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(false);

        // From here on OnEnable performs the full refresh on later activations.
        _init = true;
        _saveManager = Singleton<SaveManager>.Instance;

        // Update the value for saving:
        UpdatePermanentStats();

        // Update user's info
        txtPlayerName.text = _saveManager.saveData.HeroName;
        // A prestige of zero or less hides the badge. Any positive value shows one of the prestige
        // sprites.
        if (_saveManager.saveData.Prestige > 0)
        {
            imgPrestige.gameObject.SetActive(true);
            // Prestige 1 to 5 indexes spritesPrestiges directly, for example prestige 3 uses
            // element 3, and any prestige of 6 or more uses element 5. The array therefore needs
            // at least six entries. Element 0 is never used here.
            if (_saveManager.saveData.Prestige < 6)
            {
                imgPrestige.sprite =
                    SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[_saveManager.saveData.Prestige];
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
    }

    /// <summary>
    /// Runs on every activation, but only acts after Start has run. It repeats Start's button,
    /// panel and badge refresh, and can rebuild the detail panel for the last selected stat.
    /// </summary>
    private void OnEnable()
    {
        if (_init)
        {
            // Returning from the info screen skips the entry animation and consumes the flag. Any
            // other return replays it.
            if (!_comingFromInfo)
                UpdateAllButtons(true);
            else
            {
                _comingFromInfo = false;
                UpdateAllButtons(false);
            }

            if (!SemiSingleton<UIMenuManager>.Instance.GetComingFromMyHero())
            {
                txtInfoRight.SetActive(true);
                pnlUpgradeData.SetActive(false);
            }
            SemiSingleton<UIMenuManager>.Instance.SetComingFromMyHero(false);

            // Update user's info
            txtPlayerName.text = _saveManager.saveData.HeroName;
            if (_saveManager.saveData.Prestige > 0)
            {
                imgPrestige.gameObject.SetActive(true);
                if (_saveManager.saveData.Prestige < 6)
                {
                    imgPrestige.sprite =
                        SemiSingleton<UIMenuManager>.Instance.spritesPrestiges[_saveManager.saveData.Prestige];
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

            // Rebuilds the panel for the last selected stat with the stored callbacks. Because
            // fill is false, the call returns early if the panel is already active for that same
            // stat. Otherwise it replays the panel's scale-and-fade animation.
            if (tempStatData != null)
            {
                FillUpgradePanelInfo(tempStatData, tempFunctionCoins, tempFunctionGems, false);
            }
        }
    }

    /// <summary>
    /// Stops the coroutines and cancels the tweens on every button part and on the detail panel, so
    /// animations do not resume half-finished, or keep running, while the menu is hidden.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine(AnimateAllButtonsEntry());
        StopCoroutine(IdleAnimation());
        // This stops the coroutine recorded by the entry-to-idle chain, which is the one actually
        // running.
        StopCoroutine(_lastRoutine);
        for (int i = 0; i < statsButtons.Length; i++)
        {
            LeanTween.cancel(statsButtons[i].gameObject);
            LeanTween.cancel(statsButtons[i].aura.gameObject);
            LeanTween.cancel(statsButtons[i].icon.gameObject);
            LeanTween.cancel(statsButtons[i].frame.gameObject);
            LeanTween.cancel(statsButtons[i].front.gameObject);
            LeanTween.cancel(statsButtons[i].text.gameObject);
        }

        // Cancels the detail panel's scale tween so its next appearance starts from a known state.
        LeanTween.cancel(pnlUpgradeData);
    }

    #region Upgrades

    /// <summary>
    /// Update the values on the savedata
    /// </summary>
    public void UpdatePermanentStats()
    {
        // For each stat button, turns the stat's current level into save-data values. The usual
        // formula is level * skillUpgrade + initialStat, capped at maxStat. The save is written
        // once, after the loop.
        for (int j = 0; j < statsButtons.Length; ++j)
        {
            // We get the data from the button:
            var sData = statsButtons[j].statData;

            // We update the save data:
            if (_saveManager == null)
            {
                // Needed when this runs before Start has cached the SaveManager.
                _saveManager = Singleton<SaveManager>.Instance;
            }

            // Replaced by a cast of the stat asset in the Resistance, AttackSpeed and
            // MovementSpeed cases, which need the asset's realValueMin and realValueMax.
            Stat_Special SpecialData = ScriptableObject.CreateInstance<Stat_Special>();
            switch (sData.statType)
            {
                case StatType.Life:
                    // The int cast truncates. For example, level 3, skillUpgrade 10 and
                    // initialStat 100 give 130. If maxStat were 120, the check below would lower
                    // the value to 120.
                    _saveManager.saveData.statsPermanents.maxLife =
                        (int) (sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat);

                    // The cap is applied after truncation, so maxStat is also truncated when it is
                    // used.
                    if (_saveManager.saveData.statsPermanents.maxLife > sData.maxStat)
                        _saveManager.saveData.statsPermanents.maxLife = (int) sData.maxStat;
                    break;

                case StatType.Mana:
                    _saveManager.saveData.statsPermanents.maxMana =
                        (int) (sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat);
                    if (_saveManager.saveData.statsPermanents.maxMana > sData.maxStat)
                        _saveManager.saveData.statsPermanents.maxMana = (int) sData.maxStat;
                    break;

                case StatType.Resistance:
                    // Resistance keeps two values: resistanceFake is the capped displayed stat,
                    // and resistance is the value mapped through CalculateRealValue.
                    _saveManager.saveData.statsPermanents.resistanceFake =
                        (int) (sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat);
                    if (_saveManager.saveData.statsPermanents.resistanceFake > sData.maxStat)
                        _saveManager.saveData.statsPermanents.resistanceFake = (int) sData.maxStat;

                    // The cast throws InvalidCastException if the Stat asset on this button is not
                    // a Stat_Special. Every button whose type is Resistance, AttackSpeed or
                    // MovementSpeed must therefore use that asset type.
                    SpecialData = (Stat_Special) sData;
                    var statData =
                        sData.initialStat +
                        sData.skillUpgrade * sData.GetActualLevel();
                    // Maps statData from the initialStat..maxStat range using the asset's
                    // realValueMin and realValueMax. The uncapped sum statData is passed in, not
                    // the capped resistanceFake.
                    var realStab = sData.CalculateRealValue(
                            sData.initialStat,
                            sData.maxStat,
                            SpecialData.realValueMin,
                            SpecialData.realValueMax,
                            statData
                            );
                    _saveManager.saveData.statsPermanents.resistance = (int) realStab;
                    break;

                case StatType.SpellPower:
                    _saveManager.saveData.statsPermanents.spellPower =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    // Rounds to two decimals before the cap check, to limit float noise from
                    // repeated multiply-add, such as 0.1 * 3 + 1.
                    _saveManager.saveData.statsPermanents.spellPower = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellPower,
                        2);
                    if (_saveManager.saveData.statsPermanents.spellPower > sData.maxStat)
                        _saveManager.saveData.statsPermanents.spellPower = sData.maxStat;

                    Stat_SpellPower spellData = (Stat_SpellPower)sData;
                    // Mana cost multiplier grows by manaCostUpgrade per level from a base of 1.
                    // For example, level 4 with manaCostUpgrade 0.025 gives 1.1. It is rounded to
                    // three decimals and not capped.
                    _saveManager.saveData.statsPermanents.spellPowerCost =
                        sData.GetActualLevel() * spellData.manaCostUpgrade + 1;
                    _saveManager.saveData.statsPermanents.spellPowerCost = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellPowerCost,
                        3);
                    break;

                case StatType.AttackDamage:
                    _saveManager.saveData.statsPermanents.attackDamage =
                        (int) (sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat);
                    if (_saveManager.saveData.statsPermanents.attackDamage > sData.maxStat)
                        _saveManager.saveData.statsPermanents.attackDamage = (int) sData.maxStat;
                    break;

                case StatType.AttackSpeed:
                    // Same two-value layout as Resistance. attackSpeedFake is the rounded, capped
                    // displayed stat.
                    _saveManager.saveData.statsPermanents.attackSpeedFake =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.attackSpeedFake = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.attackSpeedFake,
                        2);
                    if (_saveManager.saveData.statsPermanents.attackSpeedFake > sData.maxStat)
                        _saveManager.saveData.statsPermanents.attackSpeedFake = sData.maxStat;

                    SpecialData = (Stat_Special) sData;
                    statData =
                        sData.initialStat +
                        sData.skillUpgrade * sData.GetActualLevel();
                    // Uses CalculateInverseRealValue instead of CalculateRealValue. The stored
                    // attackSpeed is that result rounded to two decimals.
                    realStab = sData.CalculateInverseRealValue(
                            sData.initialStat,
                            sData.maxStat,
                            SpecialData.realValueMin,
                            SpecialData.realValueMax,
                            statData
                            );
                    _saveManager.saveData.statsPermanents.attackSpeed = realStab;
                    _saveManager.saveData.statsPermanents.attackSpeed = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.attackSpeed,
                        2);
                    break;

                case StatType.CriticalChance:
                    // Percentage-style stats are stored as fractions, for example 0.25, and the
                    // panels multiply them by 100 for display. Rounding happens before the cap
                    // comparison.
                    _saveManager.saveData.statsPermanents.criticalChance =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.criticalChance = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.criticalChance,
                        2);
                    if (_saveManager.saveData.statsPermanents.criticalChance > sData.maxStat)
                        _saveManager.saveData.statsPermanents.criticalChance = sData.maxStat;
                    break;

                case StatType.CriticalDamage:
                    _saveManager.saveData.statsPermanents.criticalDamage =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.criticalDamage = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.criticalDamage,
                        2);
                    if (_saveManager.saveData.statsPermanents.criticalDamage > sData.maxStat)
                        _saveManager.saveData.statsPermanents.criticalDamage = sData.maxStat;
                    break;

                case StatType.GoldEarnings:
                    _saveManager.saveData.statsPermanents.goldEarnings =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.goldEarnings = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.goldEarnings,
                        2);
                    if (_saveManager.saveData.statsPermanents.goldEarnings > sData.maxStat)
                        _saveManager.saveData.statsPermanents.goldEarnings = sData.maxStat;
                    break;

                case StatType.PotionsUpgrade:
                    _saveManager.saveData.statsPermanents.potionsUpgrade =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.potionsUpgrade = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.potionsUpgrade,
                        2);
                    if (_saveManager.saveData.statsPermanents.potionsUpgrade > sData.maxStat)
                        _saveManager.saveData.statsPermanents.potionsUpgrade = sData.maxStat;
                    break;

                case StatType.InvulnerabilityTime:
                    _saveManager.saveData.statsPermanents.invulnerabilityTime =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.invulnerabilityTime = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.invulnerabilityTime,
                        2);
                    if (_saveManager.saveData.statsPermanents.invulnerabilityTime > sData.maxStat)
                        _saveManager.saveData.statsPermanents.invulnerabilityTime = sData.maxStat;
                    break;

                    // NEW STATS:
                case StatType.SpellCost:
                    // Cost stats use the same level formula, but the comparison is flipped:
                    // maxStat acts as a floor, so this suits a negative skillUpgrade. For example,
                    // initialStat 1, skillUpgrade -0.05 and level 6 give 0.7. If maxStat is 0.75,
                    // the value is raised to 0.75.
                    _saveManager.saveData.statsPermanents.spellCost =
                        sData.initialStat + (sData.GetActualLevel() * sData.skillUpgrade);
                    _saveManager.saveData.statsPermanents.spellCost = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellCost,
                        3);
                    // Any value below maxStat is raised to it. Values at or above it stay as
                    // computed.
                    if (_saveManager.saveData.statsPermanents.spellCost < sData.maxStat)
                        _saveManager.saveData.statsPermanents.spellCost =
                            sData.maxStat;
                    break;

                case StatType.EntryCost:
                    // Same floor rule as SpellCost, but rounded to two decimals instead of three.
                    _saveManager.saveData.statsPermanents.entryCost =
                        sData.initialStat + (sData.GetActualLevel() * sData.skillUpgrade);
                    _saveManager.saveData.statsPermanents.entryCost = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.entryCost,
                        2);
                    if (_saveManager.saveData.statsPermanents.entryCost < sData.maxStat)
                        _saveManager.saveData.statsPermanents.entryCost =
                            sData.maxStat;
                    break;

                case StatType.ResurrectionChance:
                    _saveManager.saveData.statsPermanents.resurrectionChance =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.resurrectionChance = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.resurrectionChance,
                        2);
                    if (_saveManager.saveData.statsPermanents.resurrectionChance > sData.maxStat)
                        _saveManager.saveData.statsPermanents.resurrectionChance = sData.maxStat;
                    break;

                case StatType.DropChance:
                    _saveManager.saveData.statsPermanents.dropChance =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.dropChance = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.dropChance,
                        2);
                    if (_saveManager.saveData.statsPermanents.dropChance > sData.maxStat)
                        _saveManager.saveData.statsPermanents.dropChance = sData.maxStat;
                    break;

                case StatType.MovementSpeed:
                    // Same pattern as Resistance: movementSpeedFake is the displayed, capped
                    // value, and movementSpeed is the mapped value from CalculateRealValue,
                    // rounded to two decimals.
                    _saveManager.saveData.statsPermanents.movementSpeedFake =
                        sData.GetActualLevel() * sData.skillUpgrade + sData.initialStat;
                    _saveManager.saveData.statsPermanents.movementSpeedFake = (float) System.Math.Round(
                        _saveManager.saveData.statsPermanents.movementSpeedFake,
                        2);
                    if (_saveManager.saveData.statsPermanents.movementSpeedFake > sData.maxStat)
                        _saveManager.saveData.statsPermanents.movementSpeedFake = sData.maxStat;

                    SpecialData = (Stat_Special) sData;
                    statData =
                        sData.initialStat +
                        sData.skillUpgrade * sData.GetActualLevel();
                    realStab = sData.CalculateRealValue(
                            sData.initialStat,
                            sData.maxStat,
                            SpecialData.realValueMin,
                            SpecialData.realValueMax,
                            statData
                            );
                    _saveManager.saveData.statsPermanents.movementSpeed = realStab;
                    _saveManager.saveData.statsPermanents.movementSpeed =
                        (float) System.Math.Round(_saveManager.saveData.statsPermanents.movementSpeed, 2);
                    break;
            }
        }

        // Save the data:
        _saveManager.SaveLocal();
    }

    /// <summary>
    /// This is used to fill the data on all the buttons. It also has some animations.
    /// </summary>
    /// <param name="animEntry">Animate them when you enter to the menu</param>
    public void UpdateAllButtons(bool animEntry = false)
    {
        // Each button ends in one of three display states from its Stat asset: locked, maxed, or
        // upgradable. The upgradable state is further split by affordability and by whether level
        // 0 has been bought. Every pass resets interactable, gem marker and aura first, so earlier
        // states do not leak through.
        for (int i = 0; i < statsButtons.Length; ++i)
        {
            // We get some variables:
            var sData = statsButtons[i].statData;
            var txtStatButton = statsButtons[i].text;
            var imgFrameStat = statsButtons[i].frame;
            var imgIcon = statsButtons[i].icon;
            var imgButton = statsButtons[i].front;

            // The parts start at zero scale so AnimateAllButtonsEntry can grow them in. Without
            // animEntry they keep whatever scale they already have.
            if (animEntry)
            {
                // At the beginning, transform all of them to the size 0 so they appear slowly
                statsButtons[i].transform.localScale = Vector3.zero;
                statsButtons[i].icon.transform.localScale = Vector3.zero;
                statsButtons[i].frame.transform.localScale = Vector3.zero;
                statsButtons[i].front.transform.localScale = Vector3.zero;
                statsButtons[i].text.transform.localScale = Vector3.zero;
                // The gem marker is scaled here and in the entry tweens, but it is never rotated.
                statsButtons[i].gem.transform.localScale = Vector3.zero;
            }

            statsButtons[i].gameObject.SetActive(true);
            txtStatButton.gameObject.SetActive(true);
            imgFrameStat.gameObject.SetActive(true);
            imgIcon.gameObject.SetActive(true);
            imgButton.SetActive(true);

            // Hides the aura at its idle starting scale and restores alpha 0.6. This is needed
            // because idle and click tweens leave it faded to zero.
            var imgAura = statsButtons[i].aura;
            imgAura.transform.localScale =
                new Vector3(idleAuraScaleInit, idleAuraScaleInit, idleAuraScaleInit);
            imgAura.gameObject.SetActive(false);
            imgAura.color = new Color(1, 1, 1, 0.6f);


            // Set back to true on every pass, so a stat unlocked since the last refresh becomes
            // clickable again.
            statsButtons[i].GetComponent<Button>().interactable = true;
            statsButtons[i].gem.SetActive(false);
            // Locked stats show the "blocked" text and gray icon, keep the front overlay visible,
            // and are made non-interactable.
            if (!sData.GetUnlocked())
            {
                // Text
                txtStatButton.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("blocked");

                // Icon
                imgIcon.color = new Color(1, 1, 1, 1);
                imgIcon.overrideSprite = sData.iconGray;

                // Button down
                imgButton.SetActive(true);
                // Keeps the overlay's RGB and sets only alpha to 230/255, which is darker than the
                // 104/255 used for upgradable stats the player cannot afford.
                imgButton.GetComponent<Image>().color =
                    new Color(imgButton.GetComponent<Image>().color.r,
                              imgButton.GetComponent<Image>().color.g,
                              imgButton.GetComponent<Image>().color.b,
                              230f / 255);

                statsButtons[i].GetComponent<Button>().interactable = false;
            }
            else if (sData.GetActualLevel() == sData.maxLevels)
            {
                // Text
                txtStatButton.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("max");

                // Frame
                imgFrameStat.color = new Color(246f / 255, 208f / 255, 86f / 255, 1);

                // Icon
                imgIcon.color = new Color(1, 1, 1, 1);
                // Maxed stats, where the current level equals maxLevels, get the "max" text, the
                // colored icon and special frame and text tints, and the overlay is hidden.
                imgIcon.overrideSprite = sData.iconColor;

                // Text
                txtStatButton.color = new Color(117f / 255, 71f / 255, 21f / 255, 1);

                // Button down
                imgButton.SetActive(false);
            }
            else
            {
                // A stat counts as affordable if either currency alone covers its cost. For
                // example, with 50 gold, a cost of 80 gold, 10 gems and a gem cost of 5, it is
                // affordable through gems.
                if (Singleton<SaveManager>.Instance.saveData.Gold >= sData.GetActualCost() ||
                    Singleton<SaveManager>.Instance.saveData.Gems >= sData.GetActualGemsCost())
                {
                    // Frame
                    imgFrameStat.color = new Color(1, 1, 1, 1);

                    // Icon
                    imgIcon.color = new Color(1, 1, 1, 1);
                    imgIcon.overrideSprite = sData.iconColor;

                    // Text
                    txtStatButton.color = new Color(10f / 255, 18f / 255, 25f / 255, 1);

                    // Button down
                    imgButton.SetActive(false);
                    // The gem marker appears only when gold falls short, meaning gems are the only
                    // way to pay.
                    if (Singleton<SaveManager>.Instance.saveData.Gold < sData.GetActualCost())
                    {
                        statsButtons[i].gem.SetActive(true);
                    }
                }
                else
                {
                    // Frame
                    imgFrameStat.color = new Color(114f / 255, 114f / 255, 114f / 255, 1);

                    // Icon
                    imgIcon.color = new Color(91f / 255, 91f / 255, 116f / 255, 1);
                    imgIcon.overrideSprite = sData.iconColor;

                    // Text
                    txtStatButton.color = Color.white;

                    // Button down
                    imgButton.SetActive(true);
                    // Unaffordable stats keep the overlay at alpha 104/255 with a dimmed frame and
                    // icon. The button stays clickable so its details can still be opened.
                    imgButton.GetComponent<Image>().color =
                        new Color(imgButton.GetComponent<Image>().color.r,
                                  imgButton.GetComponent<Image>().color.g,
                                  imgButton.GetComponent<Image>().color.b,
                                  104f / 255);
                }

                // Level 0 replaces the level text with "unlock" and switches to the gray icon,
                // whatever the affordability branch set above. Otherwise the text reads
                // level/maxLevels, for example "2/5".
                if (sData.GetActualLevel() == 0)
                {
                    // Text
                    txtStatButton.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlock");

                    // Icon
                    imgIcon.color = new Color(1, 1, 1, 1);
                    imgIcon.overrideSprite = sData.iconGray;
                }
                else
                {
                    // Text
                    txtStatButton.text = string.Empty + sData.GetActualLevel() + "/" + sData.maxLevels;
                }
            }
        }

        // The handle is stored so OnDisable can stop the chain.
        if (animEntry)
            _lastRoutine = StartCoroutine(AnimateAllButtonsEntry());
    }

    /// <summary>
    /// Here we animate the beginning of the pop according to a time scale value
    /// </summary>
    public IEnumerator AnimateAllButtonsEntry()
    {
        // Waits one frame end so the zero scales set by UpdateAllButtons are in place before the
        // tweens start.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < statsButtons.Length; ++i)
        {
            // Each part starts tipped 90 degrees on X and swings back to 0 while scaling up.
            statsButtons[i].transform.localEulerAngles = new Vector3(90, 0, 0);
            statsButtons[i].icon.transform.localEulerAngles = new Vector3(90, 0, 0);
            statsButtons[i].frame.transform.localEulerAngles = new Vector3(90, 0, 0);
            statsButtons[i].front.transform.localEulerAngles = new Vector3(90, 0, 0);
            statsButtons[i].text.transform.localEulerAngles = new Vector3(90, 0, 0);

            // All parts of one button tween together with the same ease. The gem gets only the
            // scale tween.
            LeanTween.scale(statsButtons[i].gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.scale(statsButtons[i].icon.gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.scale(statsButtons[i].frame.gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.scale(statsButtons[i].front.gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.scale(statsButtons[i].text.gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.scale(statsButtons[i].gem.gameObject, Vector3.one,
                            entryScaleTime).setEase(entryEaseType);
            LeanTween.rotateX(statsButtons[i].gameObject, 0,
                              entryRotationTime).setEase(entryEaseType);
            LeanTween.rotateX(statsButtons[i].icon.gameObject, 0,
                              entryRotationTime).setEase(entryEaseType);
            LeanTween.rotateX(statsButtons[i].frame.gameObject, 0,
                              entryRotationTime).setEase(entryEaseType);
            LeanTween.rotateX(statsButtons[i].front.gameObject, 0,
                              entryRotationTime).setEase(entryEaseType);
            LeanTween.rotateX(statsButtons[i].text.gameObject, 0,
                              entryRotationTime).setEase(entryEaseType);

            // Buttons appear one after another. With the defaults of 0.1 and 0.15, each button
            // waits 0.15 seconds, so ten buttons take about 1.5 seconds.
            yield return new WaitForSeconds(Mathf.Max(entryScaleTime, entryRotationTime));

            // Cancels this button's tweens once its wait is over, so the next button's tweens are
            // the only ones left running.
            LeanTween.cancel(statsButtons[i].gameObject);
            LeanTween.cancel(statsButtons[i].icon.gameObject);
            LeanTween.cancel(statsButtons[i].frame.gameObject);
            LeanTween.cancel(statsButtons[i].front.gameObject);
            LeanTween.cancel(statsButtons[i].text.gameObject);
            LeanTween.cancel(statsButtons[i].gem.gameObject);
        }

        // Hands off to the idle loop and records its handle in place of this coroutine.
        _lastRoutine = StartCoroutine(IdleAnimation());
    }

    /// <summary>
    /// In here, we create an animation that plays some loops for the aura on the upgraded stats
    /// </summary>
    public IEnumerator IdleAnimation()
    {
        // Waits the idle interval, then the end of the frame, before pulsing.
        yield return new WaitForSeconds(timeBetweenIdle);
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < statsButtons.Length; ++i)
        {
            // We get some variables:
            var sData = statsButtons[i].statData;

            // Locked stats never pulse.
            if (!sData.GetUnlocked())
                continue;

            if (Singleton<SaveManager>.Instance.saveData.Gold >= sData.GetActualCost() ||
                Singleton<SaveManager>.Instance.saveData.Gems >= sData.GetActualGemsCost())
            {
                // Only affordable stats that are below maxLevels get an aura pulse.
                if (sData.GetActualLevel() != sData.maxLevels)
                {
                    var imgAura = statsButtons[i].aura;
                    imgAura.transform.localScale =
                        new Vector3(idleAuraScaleInit, idleAuraScaleInit, idleAuraScaleInit);
                    imgAura.gameObject.SetActive(true);

                    // Grows X and Y by idleAuraScale and ping-pongs back once. With the defaults,
                    // 0.8 grows to 1.0 and back within idleAuraTime.
                    LeanTween.scale(imgAura.gameObject, new Vector3(
                                        imgAura.transform.localScale.x + idleAuraScale,
                                        imgAura.transform.localScale.y + idleAuraScale,
                                        imgAura.transform.localScale.z),
                                        idleAuraTime).setEase(idleEaseType).setLoopPingPong(1);
                    // Fades the aura out over the same time, then hides it and restores alpha 0.6
                    // so the next pulse starts visible.
                    LeanTween.alpha(imgAura.GetComponent<RectTransform>(), 0, idleAuraTime).setOnComplete(() =>
                    {
                        imgAura.gameObject.SetActive(false);
                        imgAura.color = new Color(1, 1, 1, 0.6f);
                    });
                }
            }
        }

        // Starts a fresh instance instead of looping, so the pulse repeats every timeBetweenIdle
        // seconds while the component is active. Each new handle replaces the old one in
        // _lastRoutine.
        _lastRoutine = StartCoroutine(IdleAnimation());
    }

    /// <summary>
    /// Called when we're upgrading a stat
    /// </summary>
    /// <param name="statData"></param>
    public void UpgradeStat(Stat statData)
    {
        // Reports the upgraded stat's nameKey and the player's level to Unity Analytics before
        // changing anything else.
        const string eventName = "upgrade_stat";

        var param = new Dictionary<string, object>();
        param.Add("name", statData.nameKey);
        param.Add("lvlPlayer", Singleton<SaveManager>.Instance.saveData.statsPermanents.level);
        Analytics.CustomEvent(eventName, param);

        // When the stat is at level 1 at call time, every dependent stat listed in statsToUnlock
        // is marked unlocked. Ones that are already unlocked are left alone.
        if (statData.GetActualLevel() == 1 && statData.statsToUnlock.Length > 0)
        {
            for (int i = 0; i < statData.statsToUnlock.Length; i++)
            {
                if (!statData.statsToUnlock[i].GetUnlocked())
                {
                    statData.statsToUnlock[i].SetUnlocked(true);
                }
            }
        }
        // Costs are refreshed before the buttons, because UpdateAllButtons compares gold and gems
        // against GetActualCost and GetActualGemsCost. The buttons are then refreshed without the
        // entry animation, and the save is written last.
        UpdateActualCost();
        UpdateAllButtons();
        Singleton<SaveManager>.Instance.SaveLocal();
    }

    /// <summary>
    /// Update all the actual costs
    /// </summary>
    public void UpdateActualCost()
    {
        // Asks every button's Stat asset to recompute its current cost.
        for (int i = 0; i < statsButtons.Length; ++i)
        {
            statsButtons[i].statData.UpdateCost();
        }
    }

    /// <summary>
    /// Clears the remembered stat, so the next OnEnable does not rebuild the detail panel.
    /// </summary>
    public void ResetTemp()
    {
        tempStatData = null;
    }

    /// <summary>
    /// Fills the information on the right side.
    /// </summary>
    public void FillUpgradePanelInfo(Stat statData, UnityEngine.Events.UnityAction functionCoins,
                                     UnityEngine.Events.UnityAction functionGems, bool fill = false)
    {
        // If we've clicked multiple times on the same stat, don't replay the animation
        

        if (!fill)
            if (pnlUpgradeData.activeSelf && this.txtName.text == Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.nameKey))
                return;

        // Remembered so OnEnable can rebuild the panel with the same stat and callbacks after the
        // menu is shown again.
        tempStatData = statData;
        tempFunctionCoins = functionCoins;
        tempFunctionGems = functionGems;

        // The info panel gets the stat before the rest of the panel is filled.
        infoUI.FillData(statData);

        if (statData.GetActualLevel() == statData.maxLevels)
        {
            // Frame
            txtLevelInfo.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("max");
            // The maxed layout shows the "max" label, the special background tint and the colored
            // icon, hides the upgrade buttons and details, and shows the final value in
            // txtMaxLevel.
            txtLevelInfo.color = new Color(117f / 255, 71f / 255, 21f / 255, 1);

            // Icon backgnd
            pnlUpgradeData.transform.GetChild(2).GetComponent<Image>().color =
                new Color(246f / 255, 208f / 255, 86f / 255, 1);

            // Text
            imgIconInfo.color = new Color(1, 1, 1, 1);
            imgIconInfo.overrideSprite = statData.iconColor;

            // Button
            pnlUpgradeData.transform.GetChild(4).gameObject.SetActive(false);

            // 2nd Panel
            pnlDetails.gameObject.SetActive(false);
            // Shows the maximum panel in place of the upgrade buttons.
            pnlUpgradeButtons.SetActive(false);
            pnlMaximum.SetActive(true);
            txtMaxLevel.gameObject.SetActive(true);
            // Reads the final values that UpdatePermanentStats stored in the save data, so they
            // are only current if that method has run since the last level change.
            switch (statData.statType)
            {
                case StatType.Life:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.maxLife;
                    break;

                case StatType.Mana:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.maxMana;
                    break;

                case StatType.Resistance:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.resistanceFake;
                    break;

                case StatType.SpellPower:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.spellPower;
                    break;

                case StatType.AttackDamage:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackDamage;
                    break;

                case StatType.AttackSpeed:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackSpeedFake;
                    break;

                case StatType.CriticalChance:
                    // Fraction stats are shown as percentages. For example, 0.25 is shown as
                    // "25%".
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalChance * 100) + "%";
                    break;

                case StatType.CriticalDamage:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalDamage * 100) + "%";
                    break;

                case StatType.GoldEarnings:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.goldEarnings * 100) + "%";
                    break;

                case StatType.PotionsUpgrade:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.potionsUpgrade * 100) + "%";
                    break;

                case StatType.InvulnerabilityTime:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.invulnerabilityTime;
                    break;

                case StatType.SpellCost:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.spellCost * 100) + "%";
                    break;

                case StatType.EntryCost:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.entryCost * 100) + "%";
                    break;

                case StatType.ResurrectionChance:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.resurrectionChance * 100) + "%";
                    break;

                case StatType.DropChance:
                    txtMaxLevel.text = string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.dropChance * 100) + "%";
                    break;

                case StatType.MovementSpeed:
                    txtMaxLevel.text = string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.movementSpeedFake;
                    break;
            }
        }
        else
        {
            // The same either-currency rule as the button grid decides whether the upgrade buttons
            // can be used.
            if (Singleton<SaveManager>.Instance.saveData.Gold >= statData.GetActualCost() ||
                Singleton<SaveManager>.Instance.saveData.Gems >= statData.GetActualGemsCost())
            {
                // Icon backgnd
                pnlUpgradeData.transform.GetChild(2).GetComponent<Image>().color =
                new Color(1, 1, 1, 1);

                // Icon
                imgIconInfo.color = new Color(1, 1, 1, 1);
                imgIconInfo.overrideSprite = statData.iconColor;

                // Text
                txtLevelInfo.color = new Color(10f / 255, 18f / 255, 25f / 255, 1);

                // Button
                pnlUpgradeData.transform.GetChild(4).gameObject.SetActive(false);
                // Enables and re-tints the coin button only when gold alone covers the cost.
                if (Singleton<SaveManager>.Instance.saveData.Gold >= statData.GetActualCost())
                {
                    btUpgradeCoins.GetComponent<Button>().interactable = true;
                    btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color =
                        new Color(10f / 255, 74f / 255, 40f / 255, 1);
                    btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                        new Color(1, 1, 1, 1);

                    // Clears earlier listeners first. Otherwise, selecting several stats in turn
                    // would stack callbacks, and one click would run every stat's upgrade. The
                    // second listener plays the click feedback after the upgrade callback.
                    btUpgradeCoins.onClick.RemoveAllListeners();
                    btUpgradeCoins.onClick.AddListener(functionCoins);
                    btUpgradeCoins.onClick.AddListener(() =>
                    {
                        OnClickAnimation(btUpgradeCoins.gameObject, imgAuraBtUpgradeCoins);
                    });
                }
                else
                {
                    // An unaffordable coin button is disabled and grayed, but its listeners are
                    // left as they were.
                    btUpgradeCoins.GetComponent<Button>().interactable = false;
                    btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color =
                        new Color(45f / 255, 45f / 255, 45f / 255, 1);
                    btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                        new Color(184f / 255, 184f / 255, 184f / 255, 1);
                }

                // Gems are checked separately, so both buttons, only one, or neither can be
                // enabled in this branch.
                if (Singleton<SaveManager>.Instance.saveData.Gems >= statData.GetActualGemsCost())
                {
                    btUpgradeGems.GetComponent<Button>().interactable = true;
                    btUpgradeGems.transform.GetChild(0).GetComponent<Image>().color =
                        new Color(10f / 255, 74f / 255, 40f / 255, 1);
                    btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                        new Color(1, 1, 1, 1);

                    btUpgradeGems.onClick.RemoveAllListeners();
                    btUpgradeGems.onClick.AddListener(functionGems);
                    btUpgradeGems.onClick.AddListener(() =>
                    {
                        OnClickAnimation(btUpgradeGems.gameObject, imgAuraBtUpgradeGems);
                    });
                }
                else
                {
                    btUpgradeGems.GetComponent<Button>().interactable = false;
                    btUpgradeGems.transform.GetChild(0).GetComponent<Image>().color =
                        new Color(45f / 255, 45f / 255, 45f / 255, 1);
                    btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                        new Color(184f / 255, 184f / 255, 184f / 255, 1);
                }
            }
            else
            {
                // Icon backgnd
                pnlUpgradeData.transform.GetChild(2).GetComponent<Image>().color =
                new Color(114f / 255, 114f / 255, 114f / 255, 1);

                // Icon
                imgIconInfo.color = new Color(91f / 255, 91f / 255, 116f / 255, 1);
                imgIconInfo.overrideSprite = statData.iconColor;

                // Text
                txtLevelInfo.color = new Color(1, 1, 1, 1);

                // Button
                pnlUpgradeData.transform.GetChild(4).gameObject.SetActive(true);
                // Neither currency is enough: both buttons are disabled and grayed, and child 4 of
                // the panel is shown.
                btUpgradeGems.GetComponent<Button>().interactable = false;
                btUpgradeGems.transform.GetChild(0).GetComponent<Image>().color =
                    new Color(45f / 255, 45f / 255, 45f / 255, 1);
                btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                    new Color(184f / 255, 184f / 255, 184f / 255, 1);

                btUpgradeCoins.GetComponent<Button>().interactable = false;
                btUpgradeCoins.transform.GetChild(0).GetComponent<Image>().color =
                    new Color(45f / 255, 45f / 255, 45f / 255, 1);
                btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().color =
                    new Color(184f / 255, 184f / 255, 184f / 255, 1);
            }

            // As in the button grid, level 0 shows "unlock" with the gray icon, and other levels
            // show level/maxLevels.
            if (statData.GetActualLevel() == 0)
            {
                // Text
                txtLevelInfo.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("unlock");

                // Icon
                imgIconInfo.color = new Color(1, 1, 1, 1);
                imgIconInfo.overrideSprite = statData.iconGray;
            }
            else
            {
                // Text
                txtLevelInfo.text = string.Empty + statData.GetActualLevel() + "/" + statData.maxLevels;
            }

            // The details, upgrade buttons and maximum panel swap visibility opposite to the maxed
            // branch.
            pnlDetails.gameObject.SetActive(true);

            pnlUpgradeButtons.SetActive(true);
            pnlMaximum.SetActive(false);
            txtMaxLevel.gameObject.SetActive(false);

            // The TextMeshPro <sprite=N> tag draws an inline currency icon from the sprite asset,
            // index 0 for coins and 1 for gems.
            btUpgradeCoins.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text =
                               string.Empty + statData.GetActualCost() + "<sprite=0>";
            btUpgradeGems.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text =
                string.Empty + statData.GetActualGemsCost() + "<sprite=1>";
        }

        // Title
        txtName.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(statData.nameKey);

        // Writes the current value plus a colored "+ increment" preview into the details text. The
        // maxed branch hides this panel, but it is filled in every case.
        switch (statData.statType)
        {
            case StatType.Life:
                // For example, maxLife 130 with skillUpgrade 10 gives "130 + 10", with the
                // increment inside the color tag.
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.maxLife;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.Mana:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.maxMana;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.Resistance:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.resistanceFake;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.SpellPower:
                // SpellPower is shown as a percentage here, while the maxed branch shows it
                // without scaling.
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.spellPower * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.AttackDamage:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackDamage;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.AttackSpeed:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.attackSpeedFake;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.CriticalChance:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalChance * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade * 100 + "%</color>";
                break;

            case StatType.CriticalDamage:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.criticalDamage * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.GoldEarnings:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.goldEarnings * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.PotionsUpgrade:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.potionsUpgrade * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.InvulnerabilityTime:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.invulnerabilityTime;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;

            case StatType.SpellCost:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.spellCost * 100) + "%";
                // Cost stats use a negative skillUpgrade, so it is negated for display. For
                // example, skillUpgrade -0.05 appears as "- 5%".
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> - " + ((statData.skillUpgrade * 100) * -1) + "%</color>";
                break;

            case StatType.EntryCost:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.entryCost * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> - " + ((statData.skillUpgrade * 100) * -1) + "%</color>";
                break;

            case StatType.ResurrectionChance:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.resurrectionChance * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.DropChance:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + (Singleton<SaveManager>.Instance.saveData.statsPermanents.dropChance * 100) + "%";
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + (statData.skillUpgrade * 100) + "%</color>";
                break;

            case StatType.MovementSpeed:
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text =
                    string.Empty + Singleton<SaveManager>.Instance.saveData.statsPermanents.movementSpeedFake;
                pnlDetails.GetChild(1).GetComponent<TextMeshProUGUI>().text +=
                    "<color=#5AEB61FF> + " + statData.skillUpgrade + "</color>";
                break;
        }

        // The entry animation runs only when fill is false. A call with fill set to true updates
        // the contents in place without rescaling or fading.
        if (!fill)
        {
            // The panel starts enlarged and fully transparent, then shrinks to scale 1 while
            // fading in over fillTime.
            pnlUpgradeData.transform.localScale = new Vector3(fillScaleInit, fillScaleInit, fillScaleInit);
            pnlUpgradeData.GetComponent<CanvasGroup>().alpha = 0;
            pnlUpgradeData.SetActive(true);

            txtInfoRight.SetActive(false);

            // Animation
            LeanTween.scale(pnlUpgradeData, new Vector3(1, 1, 1), fillTime).
                setEase(fillEaseType);
            // Smoke plays only after the fade-in completes. Canceling the panel's tweens in
            // OnDisable can stop this from firing.
            LeanTween.alphaCanvas(pnlUpgradeData.GetComponent<CanvasGroup>(), 1, fillTime).setOnComplete(() =>
            {
                smokeParticles.Play();
            });
        }
    }

    #endregion

    /// <summary>
    /// Click feedback: plays the click sound, enlarges the button and tweens it back to full size,
    /// and optionally pulses and fades an aura.
    /// </summary>
    public void OnClickAnimation(GameObject button, GameObject imgAura = null)
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(clickAudio);
        // Adds onClickScale to the current X and Y scale and sets Z to 1. Repeated quick clicks
        // can stack the growth before the tween back to one finishes.
        button.transform.localScale =
            new Vector3(button.transform.localScale.x + onClickScale,
                        button.transform.localScale.y + onClickScale,
                        1);
        // Always returns to scale one, whatever the button's scale was before the click.
        LeanTween.scale(button, Vector3.one, onClickScaleTime);

        // Aura:
        if (imgAura != null)
        {
            // The aura restarts from onClickAuraScaleInit every time, so rapid clicks do not
            // compound its size.
            imgAura.transform.localScale =
                            new Vector3(onClickAuraScaleInit, onClickAuraScaleInit, onClickAuraScaleInit);
            imgAura.SetActive(true);

            LeanTween.scale(imgAura, new Vector3(
                                imgAura.transform.localScale.x + onClickAuraScale,
                                imgAura.transform.localScale.y + onClickAuraScale,
                                imgAura.transform.localScale.z),
                                onClickAuraTime).setEase(idleEaseType).setLoopPingPong(1);
            // After fading to zero, the aura is hidden and its alpha set back to 0.6, keeping its
            // RGB, so the next click starts visible.
            LeanTween.alpha(imgAura.GetComponent<RectTransform>(), 0, onClickAuraTime).setOnComplete(() =>
            {
                imgAura.SetActive(false);
                imgAura.GetComponent<Image>().color = new Color(
                    imgAura.GetComponent<Image>().color.r,
                    imgAura.GetComponent<Image>().color.g,
                    imgAura.GetComponent<Image>().color.b,
                    0.6f);
            });
        }
    }

    /// <summary>
    /// Called before the menu is re-enabled after the info screen, so OnEnable skips the entry
    /// animation once.
    /// </summary>
    public void SetComingFromInfo(bool value)
    {
        _comingFromInfo = value;
    }
    /// <summary>
    /// Only reports the tavern-open event to Unity Analytics. Opening the tavern itself is done
    /// elsewhere.
    /// </summary>
    public void ClickTavernFromUpgrades()
    {
        Analytics.CustomEvent("open_tavern_upgrade");
    }
}
