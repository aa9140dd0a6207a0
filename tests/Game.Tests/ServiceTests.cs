/*
 * Checks rewarded ads, achievements and the leaderboard end to end through the game's own
 * managers. Each test calls Boot first, builds only the scene objects its path touches, and
 * advances frames with EngineLoop so that Start methods and timed work run. BuildAdManager, Logged
 * and BuildRun are shared with WebTests: the ad prefab, console capture of what the service
 * screens print, and a small run scene. Results are read from callback counters, the Play Games
 * achievement state, the captured console or the saved JSON.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// Achievements and the leaderboard through SocialManager and the Play Games
/// stand-in, rewarded ads through AdManager and the ad stand-in.
public class ServiceTests : GameTest
{
    /// The AdManager prefab: a canvas whose first child is the loading screen, the second the error.
    internal static AdManager BuildAdManager()
    {
        // The loading screen must be the canvas's first child and the error screen its second,
        // because the tests reach them by GetChild index.
        AdManager ads = Make<AdManager>();
        Transform canvas = Make<Canvas>().transform;
        canvas.SetParent(ads.transform, false);
        new GameObject("Loading").transform.SetParent(canvas, false);
        new GameObject("Error").transform.SetParent(canvas, false);
        return ads;
    }

    /// What the action prints to the console, where the stand-ins log the service screens.
    internal static string Logged(System.Action action)
    {
        // Console.Out is swapped for a StringWriter and restored in finally, so a throwing action
        // still leaves the console as it was.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// The game scene's main camera, its player (in testing mode, as the managers run here) with
    /// its sword and inventory, and GamePlayManager.
    internal static PlayerManager BuildRun()
    {
        // The MainCamera tag lets Camera.main find this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The physics, sprite and collider components are created with the object, so they already
        // exist when PlayerManager is attached.
        GameObject player = new GameObject("Player", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D));
        PlayerManager playerManager = player.AddComponent<PlayerManager>();
        playerManager.inTesting = true;
        playerManager.sword = Make<Sword>();
        player.AddComponent<InventoryManager>();
        Make<GamePlayManager>().testing = true;
        return playerManager;
    }

    [Fact]
    public void ARewardedAdIsLoadedOnDemandPlayedAndReachesItsOKCallback()
    {
        Boot();
        AdManager ads = BuildAdManager();
        // One frame lets AdManager run its Start before the first request.
        EngineLoop.Step();
        int ok = 0, fail = 0, skip = 0;

        // False because no video is loaded yet: the request shows the loading screen (child 0),
        // and the OK callback arrives only after 0.1 s of frames, by which time the loading screen
        // is hidden again.
        Assert.False(ads.ShowRewardBasedVideo(() => ok++, () => fail++, () => skip++));
        Assert.True(ads.GetComponentInChildren<Canvas>().transform.GetChild(0).gameObject.activeSelf);
        EngineLoop.Run(0.1f);
        Assert.Equal((1, 0, 0), (ok, fail, skip));
        Assert.False(ads.GetComponentInChildren<Canvas>().transform.GetChild(0).gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AdsDisabledGrantTheRewardAtOnceAndAVideoClosedBeforeItsRewardSkips()
    {
        Boot();
        AdManager ads = BuildAdManager();
        EngineLoop.Step();
        int ok = 0, fail = 0, skip = 0;
        // With ads disabled the OK callback runs synchronously, inside the call, with no frames.
        ads.adsEnabled = false;
        ads.ShowRewardBasedVideo(() => ok++, () => fail++, () => skip++);
        Assert.Equal((1, 0, 0), (ok, fail, skip));

        ads.adsEnabled = true;
        ads.ShowRewardBasedVideo(() => ok++, () => fail++, () => skip++);
        // The player closes the video before its end: the SDK raises OnAdClosed with no reward.
        ads.HandleRewardBasedVideoClosed(RewardBasedVideoAd.Instance, EventArgs.Empty);
        // The counts add up across both cases: the OK from the disabled case stays at 1 and the
        // early close adds one skip, with no failure.
        Assert.Equal((1, 0, 1), (ok, fail, skip));
        NoExceptions();
    }

    [Fact]
    public void AchievementStepsAreReportedAndReadBackUnlockedWhenCompleteAndShownFromTheMenu()
    {
        Boot();
        Assert.False(SocialManager.Instance.blockConnection);
        AchievementManager achievements = AchievementManager.Instance;
        // 12 steps read back as 48% in the menu, which fits 25 steps; adding 13 reaches 25, which
        // unlocks it and is the count the save holds.
        achievements.SetAGoodStartValue(12);
        achievements.CheckAGoodStart();
        Assert.False(PlayGamesPlatform.Instance.GetAchievement(AchievementManager.AGoodStart).IsUnlocked);
        UIMenuManager menu = Make<UIMenuManager>();
        // ShowAchievements prints each achievement and its progress to the console, so the
        // percentage is read from the captured log.
        Assert.Contains(AchievementManager.AGoodStart + " 48%", Logged(menu.ShowAchievements));

        achievements.AddAGoodStartValue(13);
        achievements.CheckAGoodStart();
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(AchievementManager.AGoodStart).IsUnlocked);
        // A one-time achievement counted past its goal of 2 unlocks at 3.
        achievements.SetAndCheckFirstStepValue(2);
        Assert.False(PlayGamesPlatform.Instance.GetAchievement(AchievementManager.FirstStep).IsUnlocked);
        achievements.SetAndCheckFirstStepValue(3);
        Assert.True(PlayGamesPlatform.Instance.GetAchievement(AchievementManager.FirstStep).IsUnlocked);

        // SaveLocal writes save.json under dataPath, which is read back to check that both
        // counters were saved.
        SaveManager.Instance.SaveLocal();
        SaveData saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
        Assert.Equal((25, 3), (saved.AGoodStart, saved.FirstStep));
        NoExceptions();
    }

    [Fact]
    public void TheRunStatsScreenPushesTheFinalScoreToTheRankingThatTheMenuShows()
    {
        Boot();
        // Marks the tutorial as played before the run is built.
        SaveManager.Instance.saveData.HasPlayTutorial = true;
        PlayerManager player = BuildRun();
        ScoreData scoreData = ScriptableObject.CreateInstance<ScoreData>();
        // At 2 points per coin, the 150 gold set below becomes a score of 300.
        scoreData.scoreForCoin = 2;
        Make<ScoreManager>().scoreData = scoreData;
        Make<StatsManager>();
        GameObject screen = new GameObject("RunStats", typeof(CanvasGroup));
        screen.SetActive(false);
        RunStatsUI runStats = screen.AddComponent<RunStatsUI>();
        runStats.powersContent = new GameObject("Powers").transform;
        // Wire gives RunStatsUI's unset object fields new objects so that its code can run in this
        // small scene.
        StoreTests.Wire(runStats);
        EngineLoop.Step();

        player.SetGold(150);
        // The screen is built inactive, so activating it here is what pushes the final score; the
        // leaderboard then shows 150 × 2 = 300.
        screen.SetActive(true);
        Assert.Contains(BAL_Resources.leaderboard_ranking + " 300", Logged(Make<UIMenuManager>().ShowLeaderboard));
        NoExceptions();
    }
}
