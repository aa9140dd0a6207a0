/*
 * Tracks the player's progress toward Google Play Games achievements and reports it to the
 * service. Each achievement has an ID constant and a local counter or flag, and each counted one
 * also has a target. Game code raises the counters through the Set and Add methods, and
 * SaveManager copies them into and out of its saveData through the OnLoad and OnSave listeners
 * registered in Awake. Reporting is a separate step: a Check method, if the local user is signed
 * in, starts a coroutine that skips achievements already unlocked. It then sends either a
 * whole-number percentage of the target as steps or a full completion. Set and Add never report by
 * themselves; only the SetAndCheck variants also start a Check.
 */
using GooglePlayGames;
using System.Collections;

/// <summary>
/// Reached by other code through Singleton&lt;AchievementManager&gt;.Instance, the same way this
/// class reaches SaveManager. The coroutines started by the Check methods run through this
/// component's StartCoroutine, so they belong to this object.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Achievement IDs are opaque strings used unchanged as keys in every GetAchievement,
    /// SetStepsAtLeast and ReportProgress call below. Changing one changes which service
    /// achievement its counter drives.
    /// </summary>
    public const string AGoodStart = "CgkIyJj1ppAQEAIQAw";
    public const string APromisingFuture = "CgkIyJj1ppAQEAIQBA";
    public const string ATrueHero = "CgkIyJj1ppAQEAIQBQ";
    public const string Epic = "CgkIyJj1ppAQEAIQBg";
    public const string Legendary = "CgkIyJj1ppAQEAIQBw";
    public const string TooEasy = "CgkIyJj1ppAQEAIQCA";
    public const string IHaventEvenNoticed = "CgkIyJj1ppAQEAIQCQ";
    public const string Destroyer = "CgkIyJj1ppAQEAIQCg";
    public const string Unstoppable = "CgkIyJj1ppAQEAIQCw";
    public const string Brilliant = "CgkIyJj1ppAQEAIQDQ";
    public const string Treasurer = "CgkIyJj1ppAQEAIQDg";
    public const string Billionaire = "CgkIyJj1ppAQEAIQDw";
    public const string Ouch = "CgkIyJj1ppAQEAIQEA";
    public const string TheWorstPartOfTheJob = "CgkIyJj1ppAQEAIQEQ";
    public const string AndTheOnesLeft = "CgkIyJj1ppAQEAIQEg";
    public const string Inmortal = "CgkIyJj1ppAQEAIQEw";
    public const string HowLegendsAreForged = "CgkIyJj1ppAQEAIQFg";
    public const string AGreatHelpForAGreatHero = "CgkIyJj1ppAQEAIQFw";
    public const string Almighty = "CgkIyJj1ppAQEAIQGA";
    public const string YoureAWizardHorry = "CgkIyJj1ppAQEAIQGQ";
    public const string GondalfWouldBeProud = "CgkIyJj1ppAQEAIQGg";
    public const string UnlimitedPower = "CgkIyJj1ppAQEAIQGw";
    public const string ASquireWithPotential = "CgkIyJj1ppAQEAIQHA";
    public const string ArmoredKnight = "CgkIyJj1ppAQEAIQHQ";
    public const string TheBirthOfALegend = "CgkIyJj1ppAQEAIQHg";
    public const string Adventurous = "CgkIyJj1ppAQEAIQIA";
    public const string Perfectionist = "CgkIyJj1ppAQEAIQIQ";
    public const string Missionary = "CgkIyJj1ppAQEAIQIg";
    public const string AKnightAccomplishesHisDuty = "CgkIyJj1ppAQEAIQIw";
    public const string LoyalToTheCourt = "CgkIyJj1ppAQEAIQJA";
    /// <summary>
    /// FirstStep and the four constants after it are reported as one-shot completions through
    /// Social.ReportProgress, not as step counts.
    /// </summary>
    public const string FirstStep = "CgkIyJj1ppAQEAIQAg";
    public const string NowIsMyTurn = "CgkIyJj1ppAQEAIQDA";
    public const string MoreFamousThanAnyoneElse = "CgkIyJj1ppAQEAIQFA";
    public const string GoodbyeIgniar = "CgkIyJj1ppAQEAIQFQ";
    public const string Explorer = "CgkIyJj1ppAQEAIQHw";

    /// <summary>
    /// Local progress counters, in the same units as the matching _total field. They stay 0 until
    /// OnLoad copies saved values in. A value above its total is kept as is, and Check reports it
    /// as 100.
    /// </summary>
    private int AGoodStart_current;
    private int APromisingFuture_current;
    private int ATrueHero_current;
    private int Epic_current;
    private int Legendary_current;
    private int TooEasy_current;
    private int IHaventEvenNoticed_current;
    private int Destroyer_current;
    private int Unstoppable_current;
    private int Brilliant_current;
    private int Treasurer_current;
    private int Billionaire_current;
    private int Ouch_current;
    private int TheWorstPartOfTheJob_current;
    private int AndTheOnesLeft_current;
    private int Inmortal_current;
    private int HowLegendsAreForged_current;
    private int AGreatHelpForAGreatHero_current;
    private int Almighty_current;
    private int YoureAWizardHorry_current;
    private int GondalfWouldBeProud_current;
    private int UnlimitedPower_current;
    private int ASquireWithPotential_current;
    private int ArmoredKnight_current;
    private int TheBirthOfALegend_current;
    private int Adventurous_current;
    private int Perfectionist_current;
    private int Missionary_current;
    private int AKnightAccomplishesHisDuty_current;
    private int LoyalToTheCourt_current;
    /// <summary>
    /// FirstStep is an int counter like those above, but its Check compares it against a threshold
    /// instead of turning it into a percentage.
    /// </summary>
    private int FirstStep_current;
    /// <summary>
    /// All-or-nothing flags: true means the achievement has been earned locally, and Check reports
    /// it as fully complete while the service still shows it locked.
    /// </summary>
    private bool NowIsMyTurn_current;
    private bool MoreFamousThanAnyoneElse_current;
    private bool GoodbyeIgniar_current;
    private bool Explorer_current;

    /// <summary>
    /// Targets used as the denominator when a counter is turned into a percentage. They are not
    /// part of saveData, so editing one rescales what the next Check sends for existing saves.
    /// Because SetStepsAtLeast only raises steps, a smaller result cannot undo progress the service
    /// already holds.
    /// </summary>
    private int AGoodStart_total = 25;
    private int APromisingFuture_total = 75;
    private int ATrueHero_total = 150;
    private int Epic_total = 300;
    private int Legendary_total = 526;
    private int TooEasy_total = 50;
    private int IHaventEvenNoticed_total = 500;
    private int Destroyer_total = 2000;
    private int Unstoppable_total = 10000;
    private int Brilliant_total = 10000;
    private int Treasurer_total = 100000;
    private int Billionaire_total = 1000000;
    private int Ouch_total = 10;
    private int TheWorstPartOfTheJob_total = 75;
    private int AndTheOnesLeft_total = 200;
    private int Inmortal_total = 500;
    private int HowLegendsAreForged_total = 10;
    private int AGreatHelpForAGreatHero_total = 100;
    private int Almighty_total = 300;
    private int YoureAWizardHorry_total = 50;
    private int GondalfWouldBeProud_total = 250;
    private int UnlimitedPower_total = 1000;
    private int ASquireWithPotential_total = 50000;
    private int ArmoredKnight_total = 250000;
    private int TheBirthOfALegend_total = 500000;
    private int Adventurous_total = 25;
    private int Perfectionist_total = 100;
    private int Missionary_total = 3;
    private int AKnightAccomplishesHisDuty_total = 25;
    private int LoyalToTheCourt_total = 100;
    /// <summary>
    /// Unlike the other totals, this is a threshold: CheckFirstStep reports only when
    /// FirstStep_current is strictly greater than it.
    /// </summary>
    private int FirstStep_total = 2;

    /// <summary>
    /// Runs the base Awake first, then subscribes this component to SaveManager. In Unity, every
    /// Awake in a scene runs before any Start, so the listeners are in place before Start-time code
    /// runs.
    /// </summary>
    void Awake()
    {
        base.Awake();
        Singleton<SaveManager>.Instance.AddOnLoadListener(OnLoad);
        Singleton<SaveManager>.Instance.AddOnSaveListener(OnSave);
    }
    /// <summary>
    /// Overwrites every counter and flag with the saved value, discarding any progress gathered
    /// before the load. It calls no Check, so loaded progress reaches the service only when a Check
    /// method runs later.
    /// </summary>
    public void OnLoad()
    {
        // Each assignment is independent, so the order of these copies has no effect. What matters
        // is that the field set matches OnSave's.
        FirstStep_current = Singleton<SaveManager>.Instance.saveData.FirstStep;

        AGoodStart_current = Singleton<SaveManager>.Instance.saveData.AGoodStart;
        APromisingFuture_current = Singleton<SaveManager>.Instance.saveData.APromisingFuture;
        ATrueHero_current = Singleton<SaveManager>.Instance.saveData.ATrueHero;
        Epic_current = Singleton<SaveManager>.Instance.saveData.Epic;
        Legendary_current = Singleton<SaveManager>.Instance.saveData.Legendary;
        TooEasy_current = Singleton<SaveManager>.Instance.saveData.TooEasy;
        IHaventEvenNoticed_current = Singleton<SaveManager>.Instance.saveData.IHaventEvenNoticed;
        Destroyer_current = Singleton<SaveManager>.Instance.saveData.Destroyer;
        Unstoppable_current = Singleton<SaveManager>.Instance.saveData.Unstoppable;
        NowIsMyTurn_current = Singleton<SaveManager>.Instance.saveData.NowIsMyTurn;
        Brilliant_current = Singleton<SaveManager>.Instance.saveData.Brilliant;
        Treasurer_current = Singleton<SaveManager>.Instance.saveData.Treasurer;
        Billionaire_current = Singleton<SaveManager>.Instance.saveData.Billionaire;
        Ouch_current = Singleton<SaveManager>.Instance.saveData.Ouch;
        TheWorstPartOfTheJob_current = Singleton<SaveManager>.Instance.saveData.TheWorstPartOfTheJob;
        AndTheOnesLeft_current = Singleton<SaveManager>.Instance.saveData.AndTheOnesLeft;
        Inmortal_current = Singleton<SaveManager>.Instance.saveData.Inmortal;
        MoreFamousThanAnyoneElse_current = Singleton<SaveManager>.Instance.saveData.MoreFamousThanAnyoneElse;
        GoodbyeIgniar_current = Singleton<SaveManager>.Instance.saveData.GoodbyeIgniar;
        HowLegendsAreForged_current = Singleton<SaveManager>.Instance.saveData.HowLegendsAreForged;
        AGreatHelpForAGreatHero_current = Singleton<SaveManager>.Instance.saveData.AGreatHelpForAGreatHero;
        Almighty_current = Singleton<SaveManager>.Instance.saveData.Almighty;
        YoureAWizardHorry_current = Singleton<SaveManager>.Instance.saveData.YoureAWizardHorry;
        GondalfWouldBeProud_current = Singleton<SaveManager>.Instance.saveData.GondalfWouldBeProud;
        UnlimitedPower_current = Singleton<SaveManager>.Instance.saveData.UnlimitedPower;
        ASquireWithPotential_current = Singleton<SaveManager>.Instance.saveData.ASquireWithPotential;
        ArmoredKnight_current = Singleton<SaveManager>.Instance.saveData.ArmoredKnight;
        TheBirthOfALegend_current = Singleton<SaveManager>.Instance.saveData.TheBirthOfALegend;
        Explorer_current = Singleton<SaveManager>.Instance.saveData.Explorer;
        Adventurous_current = Singleton<SaveManager>.Instance.saveData.Adventurous;
        Perfectionist_current = Singleton<SaveManager>.Instance.saveData.Perfectionist;
        Missionary_current = Singleton<SaveManager>.Instance.saveData.Missionary;
        AKnightAccomplishesHisDuty_current = Singleton<SaveManager>.Instance.saveData.AKnightAccomplishesHisDuty;
        LoyalToTheCourt_current = Singleton<SaveManager>.Instance.saveData.LoyalToTheCourt;
    }
    /// <summary>
    /// Mirrors OnLoad, field for field, so that SaveManager persists the current counters. A
    /// counter listed in only one of the two methods is either never written to the save or never
    /// restored from it.
    /// </summary>
    public void OnSave()
    {
        Singleton<SaveManager>.Instance.saveData.FirstStep = FirstStep_current;

        Singleton<SaveManager>.Instance.saveData.AGoodStart = AGoodStart_current;
        Singleton<SaveManager>.Instance.saveData.APromisingFuture = APromisingFuture_current;
        Singleton<SaveManager>.Instance.saveData.ATrueHero = ATrueHero_current;
        Singleton<SaveManager>.Instance.saveData.Epic = Epic_current;
        Singleton<SaveManager>.Instance.saveData.Legendary = Legendary_current;
        Singleton<SaveManager>.Instance.saveData.TooEasy = TooEasy_current;
        Singleton<SaveManager>.Instance.saveData.IHaventEvenNoticed = IHaventEvenNoticed_current;
        Singleton<SaveManager>.Instance.saveData.Destroyer = Destroyer_current;
        Singleton<SaveManager>.Instance.saveData.Unstoppable = Unstoppable_current;
        Singleton<SaveManager>.Instance.saveData.NowIsMyTurn = NowIsMyTurn_current;
        Singleton<SaveManager>.Instance.saveData.Brilliant = Brilliant_current;
        Singleton<SaveManager>.Instance.saveData.Treasurer = Treasurer_current;
        Singleton<SaveManager>.Instance.saveData.Billionaire = Billionaire_current;
        Singleton<SaveManager>.Instance.saveData.Ouch = Ouch_current;
        Singleton<SaveManager>.Instance.saveData.TheWorstPartOfTheJob = TheWorstPartOfTheJob_current;
        Singleton<SaveManager>.Instance.saveData.AndTheOnesLeft = AndTheOnesLeft_current;
        Singleton<SaveManager>.Instance.saveData.Inmortal = Inmortal_current;
        Singleton<SaveManager>.Instance.saveData.MoreFamousThanAnyoneElse = MoreFamousThanAnyoneElse_current;
        Singleton<SaveManager>.Instance.saveData.GoodbyeIgniar = GoodbyeIgniar_current;
        Singleton<SaveManager>.Instance.saveData.HowLegendsAreForged = HowLegendsAreForged_current;
        Singleton<SaveManager>.Instance.saveData.AGreatHelpForAGreatHero = AGreatHelpForAGreatHero_current;
        Singleton<SaveManager>.Instance.saveData.Almighty = Almighty_current;
        Singleton<SaveManager>.Instance.saveData.YoureAWizardHorry = YoureAWizardHorry_current;
        Singleton<SaveManager>.Instance.saveData.GondalfWouldBeProud = GondalfWouldBeProud_current;
        Singleton<SaveManager>.Instance.saveData.UnlimitedPower = UnlimitedPower_current;
        Singleton<SaveManager>.Instance.saveData.ASquireWithPotential = ASquireWithPotential_current;
        Singleton<SaveManager>.Instance.saveData.ArmoredKnight = ArmoredKnight_current;
        Singleton<SaveManager>.Instance.saveData.TheBirthOfALegend = TheBirthOfALegend_current;
        Singleton<SaveManager>.Instance.saveData.Explorer = Explorer_current;
        Singleton<SaveManager>.Instance.saveData.Adventurous = Adventurous_current;
        Singleton<SaveManager>.Instance.saveData.Perfectionist = Perfectionist_current;
        Singleton<SaveManager>.Instance.saveData.Missionary = Missionary_current;
        Singleton<SaveManager>.Instance.saveData.AKnightAccomplishesHisDuty = AKnightAccomplishesHisDuty_current;
        Singleton<SaveManager>.Instance.saveData.LoyalToTheCourt = LoyalToTheCourt_current;
    }
    /// <summary>
    /// If the local user is not signed in, nothing is sent and nothing is queued. The counter still
    /// holds the progress, so a later Check after sign-in reports it.
    /// </summary>
    public void CheckAGoodStart()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAGoodStartCoroutine());
        }
    }
    /// <summary>
    /// Unity runs a coroutine synchronously up to its first yield as soon as StartCoroutine is
    /// called. All the reporting below therefore happens inside CheckAGoodStart, and yield return
    /// null only ends the coroutine on the next frame.
    /// </summary>
    IEnumerator CheckAGoodStartCoroutine()
    {
        // Once the service shows the achievement as unlocked, no further step reports are made for
        // it, whatever the local counter says.
        if (!PlayGamesPlatform.Instance.GetAchievement(AGoodStart).IsUnlocked)
        {
            // The comparison is strict, but a counter equal to the total goes to the else branch
            // and still works out to exactly 100 there.
            if (AGoodStart_current > AGoodStart_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(AGoodStart, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Integer percentage, truncated: a counter of 10 against 25 gives 1000 / 25 = 40.
                // Because this branch needs current <= total, the product is at most total * 100
                // for non-negative counters.
                incremental = (AGoodStart_current * 100) / AGoodStart_total;
                // SetStepsAtLeast only raises the service's step count, so resending the same or a
                // lower percentage changes nothing. The callback discards the success flag.
                PlayGamesPlatform.Instance.SetStepsAtLeast(AGoodStart, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAPromisingFuture()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAPromisingFutureCoroutine());
        }
    }
    IEnumerator CheckAPromisingFutureCoroutine()
    {
        // Same unlocked check as for AGoodStart, so an unlocked achievement is left alone.
        if (!PlayGamesPlatform.Instance.GetAchievement(APromisingFuture).IsUnlocked)
        {
            if (APromisingFuture_current > APromisingFuture_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(APromisingFuture, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 50 against 75 gives 5000 / 75 = 66, because the 66.67 is truncated.
                incremental = (APromisingFuture_current * 100) / APromisingFuture_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(APromisingFuture, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckATrueHero()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckATrueHeroCoroutine());
        }
    }
    IEnumerator CheckATrueHeroCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(ATrueHero).IsUnlocked)
        {
            // A counter of 151 exceeds 150 and sends 100 directly. A counter of 149 goes to the
            // else branch.
            if (ATrueHero_current > ATrueHero_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(ATrueHero, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // 149 * 100 / 150 = 99, because the 99.33 is truncated, so the full 100 is reached
                // only at 150.
                incremental = (ATrueHero_current * 100) / ATrueHero_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(ATrueHero, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckEpic()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckEpicCoroutine());
        }
    }
    IEnumerator CheckEpicCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Epic).IsUnlocked)
        {
            if (Epic_current > Epic_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Epic, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A single point against 300 gives 100 / 300 = 0, so the first few points send 0
                // steps until the counter reaches 3.
                incremental = (Epic_current * 100) / Epic_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Epic, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckLegendary()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckLegendaryCoroutine());
        }
    }
    IEnumerator CheckLegendaryCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Legendary).IsUnlocked)
        {
            if (Legendary_current > Legendary_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Legendary, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Against 526, a counter of 300 gives 30000 / 526 = 57 (57.03 truncated).
                incremental = (Legendary_current * 100) / Legendary_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Legendary, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckTooEasy()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckTooEasyCoroutine());
        }
    }
    IEnumerator CheckTooEasyCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(TooEasy).IsUnlocked)
        {
            if (TooEasy_current > TooEasy_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(TooEasy, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 26 against 50 gives 2600 / 50 = 52; each point here is worth 2
                // steps.
                incremental = (TooEasy_current * 100) / TooEasy_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(TooEasy, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckIHaventEvenNoticed()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckIHaventEvenNoticedCoroutine());
        }
    }
    IEnumerator CheckIHaventEvenNoticedCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(IHaventEvenNoticed).IsUnlocked)
        {
            if (IHaventEvenNoticed_current > IHaventEvenNoticed_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(IHaventEvenNoticed, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Against 500, a counter of 4 gives 0 and a counter of 5 gives 1, so every 5
                // points add one step.
                incremental = (IHaventEvenNoticed_current * 100) / IHaventEvenNoticed_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(IHaventEvenNoticed, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckDestroyer()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckDestroyerCoroutine());
        }
    }
    IEnumerator CheckDestroyerCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Destroyer).IsUnlocked)
        {
            // 2000 itself takes the else branch and yields 200000 / 2000 = 100. Only 2001 or more
            // uses this shortcut.
            if (Destroyer_current > Destroyer_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Destroyer, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // 1999 * 100 / 2000 = 99 (99.95 truncated), so the last step is sent only when the
                // counter reaches 2000.
                incremental = (Destroyer_current * 100) / Destroyer_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Destroyer, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckUnstoppable()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckUnstoppableCoroutine());
        }
    }
    IEnumerator CheckUnstoppableCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Unstoppable).IsUnlocked)
        {
            if (Unstoppable_current > Unstoppable_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Unstoppable, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Against 10000, counters 0 to 99 all send 0. A counter of 100 is the first to
                // send 1 step.
                incremental = (Unstoppable_current * 100) / Unstoppable_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Unstoppable, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckBrilliant()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckBrilliantCoroutine());
        }
    }
    IEnumerator CheckBrilliantCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Brilliant).IsUnlocked)
        {
            if (Brilliant_current > Brilliant_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Brilliant, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 2500 against 10000 gives 250000 / 10000 = 25.
                incremental = (Brilliant_current * 100) / Brilliant_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Brilliant, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckTreasurer()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckTreasurerCoroutine());
        }
    }
    IEnumerator CheckTreasurerCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Treasurer).IsUnlocked)
        {
            if (Treasurer_current > Treasurer_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Treasurer, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // 12345 * 100 / 100000 = 12, because the 12.345 is truncated.
                incremental = (Treasurer_current * 100) / Treasurer_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Treasurer, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckBillionaire()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckBillionaireCoroutine());
        }
    }
    IEnumerator CheckBillionaireCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Billionaire).IsUnlocked)
        {
            if (Billionaire_current > Billionaire_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Billionaire, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // The largest product here is 1000000 * 100 = 100,000,000, well inside int range.
                // A counter of 999999 gives 99.
                incremental = (Billionaire_current * 100) / Billionaire_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Billionaire, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckOuch()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckOuchCoroutine());
        }
    }
    IEnumerator CheckOuchCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Ouch).IsUnlocked)
        {
            if (Ouch_current > Ouch_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Ouch, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // With a total of 10, each point is 10 steps: a counter of 3 sends 30.
                incremental = (Ouch_current * 100) / Ouch_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Ouch, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckTheWorstPartOfTheJob()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckTheWorstPartOfTheJobCoroutine());
        }
    }
    IEnumerator CheckTheWorstPartOfTheJobCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(TheWorstPartOfTheJob).IsUnlocked)
        {
            if (TheWorstPartOfTheJob_current > TheWorstPartOfTheJob_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(TheWorstPartOfTheJob, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 1 against 75 gives 100 / 75 = 1; a counter of 38 gives 3800 / 75 =
                // 50 (50.67 truncated).
                incremental = (TheWorstPartOfTheJob_current * 100) / TheWorstPartOfTheJob_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(TheWorstPartOfTheJob, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAndTheOnesLeft()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAndTheOnesLeftCoroutine());
        }
    }
    IEnumerator CheckAndTheOnesLeftCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(AndTheOnesLeft).IsUnlocked)
        {
            if (AndTheOnesLeft_current > AndTheOnesLeft_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(AndTheOnesLeft, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Against 200, it takes 2 points per step: 1 gives 0, 2 gives 1, and 199 gives 99.
                incremental = (AndTheOnesLeft_current * 100) / AndTheOnesLeft_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(AndTheOnesLeft, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckInmortal()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckInmortalCoroutine());
        }
    }
    IEnumerator CheckInmortalCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Inmortal).IsUnlocked)
        {
            if (Inmortal_current > Inmortal_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Inmortal, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 250 against 500 gives 25000 / 500 = 50.
                incremental = (Inmortal_current * 100) / Inmortal_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Inmortal, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckHowLegendsAreForged()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckHowLegendsAreForgedCoroutine());
        }
    }
    IEnumerator CheckHowLegendsAreForgedCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(HowLegendsAreForged).IsUnlocked)
        {
            if (HowLegendsAreForged_current > HowLegendsAreForged_total)
            {
                // Reached only from 11 upward; 10 itself takes the else branch and yields 1000 /
                // 10 = 100.
                PlayGamesPlatform.Instance.SetStepsAtLeast(HowLegendsAreForged, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 7 against 10 gives 700 / 10 = 70.
                incremental = (HowLegendsAreForged_current * 100) / HowLegendsAreForged_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(HowLegendsAreForged, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAGreatHelpForAGreatHero()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAGreatHelpForAGreatHeroCoroutine());
        }
    }
    IEnumerator CheckAGreatHelpForAGreatHeroCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(AGreatHelpForAGreatHero).IsUnlocked)
        {
            if (AGreatHelpForAGreatHero_current > AGreatHelpForAGreatHero_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(AGreatHelpForAGreatHero, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // With a total of 100, the percentage equals the counter: 42 sends 42.
                incremental = (AGreatHelpForAGreatHero_current * 100) / AGreatHelpForAGreatHero_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(AGreatHelpForAGreatHero, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAlmighty()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAlmightyCoroutine());
        }
    }
    IEnumerator CheckAlmightyCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Almighty).IsUnlocked)
        {
            if (Almighty_current > Almighty_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Almighty, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // 299 * 100 / 300 = 99 (99.67 truncated). A counter of 3 gives 1.
                incremental = (Almighty_current * 100) / Almighty_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Almighty, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckYoureAWizardHorry()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckYoureAWizardHorryCoroutine());
        }
    }
    IEnumerator CheckYoureAWizardHorryCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(YoureAWizardHorry).IsUnlocked)
        {
            if (YoureAWizardHorry_current > YoureAWizardHorry_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(YoureAWizardHorry, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Each point is 2 steps against 50: 1 sends 2, and 49 sends 98.
                incremental = (YoureAWizardHorry_current * 100) / YoureAWizardHorry_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(YoureAWizardHorry, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckGondalfWouldBeProud()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckGondalfWouldBeProudCoroutine());
        }
    }
    IEnumerator CheckGondalfWouldBeProudCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(GondalfWouldBeProud).IsUnlocked)
        {
            if (GondalfWouldBeProud_current > GondalfWouldBeProud_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(GondalfWouldBeProud, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 3 against 250 gives 300 / 250 = 1; steps rise every 2.5 points, so
                // the counter advances the step count unevenly.
                incremental = (GondalfWouldBeProud_current * 100) / GondalfWouldBeProud_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(GondalfWouldBeProud, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckUnlimitedPower()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckUnlimitedPowerCoroutine());
        }
    }
    IEnumerator CheckUnlimitedPowerCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(UnlimitedPower).IsUnlocked)
        {
            if (UnlimitedPower_current > UnlimitedPower_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(UnlimitedPower, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Against 1000, counters up to 9 send 0 and 10 sends 1.
                incremental = (UnlimitedPower_current * 100) / UnlimitedPower_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(UnlimitedPower, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckASquireWithPotential()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckASquireWithPotentialCoroutine());
        }
    }
    IEnumerator CheckASquireWithPotentialCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(ASquireWithPotential).IsUnlocked)
        {
            if (ASquireWithPotential_current > ASquireWithPotential_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(ASquireWithPotential, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // 49999 * 100 / 50000 = 99 (99.998 truncated), so 100 steps arrive only at exactly
                // 50000.
                incremental = (ASquireWithPotential_current * 100) / ASquireWithPotential_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(ASquireWithPotential, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckArmoredKnight()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckArmoredKnightCoroutine());
        }
    }
    IEnumerator CheckArmoredKnightCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(ArmoredKnight).IsUnlocked)
        {
            if (ArmoredKnight_current > ArmoredKnight_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(ArmoredKnight, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 2500 against 250000 gives 250000 / 250000 = 1; every 2500 points
                // add a step.
                incremental = (ArmoredKnight_current * 100) / ArmoredKnight_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(ArmoredKnight, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckTheBirthOfALegend()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckTheBirthOfALegendCoroutine());
        }
    }
    IEnumerator CheckTheBirthOfALegendCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(TheBirthOfALegend).IsUnlocked)
        {
            // A counter equal to 500000 is not greater, so it falls to the else branch.
            if (TheBirthOfALegend_current > TheBirthOfALegend_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(TheBirthOfALegend, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // In that case, 50,000,000 / 500,000 = 100, the same result the shortcut above
                // gives.
                incremental = (TheBirthOfALegend_current * 100) / TheBirthOfALegend_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(TheBirthOfALegend, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAdventurous()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAdventurousCoroutine());
        }
    }
    IEnumerator CheckAdventurousCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Adventurous).IsUnlocked)
        {
            if (Adventurous_current > Adventurous_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Adventurous, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 24 against 25 gives 2400 / 25 = 96; each point is 4 steps.
                incremental = (Adventurous_current * 100) / Adventurous_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Adventurous, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckPerfectionist()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckPerfectionistCoroutine());
        }
    }
    IEnumerator CheckPerfectionistCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Perfectionist).IsUnlocked)
        {
            if (Perfectionist_current > Perfectionist_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Perfectionist, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // Total 100 makes the percentage equal the counter: 99 sends 99.
                incremental = (Perfectionist_current * 100) / Perfectionist_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Perfectionist, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckMissionary()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckMissionaryCoroutine());
        }
    }
    IEnumerator CheckMissionaryCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(Missionary).IsUnlocked)
        {
            if (Missionary_current > Missionary_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(Missionary, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // With a total of 3, the only results are 0, 33, 66 and 100, from counters 0 to 3:
                // 1 * 100 / 3 = 33 and 2 * 100 / 3 = 66.
                incremental = (Missionary_current * 100) / Missionary_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(Missionary, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckAKnightAccomplishesHisDuty()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckAKnightAccomplishesHisDutyCoroutine());
        }
    }
    IEnumerator CheckAKnightAccomplishesHisDutyCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(AKnightAccomplishesHisDuty).IsUnlocked)
        {
            if (AKnightAccomplishesHisDuty_current > AKnightAccomplishesHisDuty_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(AKnightAccomplishesHisDuty, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                // A counter of 5 against 25 gives 500 / 25 = 20.
                incremental = (AKnightAccomplishesHisDuty_current * 100) / AKnightAccomplishesHisDuty_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(AKnightAccomplishesHisDuty, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckLoyalToTheCourt()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckLoyalToTheCourtCoroutine());
        }
    }
    IEnumerator CheckLoyalToTheCourtCoroutine()
    {
        if (!PlayGamesPlatform.Instance.GetAchievement(LoyalToTheCourt).IsUnlocked)
        {
            // 101 or more sends 100 here; 100 itself reaches 100 through the else branch.
            if (LoyalToTheCourt_current > LoyalToTheCourt_total)
            {
                PlayGamesPlatform.Instance.SetStepsAtLeast(LoyalToTheCourt, 100, (bool success) => { });
            }
            else
            {
                int incremental;
                incremental = (LoyalToTheCourt_current * 100) / LoyalToTheCourt_total;
                PlayGamesPlatform.Instance.SetStepsAtLeast(LoyalToTheCourt, incremental, (bool success) => { });
            }
        }

        yield return null;
    }
    public void CheckFirstStep()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckFirstStepCoroutine());
        }
    }
    IEnumerator CheckFirstStepCoroutine()
    {
        // This achievement is reported only when the counter is 3 or more, because it must exceed
        // FirstStep_total of 2. No partial progress is ever sent for it.
        if (!PlayGamesPlatform.Instance.GetAchievement(FirstStep).IsUnlocked && FirstStep_current > FirstStep_total)
        {
            // Unity's Social.ReportProgress takes progress as a value out of 100, so 100 reports
            // the achievement as complete. The result of the callback is discarded.
            UnityEngine.Social.ReportProgress(FirstStep, 100, (bool success) => { });
        }
        yield return null;
    }
    public void CheckNowIsMyTurn()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckNowIsMyTurnCoroutine());
        }
    }
    IEnumerator CheckNowIsMyTurnCoroutine()
    {
        // Reports only while the flag is true and the service still shows the achievement locked.
        // Setting the flag back to false later sends nothing.
        if (!PlayGamesPlatform.Instance.GetAchievement(NowIsMyTurn).IsUnlocked && NowIsMyTurn_current)
        {
            UnityEngine.Social.ReportProgress(NowIsMyTurn, 100, (bool success) => { });
        }
        yield return null;
    }
    public void CheckMoreFamousThanAnyoneElse()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckMoreFamousThanAnyoneElseCoroutine());
        }
    }
    IEnumerator CheckMoreFamousThanAnyoneElseCoroutine()
    {
        // Same one-shot pattern as NowIsMyTurn: nothing is sent while the flag is false.
        if (!PlayGamesPlatform.Instance.GetAchievement(MoreFamousThanAnyoneElse).IsUnlocked && MoreFamousThanAnyoneElse_current)
        {
            UnityEngine.Social.ReportProgress(MoreFamousThanAnyoneElse, 100, (bool success) => { });
        }
        yield return null;
    }
    public void CheckGoodbyeIgniar()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckGoodbyeIgniarCoroutine());
        }
    }
    IEnumerator CheckGoodbyeIgniarCoroutine()
    {
        // After one successful report the achievement reads as unlocked, so repeated checks send
        // nothing more.
        if (!PlayGamesPlatform.Instance.GetAchievement(GoodbyeIgniar).IsUnlocked && GoodbyeIgniar_current)
        {
            UnityEngine.Social.ReportProgress(GoodbyeIgniar, 100, (bool success) => { });
        }
        yield return null;
    }
    public void CheckExplorer()
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            StartCoroutine(CheckExplorerCoroutine());
        }
    }
    IEnumerator CheckExplorerCoroutine()
    {
        // Same gate: the flag is true and the achievement is not yet unlocked on the service.
        if (!PlayGamesPlatform.Instance.GetAchievement(Explorer).IsUnlocked && Explorer_current)
        {
            UnityEngine.Social.ReportProgress(Explorer, 100, (bool success) => { });
        }
        yield return null;
    }

    /// <summary>
    /// Set replaces the counter and Add adds to it. Neither saves nor reports, so CheckAGoodStart
    /// must be called to push the new value, and OnSave must run to keep it.
    /// </summary>
    public void SetAGoodStartValue(int value)
    {
        AGoodStart_current = value;
    }
    public void AddAGoodStartValue(int value)
    {
        AGoodStart_current += value;
    }
    /// <summary>
    /// Setting a lower value here lowers only the local counter; the service keeps whatever steps
    /// SetStepsAtLeast already raised it to.
    /// </summary>
    public void SetAPromisingFutureValue(int value)
    {
        APromisingFuture_current = value;
    }
    public void AddAPromisingFutureValue(int value)
    {
        APromisingFuture_current += value;
    }
    public void SetATrueHeroValue(int value)
    {
        ATrueHero_current = value;
    }
    public void AddATrueHeroValue(int value)
    {
        ATrueHero_current += value;
    }
    public void SetEpicValue(int value)
    {
        Epic_current = value;
    }
    public void AddEpicValue(int value)
    {
        Epic_current += value;
    }
    /// <summary>
    /// Legendary's counter may be set above 526; CheckLegendary then sends 100 rather than a
    /// percentage over 100.
    /// </summary>
    public void SetLegendaryValue(int value)
    {
        Legendary_current = value;
    }
    public void AddLegendaryValue(int value)
    {
        Legendary_current += value;
    }
    public void SetTooEasyValue(int value)
    {
        TooEasy_current = value;
    }
    public void AddTooEasyValue(int value)
    {
        TooEasy_current += value;
    }
    public void SetIHaventEvenNoticedValue(int value)
    {
        IHaventEvenNoticed_current = value;
    }
    public void AddIHaventEvenNoticedValue(int value)
    {
        IHaventEvenNoticed_current += value;
    }
    public void SetDestroyerValue(int value)
    {
        Destroyer_current = value;
    }
    public void AddDestroyerValue(int value)
    {
        Destroyer_current += value;
    }
    /// <summary>
    /// A negative argument to any Add method lowers the counter, because the addition has no sign
    /// check.
    /// </summary>
    public void SetUnstoppableValue(int value)
    {
        Unstoppable_current = value;
    }
    public void AddUnstoppableValue(int value)
    {
        Unstoppable_current += value;
    }
    public void SetBrilliantValue(int value)
    {
        Brilliant_current = value;
    }
    public void AddBrilliantValue(int value)
    {
        Brilliant_current += value;
    }
    public void SetTreasurerValue(int value)
    {
        Treasurer_current = value;
    }
    public void AddTreasurerValue(int value)
    {
        Treasurer_current += value;
    }
    /// <summary>
    /// Billionaire counts up to 1,000,000; Check turns this counter into a percentage only while it
    /// is at or below that total.
    /// </summary>
    public void SetBillionaireValue(int value)
    {
        Billionaire_current = value;
    }
    public void AddBillionaireValue(int value)
    {
        Billionaire_current += value;
    }
    public void SetOuchValue(int value)
    {
        Ouch_current = value;
    }
    public void AddOuchValue(int value)
    {
        Ouch_current += value;
    }
    public void SetTheWorstPartOfTheJobValue(int value)
    {
        TheWorstPartOfTheJob_current = value;
    }
    public void AddTheWorstPartOfTheJobValue(int value)
    {
        TheWorstPartOfTheJob_current += value;
    }
    public void SetAndTheOnesLeftValue(int value)
    {
        AndTheOnesLeft_current = value;
    }
    public void AddAndTheOnesLeftValue(int value)
    {
        AndTheOnesLeft_current += value;
    }
    public void SetInmortalValue(int value)
    {
        Inmortal_current = value;
    }
    public void AddInmortalValue(int value)
    {
        Inmortal_current += value;
    }
    public void SetHowLegendsAreForgedValue(int value)
    {
        HowLegendsAreForged_current = value;
    }
    public void AddHowLegendsAreForgedValue(int value)
    {
        HowLegendsAreForged_current += value;
    }
    public void SetAGreatHelpForAGreatHeroValue(int value)
    {
        AGreatHelpForAGreatHero_current = value;
    }
    public void AddAGreatHelpForAGreatHeroValue(int value)
    {
        AGreatHelpForAGreatHero_current += value;
    }
    public void SetAlmightyValue(int value)
    {
        Almighty_current = value;
    }
    public void AddAlmightyValue(int value)
    {
        Almighty_current += value;
    }
    public void SetYoureAWizardHorryValue(int value)
    {
        YoureAWizardHorry_current = value;
    }
    public void AddYoureAWizardHorryValue(int value)
    {
        YoureAWizardHorry_current += value;
    }
    public void SetGondalfWouldBeProudValue(int value)
    {
        GondalfWouldBeProud_current = value;
    }
    public void AddGondalfWouldBeProudValue(int value)
    {
        GondalfWouldBeProud_current += value;
    }
    public void SetUnlimitedPowerValue(int value)
    {
        UnlimitedPower_current = value;
    }
    public void AddUnlimitedPowerValue(int value)
    {
        UnlimitedPower_current += value;
    }
    public void SetASquireWithPotentialValue(int value)
    {
        ASquireWithPotential_current = value;
    }
    public void AddASquireWithPotentialValue(int value)
    {
        ASquireWithPotential_current += value;
    }
    public void SetArmoredKnightValue(int value)
    {
        ArmoredKnight_current = value;
    }
    public void AddArmoredKnightValue(int value)
    {
        ArmoredKnight_current += value;
    }
    public void SetTheBirthOfALegendValue(int value)
    {
        TheBirthOfALegend_current = value;
    }
    public void AddTheBirthOfALegendValue(int value)
    {
        TheBirthOfALegend_current += value;
    }
    public void SetAdventurousValue(int value)
    {
        Adventurous_current = value;
    }
    public void AddAdventurousValue(int value)
    {
        Adventurous_current += value;
    }
    public void SetPerfectionistValue(int value)
    {
        Perfectionist_current = value;
    }
    public void AddPerfectionistValue(int value)
    {
        Perfectionist_current += value;
    }
    /// <summary>
    /// Missionary's total is 3, so each Add of 1 moves the next reported step count by about a
    /// third: 33, 66, then 100.
    /// </summary>
    public void SetMissionaryValue(int value)
    {
        Missionary_current = value;
    }
    public void AddMissionaryValue(int value)
    {
        Missionary_current += value;
    }
    public void SetAKnightAccomplishesHisDutyValue(int value)
    {
        AKnightAccomplishesHisDuty_current = value;
    }
    public void AddAKnightAccomplishesHisDutyValue(int value)
    {
        AKnightAccomplishesHisDuty_current += value;
    }
    public void SetLoyalToTheCourtValue(int value)
    {
        LoyalToTheCourt_current = value;
    }
    public void AddLoyalToTheCourtValue(int value)
    {
        LoyalToTheCourt_current += value;
    }
    /// <summary>
    /// Changes the counter only; CheckFirstStep must still run before anything reaches the service.
    /// </summary>
    public void SetFirstStepValue(int value)
    {
        FirstStep_current = value;
    }
    /// <summary>
    /// The value is assigned before the check because the coroutine runs at once inside
    /// CheckFirstStep and reads FirstStep_current there. Checking first would test the old value.
    /// </summary>
    public void SetAndCheckFirstStepValue(int value)
    {
        FirstStep_current = value;
        CheckFirstStep();
    }
    /// <summary>
    /// Sets the flag without reporting; the completion is sent the next time CheckNowIsMyTurn runs
    /// while signed in.
    /// </summary>
    public void SetNowIsMyTurnValue(bool value)
    {
        NowIsMyTurn_current = value;
    }
    /// <summary>
    /// Assign then check, for the same reason as SetAndCheckFirstStepValue. Passing false reports
    /// nothing.
    /// </summary>
    public void SetAndCheckNowIsMyTurnValue(bool value)
    {
        NowIsMyTurn_current = value;
        CheckNowIsMyTurn();
    }
    public void SetMoreFamousThanAnyoneElseValue(bool value)
    {
        MoreFamousThanAnyoneElse_current = value;
    }
    /// <summary>
    /// Assign before checking so the coroutine sees the new flag. If the user is not signed in,
    /// only the local flag changes.
    /// </summary>
    public void SetAndCheckMoreFamousThanAnyoneElseValue(bool value)
    {
        MoreFamousThanAnyoneElse_current = value;
        CheckMoreFamousThanAnyoneElse();
    }
    public void SetGoodbyeIgniarValue(bool value)
    {
        GoodbyeIgniar_current = value;
    }
    /// <summary>
    /// Same pattern: the flag is stored first, then CheckGoodbyeIgniar reports it if it is true and
    /// still locked.
    /// </summary>
    public void SetAndCheckGoodbyeIgniarValue(bool value)
    {
        GoodbyeIgniar_current = value;
        CheckGoodbyeIgniar();
    }
    public void SetExplorerValue(bool value)
    {
        Explorer_current = value;
    }
    /// <summary>
    /// Stores the flag first, then reports it through CheckExplorer. OnSave must still run for the
    /// flag to persist.
    /// </summary>
    public void SetAndCheckExplorerValue(bool value)
    {
        Explorer_current = value;
        CheckExplorer();
    }
}
