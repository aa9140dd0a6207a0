/*
 * Holds everything kept for a player: version and play-time info, tutorial and rating flags,
 * currencies, the saved run, permanent stats, missions, options, purchases and achievement values.
 * The constructor builds the state of a brand new save. It allocates the nested objects and arrays
 * it uses and seeds each stat's starting cost and unlock flag. SaveDebugger walks the public
 * fields by reflection, so each public int, float, bool or string added here also appears as an
 * editable row in that panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SaveData
{
    public String VersionString = "1";
    public float PlayTime;
    public bool ReleaseVersion;
    public bool VersionChangelogShown;
    public bool IsBetaTester;
    public bool RateUsShown;
    public bool RateUsDisabled;
    public float TimeForRemindRate;
    public string language;

    public bool missionSkip;


    public bool HasPlayTutorial = false;
    public bool TutorialCamp = false;
    public bool TutorialInGame = false;
    public bool TutorialSecondSpell = false;
    public bool TutorialSelectPower = false;

    public int NumNewGames = 0;
    public int Prestige = 0;
    public int Gold = 0;
    public int Gems = 0;
    public string HeroName = String.Empty;

    public string missionsDay = String.Empty;
    public bool isSir = true;

    public bool isRunSaved = false;
    public RunData runData;

    // Run related Stats
    public GlobalStats globalStats;

    // Permanents
    public PlayerStats statsPermanents;
    /// <summary>
    /// One entry per stat; the constructor replaces this array and fills index i with the StatType
    /// whose numeric value is i.
    /// </summary>
    public StatData[] statsData = new StatData[16];

    public bool TreasurerItemBought = false;
    public bool VisionaryItemBought = false;
    public bool BookOfLegendsItemBought = false;


    /// <summary>
    /// Three mission slots; the constructor replaces this array with three entries that have an
    /// empty ID and reward set to false.
    /// </summary>
    public MissionSaveData[] missionData = new MissionSaveData[3];



    // Options
    public bool MusicOn;
    public bool SoundOn;
    public bool BatterySaverOn;
    public ControlsData controlsData;
    /// <summary>
    /// The last layout applied in the controls editor, which the custom scheme brings back.
    /// </summary>
    public ControlsData customControlsData;


    public int EpicPotions = 5;

    public int controlsSelectedID = 1;

    #region Achievements

    /// <summary>
    /// Achievement values are public int and bool fields, so SaveDebugger lists each one as an
    /// editable row.
    /// </summary>
    public int FirstStep;
    public int AGoodStart;
    public int APromisingFuture;
    public int ATrueHero;
    public int Epic;
    public int Legendary;
    public int TooEasy;
    public int IHaventEvenNoticed;
    public int Destroyer;
    public int Unstoppable;
    public bool NowIsMyTurn;
    public int Brilliant;
    public int Treasurer;
    public int Billionaire;
    public int Ouch;
    public int TheWorstPartOfTheJob;
    public int AndTheOnesLeft;
    public int Inmortal;
    public bool MoreFamousThanAnyoneElse;
    public bool GoodbyeIgniar;
    public int HowLegendsAreForged;
    public int AGreatHelpForAGreatHero;
    public int Almighty;
    public int YoureAWizardHorry;
    public int GondalfWouldBeProud;
    public int UnlimitedPower;
    public int ASquireWithPotential;
    public int ArmoredKnight;
    public int TheBirthOfALegend;
    public bool Explorer;
    public int Adventurous;
    public int Perfectionist;
    public int Missionary;
    public int AKnightAccomplishesHisDuty;
    public int LoyalToTheCourt;

    #endregion

    public string hashOfContents = string.Empty;

    public SaveData()
    {
        // Field initializers run before this body, so lines that repeat a declared default change
        // nothing; the ones that differ, such as ReleaseVersion, missionsDay, language and
        // controlsSelectedID, are what set a new save's values.
        VersionString = "1";
        PlayTime = 0;

        // New saves are flagged as a release version, unlike the false the bare field would hold.
        ReleaseVersion = true;

        HasPlayTutorial = false;

        NumNewGames = 0;
        Prestige = 0;
        Gold = 0;
        Gems = 0;
        HeroName = String.Empty;

        // Replaces the empty initializer with a fixed day string, so a new save does not start
        // with an empty missionsDay.
        missionsDay = "01011970";
        missionSkip = false;

        RateUsShown = false;
        RateUsDisabled = false;
        TimeForRemindRate = 0;

        // language starts as the literal None rather than an empty string.
        language = "None";

        isRunSaved = false;
        // runData is built even though no run is saved, and its arrays start empty rather than
        // null, so code can read Length or loop over them on a new save.
        runData = new RunData();
        runData.Powers = new PowerType[0];
        runData.Stats = new RunStats();
        runData.Stats.levelsWithMedal = new int[0];
        runData.StatsTemp = new PlayerStats();


        // Run related Stats
        globalStats = new GlobalStats();

        isSir = true;

        // Overrides the declared value of 1, so a new save starts with controls ID 0.
        controlsSelectedID = 0;
        MusicOn = true;
        SoundOn = true;
        BatterySaverOn = false;

        hashOfContents = string.Empty;

        // Permanents
        statsPermanents = new PlayerStats();

        statsData = new StatData[16];
        for (int i = 0; i < statsData.Length; i++)
        {
            statsData[i] = new StatData();
            // The index doubles as the stat's type, so index 0 gets the StatType with value 0,
            // index 1 the one with value 1, and so on up to 15.
            statsData[i].statType = (StatType)i;
            // Only AttackDamage, GoldEarnings, InvulnerabilityTime, Life, Mana and Resistance
            // start unlocked; the other cases set just a starting cost and leave unlocked and
            // level at StatData's own defaults, as does any index with no matching case.
            switch (statsData[i].statType)
            {
                case StatType.AttackDamage:
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 85;
                    break;
                case StatType.AttackSpeed:
                    statsData[i].actualCost = 210;
                    break;
                case StatType.CriticalChance:
                    statsData[i].actualCost = 160;
                    break;
                case StatType.CriticalDamage:
                    statsData[i].actualCost = 210;
                    break;
                case StatType.DropChance:
                    statsData[i].actualCost = 1010;
                    break;
                case StatType.EntryCost:
                    statsData[i].actualCost = 1010;
                    break;
                case StatType.GoldEarnings:
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 1010;
                    break;
                case StatType.InvulnerabilityTime:
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 810;
                    break;
                case StatType.Life:
                    // Life is the only stat whose level is set here, starting at 1.
                    statsData[i].actualLevel = 1;
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 110;
                    break;
                case StatType.Mana:
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 60;
                    break;
                case StatType.SpellCost:
                    statsData[i].actualCost = 210;
                    break;
                case StatType.MovementSpeed:
                    statsData[i].actualCost = 810;
                    break;
                case StatType.PotionsUpgrade:
                    statsData[i].actualCost = 360;
                    break;
                case StatType.Resistance:
                    statsData[i].unlocked = true;
                    statsData[i].actualCost = 160;
                    break;
                case StatType.ResurrectionChance:
                    statsData[i].actualCost = 1010;
                    break;
                case StatType.SpellPower:
                    statsData[i].actualCost = 85;
                    break;
            }
        }

        // Missions
        missionData = new MissionSaveData[3];
        for (int i = 0; i < missionData.Length; i++)
        {
            missionData[i] = new MissionSaveData();
            missionData[i].missionID = string.Empty;
            missionData[i].reward = false;
        }
        
        // Items
        TreasurerItemBought = false;
        VisionaryItemBought = false;
        BookOfLegendsItemBought = false;

        // Same starting count as the field initializer; RunData has its own separate EpicPotions
        // field.
        EpicPotions = 5;
    }
}
