/*
 * Stat upgrade assets and their saved progress. Each Stat asset describes one StatType's level
 * range, costs and per-level gain, and keeps a StatData mirror of its level, unlock flag and cost.
 * It writes that mirror, plus the resulting player value, into SaveManager's saveData. Start must
 * run first: it creates the mirror and either resets it from the asset at saved player level 1 or
 * loads it from save. Upgrade raises one level and the saved player level, sends analytics and
 * achievement updates, and adjusts the matching permanent stat. The Fake methods change only the
 * in-memory mirror and never touch saveData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Per-stat progress record. The same shape is kept in saveData.statsData, indexed by
/// (int)StatType, so that array needs a slot for every StatType the assets use.
/// </summary>
[System.Serializable]
public class StatData
{
    public StatType statType;
    /// <summary>
    /// Runs from 0 to maxLevels; LoadStat pulls an over-range saved value back to maxLevels.
    /// </summary>
    public int actualLevel;
    public bool unlocked;
    /// <summary>
    /// Price of the next upgrade. UpdateCost or FakeUpgrade recompute it; Upgrade only copies the
    /// current value into saveData.
    /// </summary>
    public int actualCost;
}

public class Stat : ScriptableObject
{
    [Header("Programmer variables")]
    [Tooltip("Coste por nivel del jugador (tiene que ser el mismo en todos los stats)")]
    public int costPerPlayerLevel;
    [Tooltip("Key del nombre del stat")]
    public string nameKey;
    [Tooltip("Key del next level del stat")]
    public string nextLevelKey;
    [Tooltip("Key de la info del stat")]
    public string infoKey;
    [Tooltip("Key de la frase del stat")]
    public string phraseKey;
    [Tooltip("Key del personaje de la frase del stat")]
    public string characterKey;
    [Tooltip("Tipo del stat")]
    public StatType statType;
    [Tooltip("Icono en color")]
    public Sprite iconColor;
    [Tooltip("Icono en gris")]
    public Sprite iconGray;

    [Header("Game designer variables")]
    [Tooltip("Numero de niveles")]
    public int maxLevels;
    [Tooltip("Coste inicial")]
    public int initialCost;
    [Tooltip("Aumento de coste por nivel")]
    public int costPerLevel;
    [Tooltip("Mejora habilidad por nivel")]
    public float skillUpgrade;
    [Tooltip("Stat inicial del jugador")]
    public float initialStat;
    [Tooltip("Stat maximo del jugador")]
    public float maxStat;
    [Tooltip("Desbloqueado desde el inicio?")]
    public bool unlockedOnStart;
    [Tooltip("Mejoras que desbloquea")]
    public Stat[] statsToUnlock;
    /// <summary>
    /// Assigned only in FakeInit, and only for the Life stat.
    /// </summary>
    public StatType[] fakeTypesToUnlock;
    [HideInInspector]
    public StatData _statData;

    /// <summary>
    /// Set only in Start, so after FakeInit alone the methods that write saveData have no
    /// SaveManager to use.
    /// </summary>
    SaveManager _saveManager;

    //--------------------------------------
    //METHODS
    //--------------------------------------
    #region METHODS
    //--------------------------------------

    public void Start()
    {
        // ScriptableObjects get no Start callback from Unity, so this must be called explicitly
        // before the other methods.
        _statData = new StatData();
        _saveManager = Singleton<SaveManager>.Instance;
        // At saved player level 1 the stat is reset to the asset's starting values and saved. At
        // any other level the saved progress is loaded instead.
        if (_saveManager.saveData.statsPermanents.level == 1)
        {
            InitStat();
        }
        else
        {
            LoadStat();
        }
    }

    /// <summary>
    /// Builds a level-0 mirror from the asset alone; no save data is read or written.
    /// </summary>
    public void FakeInit()
    {
        _statData = new StatData();
        _statData.actualLevel = 0;
        if (unlockedOnStart)
        {
            _statData.unlocked = true;
        }
        else
        {
            _statData.unlocked = false;
        }
        _statData.actualCost = initialCost;

        // Overwrites the asset's fakeTypesToUnlock, and only for Life; other stats keep the value
        // set on the asset.
        if (statType == StatType.Life)
        {
            fakeTypesToUnlock = new StatType[2];
            fakeTypesToUnlock[0] = StatType.Resistance;
            fakeTypesToUnlock[1] = StatType.InvulnerabilityTime;
        }
    }

    /// <summary>
    /// Resets level, unlock flag and cost in both the mirror and saveData.statsData. It then seeds
    /// the matching permanent stat from initialStat and saves once at the end.
    /// </summary>
    public void InitStat()
    {
        Debug.Log("Init Stat");
        _statData.actualLevel = 0;
        _saveManager.saveData.statsData[(int)statType].actualLevel = _statData.actualLevel;
        if (unlockedOnStart)
        {
            _statData.unlocked = true;
        }
        else
        {
            _statData.unlocked = false;
        }
        _saveManager.saveData.statsData[(int)statType].unlocked = _statData.unlocked;
        _statData.actualCost = initialCost;
        _saveManager.saveData.statsData[(int)statType].actualCost = _statData.actualCost;

        // Integer stats truncate initialStat, so 99.9 becomes 99. Stats with a real value also get
        // their starting real value: the end of the real range that the level-0 mapping in Upgrade
        // would produce.
        switch (statType)
        {
            case StatType.Life:
                _saveManager.saveData.statsPermanents.maxLife = (int)initialStat;
                break;
            case StatType.Mana:
                _saveManager.saveData.statsPermanents.maxMana = (int)initialStat;
                break;
            case StatType.Resistance:
                // The cast throws InvalidCastException unless the Resistance asset is a
                // Stat_Special; the same holds for AttackSpeed and MovementSpeed below.
                Stat_Special newStatResistance = (Stat_Special)this;
                _saveManager.saveData.statsPermanents.resistance = (int)newStatResistance.realValueMin;
                _saveManager.saveData.statsPermanents.resistanceFake = (int)initialStat;
                break;
            case StatType.SpellPower:
                _saveManager.saveData.statsPermanents.spellPower = initialStat;
                break;
            case StatType.AttackDamage:
                _saveManager.saveData.statsPermanents.attackDamage = (int)initialStat;
                break;
            case StatType.AttackSpeed:
                Stat_Special newStatAttackSpeed = (Stat_Special)this;
                // AttackSpeed starts at realValueMax because Upgrade maps it with
                // CalculateInverseRealValue, which returns realMax at the starting stat.
                _saveManager.saveData.statsPermanents.attackSpeed = newStatAttackSpeed.realValueMax;
                _saveManager.saveData.statsPermanents.attackSpeedFake = initialStat;
                break;
            case StatType.CriticalChance:
                _saveManager.saveData.statsPermanents.criticalChance = initialStat;
                break;
            case StatType.CriticalDamage:
                _saveManager.saveData.statsPermanents.criticalDamage = initialStat;
                break;
            case StatType.GoldEarnings:
                _saveManager.saveData.statsPermanents.goldEarnings = initialStat;
                break;
            case StatType.PotionsUpgrade:
                _saveManager.saveData.statsPermanents.potionsUpgrade = initialStat;
                break;
            case StatType.InvulnerabilityTime:
                _saveManager.saveData.statsPermanents.invulnerabilityTime = initialStat;
                break;
            case StatType.SpellCost:
                _saveManager.saveData.statsPermanents.spellCost = initialStat;
                break;
            case StatType.EntryCost:
                _saveManager.saveData.statsPermanents.entryCost = initialStat;
                break;
            case StatType.ResurrectionChance:
                _saveManager.saveData.statsPermanents.resurrectionChance = initialStat;
                break;
            case StatType.DropChance:
                _saveManager.saveData.statsPermanents.dropChance = initialStat;
                break;
            case StatType.MovementSpeed:
                Stat_Special newStatMovementSpeed = (Stat_Special)this;
                _saveManager.saveData.statsPermanents.movementSpeed = newStatMovementSpeed.realValueMin;
                _saveManager.saveData.statsPermanents.movementSpeedFake = initialStat;
                break;
        }
        Singleton<SaveManager>.Instance.SaveLocal();
    }

    /// <summary>
    /// Copies level, unlock flag and cost from saveData.statsData into the mirror; the permanent
    /// stat values are left as saved.
    /// </summary>
    public void LoadStat()
    {
        _statData.actualLevel = _saveManager.saveData.statsData[(int)statType].actualLevel;
        // A saved level above maxLevels is cut to maxLevels in both the mirror and saveData, and
        // saved right away.
        if (_statData.actualLevel > maxLevels)
        {
            _statData.actualLevel = maxLevels;
            _saveManager.saveData.statsData[(int)statType].actualLevel = maxLevels;
            _saveManager.SaveLocal();
        }

        _statData.unlocked = _saveManager.saveData.statsData[(int)statType].unlocked;
        _statData.actualCost = _saveManager.saveData.statsData[(int)statType].actualCost;
    }

    /// <summary>
    /// Mirror-only upgrade with no player-level term in the cost. initialCost 100 and costPerLevel
    /// 50 give 150 after the first call and 200 after the second.
    /// </summary>
    public void FakeUpgrade()
    {
        _statData.unlocked = true;
        _statData.actualLevel++;
        _statData.actualCost = initialCost + costPerLevel * _statData.actualLevel;
    }

    /// <summary>
    /// Upgrade neither recomputes actualCost nor calls SaveLocal; those are separate steps.
    /// </summary>
    public void Upgrade()
    {
        // At maxLevels the whole method is a no-op: no level, analytics, achievement or stat
        // change happens.
        if (this._statData.actualLevel < maxLevels)
        {
            this._statData.actualLevel++;
            // Every stat upgrade also raises the shared player level, which UpdateCost uses to
            // price all stats.
            _saveManager.saveData.statsPermanents.level++;

            //Analytics
            string eventName = "playerLVLup";
            // The analytics event carries the new player level, not this stat's own level.
            Dictionary<string, object> parametersUpg = new Dictionary<string, object>()
            {
                {"lvlPlayer", _saveManager.saveData.statsPermanents.level}
            };
            Analytics.CustomEvent(eventName, parametersUpg);

            //Achievements
            if (!Singleton<SocialManager>.Instance.blockConnection)
            {
                //FirstStep byStart
                Singleton<AchievementManager>.Instance.SetAndCheckFirstStepValue(_saveManager.saveData.statsPermanents.level);
                //AGoodStart byStart
                Singleton<AchievementManager>.Instance.SetAGoodStartValue(_saveManager.saveData.statsPermanents.level);
                // Each achievement gets the new player level set before its check. The whole
                // achievement block is skipped while SocialManager.blockConnection is set.
                Singleton<AchievementManager>.Instance.CheckAGoodStart();
                //APromisingFuture byStart
                Singleton<AchievementManager>.Instance.SetAPromisingFutureValue(_saveManager.saveData.statsPermanents.level);
                Singleton<AchievementManager>.Instance.CheckAPromisingFuture();
                //ATrueHero byStart
                Singleton<AchievementManager>.Instance.SetATrueHeroValue(_saveManager.saveData.statsPermanents.level);
                Singleton<AchievementManager>.Instance.CheckATrueHero();
                //Epic byStart
                Singleton<AchievementManager>.Instance.SetEpicValue(_saveManager.saveData.statsPermanents.level);
                Singleton<AchievementManager>.Instance.CheckEpic();
                Singleton<AchievementManager>.Instance.CheckEpic();
                //Legendary byStart
                Singleton<AchievementManager>.Instance.SetLegendaryValue(_saveManager.saveData.statsPermanents.level);
                Singleton<AchievementManager>.Instance.CheckLegendary();
            }


            Stat_Special statSpecial = ScriptableObject.CreateInstance<Stat_Special>(); ;
            // The mirror's level, unlock flag and current cost are copied into saveData.statsData
            // before the stat-specific change below.
            _saveManager.saveData.statsData[(int)statType].actualLevel = _statData.actualLevel;
            _saveManager.saveData.statsData[(int)statType].unlocked = _statData.unlocked;
            _saveManager.saveData.statsData[(int)statType].actualCost = _statData.actualCost;

            // Most cases follow one pattern: add skillUpgrade to the permanent value, round float
            // values to 2 decimals (3 for spellCost), then apply the maxStat bound.
            switch (statType)
            {
                case StatType.Life:
                    // The int cast truncates the step, so a skillUpgrade of 12.7 adds 12 to
                    // maxLife.
                    _saveManager.saveData.statsPermanents.maxLife += (int)skillUpgrade;
                    if (_saveManager.saveData.statsPermanents.maxLife > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.maxLife = (int)maxStat;
                    }
                    break;
                case StatType.Mana:
                    _saveManager.saveData.statsPermanents.maxMana += (int)skillUpgrade;
                    if (_saveManager.saveData.statsPermanents.maxMana > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.maxMana = (int)maxStat;
                    }
                    break;
                case StatType.Resistance:
                    // resistanceFake follows the stat's own scale and is clamped; the stored
                    // resistance is derived from the mapping below.
                    _saveManager.saveData.statsPermanents.resistanceFake += (int)skillUpgrade;
                    if (_saveManager.saveData.statsPermanents.resistanceFake > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.resistanceFake = (int)maxStat;
                    }
                    statSpecial = (Stat_Special)this;
                    // The mapping input is rebuilt from the level rather than read from the
                    // clamped resistanceFake, so the two can differ once the cap is reached.
                    float resistance = initialStat + skillUpgrade * _statData.actualLevel;
                    // Example: initialStat 0, maxStat 50, realValueMin 0 and realValueMax 20, with
                    // level 5 and skillUpgrade 5, map an input of 25 to 10. The result is
                    // truncated into the int field.
                    float realResistanceToSet = CalculateRealValue(initialStat, maxStat, statSpecial.realValueMin, statSpecial.realValueMax, resistance);
                    _saveManager.saveData.statsPermanents.resistance = (int)realResistanceToSet;
                    break;
                case StatType.SpellPower:
                    _saveManager.saveData.statsPermanents.spellPower += skillUpgrade;
                    // Rounding to 2 decimals after each addition keeps repeated fractional steps
                    // from accumulating float error.
                    _saveManager.saveData.statsPermanents.spellPower = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellPower, 2);
                    if (_saveManager.saveData.statsPermanents.spellPower > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.spellPower = maxStat;
                    }
                    Stat_SpellPower statSpellPowerLocal = (Stat_SpellPower)this;
                    // Requires a Stat_SpellPower asset for the cast. spellPowerCost grows on every
                    // SpellPower upgrade with no clamp. Spell multiplies the mana and life costs
                    // of most spells by statsTemp.spellPowerCost.
                    _saveManager.saveData.statsPermanents.spellPowerCost += statSpellPowerLocal.manaCostUpgrade;
                    _saveManager.saveData.statsPermanents.spellPowerCost = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellPowerCost, 3);
                    break;
                case StatType.AttackDamage:
                    _saveManager.saveData.statsPermanents.attackDamage += (int)skillUpgrade;
                    if (_saveManager.saveData.statsPermanents.attackDamage > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.attackDamage = (int)maxStat;
                    }
                    break;
                case StatType.AttackSpeed:
                    _saveManager.saveData.statsPermanents.attackSpeedFake += skillUpgrade;
                    _saveManager.saveData.statsPermanents.attackSpeedFake = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.attackSpeedFake, 2);
                    if (_saveManager.saveData.statsPermanents.attackSpeedFake > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.attackSpeedFake = maxStat;
                    }
                    statSpecial = (Stat_Special)this;
                    float attackSpeed = initialStat + skillUpgrade * _statData.actualLevel;
                    // Inverse mapping: a higher input yields a lower stored attackSpeed. With
                    // initialStat 0, maxStat 10, realValueMin 0.5 and realValueMax 2, an input of
                    // 4 gives 2 - 1.5 * 4 / 10 = 1.4.
                    float realAttackSpeedToSet = CalculateInverseRealValue(initialStat, maxStat, statSpecial.realValueMin, statSpecial.realValueMax, attackSpeed);
                    _saveManager.saveData.statsPermanents.attackSpeed = realAttackSpeedToSet;
                    _saveManager.saveData.statsPermanents.attackSpeed = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.attackSpeed, 2);
                    break;
                case StatType.CriticalChance:
                    _saveManager.saveData.statsPermanents.criticalChance += skillUpgrade;
                    _saveManager.saveData.statsPermanents.criticalChance = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.criticalChance, 2);
                    // Rounding happens before the cap, so the value compared with maxStat is
                    // already the 2-decimal one.
                    if (_saveManager.saveData.statsPermanents.criticalChance > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.criticalChance = maxStat;
                    }
                    break;
                case StatType.CriticalDamage:
                    _saveManager.saveData.statsPermanents.criticalDamage += skillUpgrade;
                    _saveManager.saveData.statsPermanents.criticalDamage = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.criticalDamage, 2);
                    if (_saveManager.saveData.statsPermanents.criticalDamage > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.criticalDamage = maxStat;
                    }
                    break;
                case StatType.GoldEarnings:
                    _saveManager.saveData.statsPermanents.goldEarnings += skillUpgrade;
                    _saveManager.saveData.statsPermanents.goldEarnings = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.goldEarnings, 2);
                    if (_saveManager.saveData.statsPermanents.goldEarnings > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.goldEarnings = maxStat;
                    }
                    break;
                case StatType.PotionsUpgrade:
                    _saveManager.saveData.statsPermanents.potionsUpgrade += skillUpgrade;
                    _saveManager.saveData.statsPermanents.potionsUpgrade = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.potionsUpgrade, 2);
                    if (_saveManager.saveData.statsPermanents.potionsUpgrade > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.potionsUpgrade = maxStat;
                    }
                    break;
                case StatType.InvulnerabilityTime:
                    _saveManager.saveData.statsPermanents.invulnerabilityTime += skillUpgrade;
                    _saveManager.saveData.statsPermanents.invulnerabilityTime = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.invulnerabilityTime, 2);
                    if (_saveManager.saveData.statsPermanents.invulnerabilityTime > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.invulnerabilityTime = maxStat;
                    }
                    break;
                case StatType.SpellCost:
                    // The check here is <, so maxStat acts as a floor: a spellCost that drops
                    // below it is raised back to maxStat.
                    _saveManager.saveData.statsPermanents.spellCost += skillUpgrade;
                    _saveManager.saveData.statsPermanents.spellCost = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.spellCost, 3);
                    if (_saveManager.saveData.statsPermanents.spellCost < maxStat)
                    {
                        _saveManager.saveData.statsPermanents.spellCost = maxStat;
                    }
                    break;
                case StatType.EntryCost:
                    // Same floor rule as SpellCost, but rounded to 2 decimals instead of 3.
                    _saveManager.saveData.statsPermanents.entryCost += skillUpgrade;
                    _saveManager.saveData.statsPermanents.entryCost = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.entryCost, 2);
                    if (_saveManager.saveData.statsPermanents.entryCost < maxStat)
                    {
                        _saveManager.saveData.statsPermanents.entryCost = maxStat;
                    }
                    break;
                case StatType.ResurrectionChance:
                    _saveManager.saveData.statsPermanents.resurrectionChance += skillUpgrade;
                    _saveManager.saveData.statsPermanents.resurrectionChance = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.resurrectionChance, 2);
                    if (_saveManager.saveData.statsPermanents.resurrectionChance > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.resurrectionChance = maxStat;
                    }
                    break;
                case StatType.DropChance:
                    _saveManager.saveData.statsPermanents.dropChance += skillUpgrade;
                    _saveManager.saveData.statsPermanents.dropChance = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.dropChance, 2);
                    if (_saveManager.saveData.statsPermanents.dropChance > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.dropChance = maxStat;
                    }
                    break;
                case StatType.MovementSpeed:
                    _saveManager.saveData.statsPermanents.movementSpeedFake += skillUpgrade;
                    _saveManager.saveData.statsPermanents.movementSpeedFake = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.movementSpeedFake, 2);
                    if (_saveManager.saveData.statsPermanents.movementSpeedFake > maxStat)
                    {
                        _saveManager.saveData.statsPermanents.movementSpeedFake = maxStat;
                    }
                    statSpecial = (Stat_Special)this;
                    // Mapped like resistance but kept as a float rounded to 2 decimals; the
                    // Resistance example numbers would store 10.
                    float movementSpeed = initialStat + skillUpgrade * _statData.actualLevel;
                    float realMovementSpeedToSet = CalculateRealValue(initialStat, maxStat, statSpecial.realValueMin, statSpecial.realValueMax, movementSpeed);
                    _saveManager.saveData.statsPermanents.movementSpeed = realMovementSpeedToSet;
                    _saveManager.saveData.statsPermanents.movementSpeed = (float)System.Math.Round(
                        _saveManager.saveData.statsPermanents.movementSpeed, 2);
                    break;
            }
        }

    }

    public void UpdateCost()
    {
        // Example: initialCost 100, costPerLevel 50, stat level 2, costPerPlayerLevel 10 and
        // player level 4 give 100 + 100 + 30 = 230. At player level 1 the last term adds nothing.
        _statData.actualCost = initialCost + costPerLevel * _statData.actualLevel + costPerPlayerLevel * (_saveManager.saveData.statsPermanents.level - 1);
        // Only saveData is updated here; no SaveLocal call is made.
        _saveManager.saveData.statsData[(int)statType].actualCost = _statData.actualCost;
    }

    public int GetActualLevel()
    {
        return _statData.actualLevel;
    }

    /// <summary>
    /// Unlike SetUnlocked and UpdateCost, this writes to disk at once through SaveLocal.
    /// </summary>
    public void SetActualLevel(int level)
    {
        _statData.actualLevel = level;
        _saveManager.saveData.statsData[(int)statType].actualLevel = _statData.actualLevel;
        Singleton<SaveManager>.Instance.SaveLocal();
    }

    public bool GetUnlocked()
    {
        return _statData.unlocked;
    }

    public void SetUnlocked(bool value)
    {
        // Updates saveData without calling SaveLocal.
        _statData.unlocked = value;
        _saveManager.saveData.statsData[(int)statType].unlocked = _statData.unlocked;
    }

    public void FakeSetUnlocked(bool value)
    {
        // Changes the mirror only; saveData keeps its previous flag.
        _statData.unlocked = value;
    }

    public int GetActualCost()
    {
        return _statData.actualCost;
    }

    public int GetActualGemsCost()
    {
        // Gems round up, with a minimum of 1: cost 230 at coinsForGem 100 gives Ceil(2.3) = 3, and
        // a cost of 0 still charges 1.
        int gemsCost = Mathf.CeilToInt((float)_statData.actualCost / (float)Singleton<GameManager>.Instance.coinsForGem);
        if (gemsCost < 1)
        {
            gemsCost = 1;
        }
        return gemsCost;
    }

    /// <summary>
    /// Linear map of actualValue from [statMin, statMax] onto [realMin, realMax]: statMin gives
    /// realMin and statMax gives realMax, so mapping 0..10 onto 1..3 sends 5 to 2. Inputs outside
    /// the range are not clamped and extrapolate. statMax must differ from statMin, because their
    /// difference is the divisor.
    /// </summary>
    public float CalculateRealValue(float statMin, float statMax, float realMin, float realMax, float actualValue)
    {
        float response = 0;
        float newMax = realMax - realMin;
        float newActual = actualValue - statMin;

        // newMin holds statMax - statMin, the width of the stat range, and is used as the divisor.
        float newMin = statMax - statMin;

        response = (newMax * newActual) / newMin;
        response += realMin;
        return response;
    }

    /// <summary>
    /// Same scaling, measured down from realMax: statMin gives realMax and statMax gives realMin.
    /// Mapping 0..10 onto 1..3 sends 2.5 to 3 - 0.5 = 2.5.
    /// </summary>
    public float CalculateInverseRealValue(float statMin, float statMax, float realMin, float realMax, float actualValue)
    {
        float response = 0;
        float newMax = realMax - realMin;
        float newActual = actualValue - statMin;

        float newMin = statMax - statMin;

        response = (newMax * newActual) / newMin;
        response = realMax - response;
        return response;
    }
    #endregion
}
