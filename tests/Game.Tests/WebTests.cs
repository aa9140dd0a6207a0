using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

/// Daily missions by the server's day, feedback, room reports, rate us and the
/// social links, offers downloaded, with the GameServer stand-in started on a free local port.
public class WebTests : GameTest
{
    /// <summary>
    /// A GUID in the folder name keeps each test instance's server data apart.
    /// </summary>
    readonly string serverFolder = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
    readonly HttpListener server;

    public WebTests()
    {
        Directory.CreateDirectory(serverFolder);
        // offers.txt is copied from the test output folder so the server has offers to hand out.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "offers.txt"), Path.Combine(serverFolder, "offers.txt"));
        // Binding to port 0 makes the OS pick a free port, which is read and then released for the
        // server to take.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = GameServer.Server.Start(port, serverFolder);
        // Set after the server starts, so the game's web requests reach it.
        Environment.SetEnvironmentVariable(WWW.ServerSetting, "http://127.0.0.1:" + port);
    }

    public override void Dispose()
    {
        server.Stop();
        server.Close();
        // Clearing the setting keeps later tests from addressing a server that no longer runs.
        Environment.SetEnvironmentVariable(WWW.ServerSetting, null);
        // Deleted recursively, together with any feedback file the server wrote.
        Directory.Delete(serverFolder, true);
        base.Dispose();
    }

    /// <summary>
    /// The server appends feedback and room reports to this file, one line per message.
    /// </summary>
    string Feedback { get { return Path.Combine(serverFolder, "feedback.txt"); } }

    SaveData Saved()
    {
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
    }

    static string Today()
    {
        DateTime now = DateTime.Now;
        // Day, month and year are joined with no separators or padding, matching the form in which
        // the save keeps missionsDay.
        return "" + now.Day + now.Month + now.Year;
    }

    /// The main menu's mission window with its three rows, opened by its MissionButton.
    static MissionPanel OpenMissions()
    {
        GameObject window = new GameObject("MissionPanel");
        window.SetActive(false);
        // The window is still inactive, so Wire fills its fields before it first runs; the 3 gives
        // each empty array three objects, one per mission row.
        MissionPanel panel = StoreTests.Wire(window.AddComponent<MissionPanel>(), 3);
        panel.loadingText.AddComponent<TextMeshProUGUI>();
        MissionButton button = Make<MissionButton>();
        button.window = window;
        button.OpenWindow();
        // A tenth of a second of frames lets the day request to the server complete.
        EngineLoop.Run(0.1f);
        return panel;
    }

    [Fact]
    public void MissionsAreRefreshedOnANewServerDayAndKeptOnTheSameDay()
    {
        Boot();
        // A stale stored day, which the test expects opening the window to replace with today's.
        SaveManager.Instance.saveData.missionsDay = "1112000";
        MissionManager.Instance.missionData[0].currentValue = 5;
        MissionPanel panel = OpenMissions();
        Assert.Equal(Today(), Saved().missionsDay);
        // The new day resets the progress set above, hides the loading text and shows every
        // refresh button.
        Assert.Equal(0, Saved().missionData[0].currentValue);
        Assert.False(panel.loadingText.activeSelf);
        Assert.All(panel.refreshButtons, button => Assert.True(button.activeSelf));

        // On a second opening the same day, progress and mission ids are kept, and the row shows
        // progress over objective.
        MissionManager.Instance.missionData[0].currentValue = 5;
        string[] ids = Saved().missionData.Select(mission => mission.missionID).ToArray();
        panel = OpenMissions();
        Assert.Equal(5, MissionManager.Instance.missionData[0].currentValue);
        Assert.Equal(ids, MissionManager.Instance.missionData.Select(mission => mission.missionID));
        Assert.Equal("5/" + MissionManager.Instance.mission[0].objective, panel.textSlider[0].text);
        NoExceptions();
    }

    [Fact]
    public void AMissionIsSwappedOnceAfterARewardedAd()
    {
        Boot();
        // The refresh needs a rewarded ad, so the ad manager must exist first.
        ServiceTests.BuildAdManager();
        MissionPanel panel = OpenMissions();
        string[] ids = MissionManager.Instance.missionData.Select(mission => mission.missionID).ToArray();

        // The refresh button of the second mission.
        panel.WatchAddForReload(1);
        SaveData saved = Saved();
        Assert.True(saved.missionSkip);
        Assert.Equal(ids[0], saved.missionData[0].missionID);
        // Only the chosen mission is replaced, and missionSkip records that the day's swap is
        // used, which hides every refresh button.
        Assert.DoesNotContain(saved.missionData[1].missionID, ids);
        Assert.All(panel.refreshButtons, button => Assert.False(button.activeSelf));
        NoExceptions();
    }

    [Fact]
    public void AMissionCountsOnceWhenItsObjectiveIsCrossedAndTheGamesPanelGrantsItsReward()
    {
        Boot();
        MissionObject mission = MissionManager.Instance.mission[0];
        SaveData save = SaveManager.Instance.saveData;
        int before = mission.rewardType == RewardType.Coins ? save.Gold : save.Gems;
        // The first call crosses the objective and completes the mission; the second, with the
        // default amount, must not count it again.
        MissionManager.Instance.AddToMission(mission.type, mission.info, mission.objective);
        MissionManager.Instance.AddToMission(mission.type, mission.info);
        Assert.Equal(1, save.globalStats.MissionsCompleted);

        // The panel that the game shows after a run plays the reward and grants it.
        GameObject window = new GameObject("MissionPanel");
        window.SetActive(false);
        MissionPanel panel = StoreTests.Wire(window.AddComponent<MissionPanel>(), 3);
        // At the Game location the panel plays each reward and grants it; the CanvasGroups added
        // to the reward texts below are for that.
        panel.location = MissionPanelLocation.Game;
        panel.loadingText.AddComponent<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in panel.getRewards) text.gameObject.AddComponent<CanvasGroup>();
        window.SetActive(true);
        // Two seconds let the reward animation finish and the grant be saved.
        EngineLoop.Run(2f);
        SaveData saved = Saved();
        Assert.True(saved.missionData[0].reward);
        Assert.Equal(before + mission.reward, mission.rewardType == RewardType.Coins ? saved.Gold : saved.Gems);
        // Granting the reward doesn't add a second completion.
        Assert.Equal(1, saved.globalStats.MissionsCompleted);
        NoExceptions();
    }

    [Fact]
    public void WithoutTheServerMissionsShowTheConnectionFailureAndOffersAreEmptied()
    {
        // Cleared before Boot, so this test has no server address.
        Environment.SetEnvironmentVariable(WWW.ServerSetting, null);
        Boot();
        string day = SaveManager.Instance.saveData.missionsDay;
        Offers offers = Make<Offers>();
        // A product set beforehand, which must be removed when the offers can't be downloaded.
        offers.productID = new[] { IAPProducts.KNIGHT_PACKAGE };
        MissionPanel panel = OpenMissions();
        Assert.Equal(LocalizationManager.Instance.GetLocalizedValue("mission_conection_fail"), panel.loadingText.GetComponent<TextMeshProUGUI>().text);
        Assert.True(panel.loadingText.activeSelf);
        // The stored day stays as it was when the server can't be reached.
        Assert.Equal(day, Saved().missionsDay);
        Assert.Empty(offers.productID);
        NoExceptions();
    }

    [Fact]
    public void OffersAreDownloadedAndShownInTheStore()
    {
        Boot();
        StoreUI store = StoreTests.BuildMenu();
        // Half a second lets the menu's Offers download offers.txt from the server and load an
        // image for each offer.
        EngineLoop.Run(0.5f);
        Offers offers = store.offers;
        Assert.Equal(new[] { IAPProducts.TREASURER_ITEM, IAPProducts.KNIGHT_PACKAGE, IAPProducts.POTIONS_BIG_SET }, offers.productID);
        Assert.Equal(new[] { "30", "20", "50" }, offers.percentage);
        Assert.Equal(new[] { StoreItem.Treasurer, StoreItem.Knight, StoreItem.PotionsBig }, offers.itemsWithOffer);
        Assert.All(offers.offerImage, image => Assert.NotNull(image));

        UIMenuManager.Instance.OpenStores();
        EngineLoop.Step();
        // By StoreTests.Slots, entry 22 is the card of StoreItem value 6 and entry 26 that of
        // value 8; only the first belongs to a downloaded offer.
        Assert.True(store.elementsOnEntry[22].GetComponent<StoreButton>().pnlOffer.activeSelf);
        Assert.False(store.elementsOnEntry[26].GetComponent<StoreButton>().pnlOffer.activeSelf);
        store.SelectItem((int)StoreItem.PotionsBig);
        Assert.Equal("50", store.txtOfferPerc.text);
        NoExceptions();
    }

    [Fact]
    public void FeedbackWithNoMessageSendsNothingAndWithOneReachesTheServer()
    {
        Boot();
        GameObject panel = new GameObject("Feedback");
        panel.SetActive(false);
        SendFeedback feedback = StoreTests.Wire(panel.AddComponent<SendFeedback>());
        feedback.emailInput.placeholder = Make<TextMeshProUGUI>();
        feedback.messageInput.placeholder = Make<TextMeshProUGUI>();
        feedback.ClickOpenPanelButton();
        // An empty message sends nothing and leaves the panel open.
        feedback.ClickSendButton();
        EngineLoop.Run(0.1f);
        Assert.False(File.Exists(Feedback));
        Assert.True(panel.activeSelf);

        feedback.emailInput.text = "hero@example.com";
        feedback.messageInput.text = "The door won't open";
        feedback.ClickSendButton();
        // Back is refused while the message is on its way.
        feedback.ClickBackButton();
        Assert.True(panel.activeSelf);
        EngineLoop.Run(0.1f);
        // Each send writes one line: the sender, a tab, then the message; the panel closes once it
        // is sent.
        Assert.Equal("hero@example.com\t1.0: The door won't open\n", File.ReadAllText(Feedback));
        Assert.False(panel.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void ARoomReportSendsTheRoomAndTheMessageAndResumesTheGame()
    {
        Boot();
        ServiceTests.BuildRun();
        // The room name takes the place of the email in the report line.
        GamePlayManager.Instance.actualRoom = "Room_A7";
        ReportRoom report = Make<ReportRoom>();
        report.window = Make<ModalWindowUI>();
        report.input = Make<TMP_InputField>();
        EngineLoop.Step();

        report.OpenReportWindow();
        // Opening the report window pauses the game; confirming resumes it at once, before the
        // report has been sent.
        Assert.Equal(0, Time.timeScale);
        report.input.text = "Stuck behind the chest";
        report.window.OpenYes();
        Assert.Equal(1, Time.timeScale);
        EngineLoop.Run(0.1f);
        Assert.Equal("Room_A7\t1.0: Stuck behind the chest\n", File.ReadAllText(Feedback));
        // The input is cleared after sending.
        Assert.Equal(string.Empty, report.input.text);
        NoExceptions();
    }

    [Fact]
    public void RateUsIsOfferedAfterItsPlayTimeRemindsLaterAndRatingOpensTheStorePageForGood()
    {
        Boot();
        SaveData save = SaveManager.Instance.saveData;
        // Play time in seconds (the reminder below adds 15 × 60), enough for the prompt to open.
        save.globalStats.TotalTime = 3000;
        ServiceTests.BuildRun();
        EngineLoop.Step();
        // The game's UI: leaving the run stats screen goes through the rate-us prompt.
        InGameUI ui = Make<InGameUI>();
        ui.cameraInGame = Make<Camera>();
        ui.selectedControls = Resources.Load<Controls>("Controls");
        ui.cnvRunStats = new GameObject("RunStats");
        ui.cnvRateUs = new GameObject("RateUs");
        ui.cnvRateUs.SetActive(false);
        RateUs rateUs = ui.cnvRateUs.AddComponent<RateUs>();

        ui.OpenMenu();
        Assert.True(ui.cnvRateUs.activeSelf);
        rateUs.RateLater();
        // RateLater sets the reminder to play time plus 15 minutes, 3000 + 900 = 3900; CheckRateUs
        // is false before it and true once TotalTime reaches it.
        Assert.Equal(3000 + 15 * 60, Saved().TimeForRemindRate);
        Assert.False(rateUs.CheckRateUs());
        save.globalStats.TotalTime = 3900;
        Assert.True(rateUs.CheckRateUs());

        // GoToRateUs prints the store page it opens; after rating, the prompt stays off even when
        // play time allows it.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details", ServiceTests.Logged(rateUs.GoToRateUs));
        Assert.True(Saved().RateUsDisabled);
        Assert.False(rateUs.CheckRateUs());
        // The prompt closes to the main menu, whose load removes the game's objects.
        EngineLoop.Step();
        // Unity's == reports a destroyed component as equal to null, which is how the scene change
        // is seen.
        Assert.True(ui == null);
        NoExceptions();
    }

    [Fact]
    public void TheMenusSocialLinksOpenTheirAddresses()
    {
        // No Boot here: the link buttons need only the UIMenuManager component.
        UIMenuManager menu = Make<UIMenuManager>();
        // Each link is opened through OpenURL, which prints its address to the captured console.
        string log = ServiceTests.Logged(() => { menu.FacebookOnClick(); menu.TwitterOnClick(); menu.WebOnClick(); });
        Assert.Contains("OpenURL: https://www.facebook.com/", log);
        Assert.Contains("OpenURL: https://twitter.com/", log);
        Assert.Contains("OpenURL: https://www.examplegames.example", log);
    }
}
