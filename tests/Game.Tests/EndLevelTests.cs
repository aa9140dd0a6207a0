/*
 * Drives whole end-of-level flows through the game's own components and checks what comes out.
 * Each test calls BuildRun to assemble a run at stage 1, level 1. It then sends triggers, input,
 * button calls and timed frames through EngineLoop, and asserts on screens, gold, powers, score
 * and the saved data. GameParts builds the scene pieces: the player, the sound pool, and the
 * Canvas, Child and Wire helpers. Wire fills every still-empty engine or UI field with a child
 * object, so a screen's own fields must be assigned before it runs, because Wire leaves a set
 * field alone.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameParts;

/// The end-of-level door, the power pick, death and revive, victory, run stats and score.
public class EndLevelTests : GameTest
{
    /// <summary>
    /// Set by BuildRun; xUnit makes a new instance of the class for each test, so every test works
    /// on its own run.
    /// </summary>
    PlayerManager player;
    InventoryManager inventory;
    InGameUI ui;
    SelectPowerUI select;
    ScoreData scoreData;

    [Fact]
    public void DoorEndsTheLevelThenTheBookOfLegendsGivesAFreeFirstPickAndThePaidSecondLeadsToTheSave()
    {
        BuildRun(book: true);
        player.AddGold(250, false);
        EndLevelDoor door = Wire(Make<EndLevelDoor>());
        door.gameObject.AddComponent<AudioSource>();
        // Two enemies found and one killed give the "1/2" checked later on the end-of-level
        // screen.
        StatsManager.Instance.AddEnemyFound();
        StatsManager.Instance.AddEnemyFound();
        StatsManager.Instance.AddEnemyKilled();
        // One frame passes so the new door and stats are running before the trigger arrives.
        EngineLoop.Step();

        // The player's collider enters the door's trigger, then H is held while three seconds of
        // frames run the door's sequence; by then the level has gone from 1 to 2 and the player is
        // hidden.
        EngineLoop.Send(door.gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Input.SetKey(KeyCode.H, true);
        EngineLoop.Run(3f);
        Assert.Equal(2, GamePlayManager.Instance.GetLvl());
        Assert.False(player.gameObject.activeSelf);
        Assert.True(ui.cnvEndLevel.activeSelf);
        Assert.Equal("1/2", ui.cnvEndLevel.GetComponent<EndLevelUI>().txtEnemiesValue.text);

        // The end-of-level screen's continue button.
        ui.OpenSelectPower();
        // Four seconds let the pick screen open; with the book the first pick is free, so Acquire
        // is shown and Buy is hidden.
        EngineLoop.Run(4f);
        Assert.True(select.btAcquire.activeSelf);
        Assert.False(select.btBuy.gameObject.activeSelf);
        select.SelectPower(1);
        // The Acquire button.
        select.AcquirePower();
        // The free pick brings the power count to two and leaves the 250 gold untouched.
        Assert.Equal(2, inventory.GetAllPowers().Length);
        Assert.Equal(250, player.GetNGold());
        Assert.True(ui.cnvRewardPower.activeSelf);

        // The reward card's button: the book's second pick, paid.
        ui.CloseReward();
        EngineLoop.Run(4f);
        Assert.True(ui.cnvSelectPower.activeSelf);
        Assert.False(select.btAcquire.activeSelf);
        // The second pick costs prices[1] = 200, which 250 gold covers; buying it leaves 250 − 200
        // = 50.
        Assert.True(select.btBuy.interactable);
        select.SelectPower(0);
        select.btBuy.onClick.Invoke();
        Assert.Equal(3, inventory.GetAllPowers().Length);
        Assert.Equal(50, player.GetNGold());
        // After the paid pick, closing the reward leads to the save screen rather than to another
        // pick.
        ui.CloseReward();
        Assert.True(ui.cnvSaveGame.activeSelf);

        // The save screen's Save button.
        ui.GetComponent<RunSaveManager>().SaveAndQuit();
        // The saved run holds the new level, 2, and the three powers.
        RunData run = SaveManager.Instance.saveData.runData;
        Assert.True(SaveManager.Instance.saveData.isRunSaved);
        Assert.Equal(2, run.Level);
        Assert.Equal(3, run.Powers.Length);
        NoExceptions();
    }

    [Fact]
    public void WithTheBookOfLegendsASecondPickDiscardedLeavesTheNextLevelBothPicks()
    {
        BuildRun(book: true);
        // The first pick is taken free and its reward closed, which opens the second pick.
        ui.OpenSelectPower();
        EngineLoop.Run(4f);
        select.SelectPower(1);
        select.AcquirePower();
        ui.CloseReward();
        EngineLoop.Run(4f);
        // The second pick's cancel button.
        select.CancelAndStartNewLvl();
        Assert.True(ui.cnvSaveGame.activeSelf);

        // The next level's pick: free again, and followed by a second one.
        ui.OpenSelectPower();
        EngineLoop.Run(4f);
        Assert.True(select.btAcquire.activeSelf);
        select.SelectPower(0);
        select.AcquirePower();
        ui.CloseReward();
        // After the next level's free pick, the pick screen opens again for its second pick.
        Assert.True(ui.cnvSelectPower.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void DeathOffersTheReviveAdOnceThenTheEndScreenOpensRunStatsThatScoreAndBankTheRun()
    {
        BuildRun();
        // Each coin is worth 2 points, so the 40 gold gives the final score of 80 checked below.
        scoreData.scoreForCoin = 2;
        player.AddGold(40, false);
        RevivirUI revive = ui.cnvRevivir.GetComponent<RevivirUI>();

        // A 5000-point hit kills the player; three seconds later the revive screen offers only the
        // ad.
        player.ReceiveDamage(5000, 1);
        EngineLoop.Run(3f);
        Assert.True(ui.cnvRevivir.activeSelf);
        Assert.True(revive.buttonVideo.GetComponent<Button>().interactable);
        Assert.False(revive.buttonRevive.activeSelf);
        // Watching the ad revives the player at full life within a second and returns the game to
        // State.Game.
        revive.WatchAddForRevive();
        EngineLoop.Run(1f);
        Assert.False(ui.cnvRevivir.activeSelf);
        Assert.Equal(State.Game, GameManager.Instance.GetState());
        Assert.Equal(player.statsTemp.maxLife, player.GetLife());

        EngineLoop.Run(3f);
        // The second death gets no revive screen, since the revive was used; the end screen opens
        // and, six seconds on, the run stats show 80, which becomes the score record while the 40
        // gold is banked and one death is counted.
        player.ReceiveDamage(5000, 1);
        EngineLoop.Run(2f);
        Assert.False(ui.cnvRevivir.activeSelf);
        Assert.True(ui.cnvEndGame.activeSelf);
        EngineLoop.Run(6f);
        Assert.True(ui.cnvRunStats.activeSelf);
        Assert.Equal("80", ui.cnvRunStats.GetComponent<RunStatsUI>().txtFinalScoreValue.text);
        SaveData save = SaveManager.Instance.saveData;
        Assert.Equal(80, save.globalStats.ScoreRecord);
        Assert.Equal(40, save.Gold);
        Assert.Equal(1, save.globalStats.DieTimes);
        NoExceptions();
    }

    [Fact]
    public void AThreeFingerSkipShowsTheWholeGoldOnTheLevelAndTheRunScreens()
    {
        BuildRun();
        player.AddGold(250, false);
        // Each screen is opened in turn; half a second after it opens, one frame with three
        // touches skips ahead, so the gold text starts with the whole 250.
        foreach (GameObject screen in new[] { ui.cnvEndLevel, ui.cnvRunStats })
        {
            screen.SetActive(true);
            EngineLoop.Run(0.5f);
            Input.SetTouches(new Touch(), new Touch(), new Touch());
            EngineLoop.Step();
            Input.SetTouches();
            TextMeshProUGUI gold = screen == ui.cnvEndLevel ? screen.GetComponent<EndLevelUI>().txtGold : screen.GetComponent<RunStatsUI>().txtGold;
            Assert.StartsWith("250", gold.text);
            screen.SetActive(false);
        }
        NoExceptions();
    }

    [Fact]
    public void OnANormalLevelTheRunStatsAnimateThePrestigeTierAndBonusThatTheScoreCounts()
    {
        BuildRun();
        // Prestige 3 with 100 points per prestige: after 0.3 seconds the run stats show the sprite
        // at index 2 and a bonus of "+200".
        SaveManager.Instance.saveData.Prestige = 3;
        scoreData.scoreForPrestige = 100;
        // Six distinct sprites, so the sprite picked for the tier can be checked by reference.
        ui.spritesPrestiges = Enumerable.Range(0, 6).Select(i => Sprite.Create(null, default, default, 1)).ToArray();
        RunStatsUI runStats = ui.cnvRunStats.GetComponent<RunStatsUI>();
        ui.cnvRunStats.SetActive(true);
        EngineLoop.Run(0.3f);
        Assert.Same(ui.spritesPrestiges[2], runStats.imgPrestige.sprite);
        Assert.Equal("+200", runStats.txtPlusScore[0].text);
        NoExceptions();
    }

    [Fact]
    public void TheBossDoorTurnsItsLockDrawsItsBarsAndOpensBeforeTheLevelEnds()
    {
        BuildRun();
        EndLevelDoor door = Make<EndLevelDoor>();
        // isLvlDoor false makes this the boss door; its four bars are set before Wire, so Wire
        // keeps them.
        door.isLvlDoor = false;
        door.gameObject.AddComponent<AudioSource>();
        door.doorBars = new GameObject("Bars");
        for (int i = 0; i < 4; i++) new GameObject("Bar").transform.SetParent(door.doorBars.transform, false);
        Wire(door);
        EngineLoop.Step();

        EngineLoop.Send(door.gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Input.SetKey(KeyCode.H, true);
        EngineLoop.Run(3f);
        // After three seconds the first bar stands at x = −3 and the fourth at y = −3.25, to three
        // decimal places, and the level has still advanced to 2.
        Assert.Equal(-3f, door.doorBars.transform.GetChild(0).localPosition.x, 3);
        Assert.Equal(-3.25f, door.doorBars.transform.GetChild(3).localPosition.y, 3);
        Assert.Equal(2, GamePlayManager.Instance.GetLvl());
        Assert.True(ui.cnvEndLevel.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void WithTheVisionaryTheReviveScreenOffersADirectReviveInsteadOfTheAd()
    {
        BuildRun();
        // With the Visionary bought, the revive screen hides the ad and offers the revive button.
        SaveManager.Instance.saveData.VisionaryItemBought = true;
        RevivirUI revive = ui.cnvRevivir.GetComponent<RevivirUI>();
        player.ReceiveDamage(5000, 1);
        EngineLoop.Run(3f);
        Assert.False(revive.buttonVideo.activeSelf);
        Assert.True(revive.buttonRevive.GetComponent<Button>().interactable);
        // The revive button.
        revive.WatchAddForRevive_OK();
        Assert.False(ui.cnvRevivir.activeSelf);
        // The direct revive brings the player back and marks the run's revive as used.
        Assert.False(player.GetIsDead());
        Assert.True(GamePlayManager.Instance.GetHasUsedRevive());
        NoExceptions();
    }

    [Fact]
    public void WithoutAnItemEachPickCostsTheNextPriceOrAnAdAndTheVisionaryMakesEveryPickFree()
    {
        BuildRun();
        // Without an item the first pick costs prices[0] = 100, so 150 − 100 = 50 remains, and
        // closing the reward goes to the save screen.
        player.AddGold(150, false);
        ui.OpenSelectPower();
        EngineLoop.Run(4f);
        Assert.Equal("100", select.txtPrice.text);
        Assert.True(select.btBuy.interactable);
        Assert.False(select.btAcquire.activeSelf);
        select.SelectPower(2);
        select.btBuy.onClick.Invoke();
        Assert.Equal(50, player.GetNGold());
        ui.CloseReward();
        Assert.False(ui.cnvSelectPower.activeSelf);
        Assert.True(ui.cnvSaveGame.activeSelf);

        ui.OpenSelectPower();
        // The next pick costs 200, more than the 50 left, so Buy is disabled and the ad is
        // offered; the ad's pick makes three powers.
        Assert.Equal("200", select.txtPrice.text);
        Assert.False(select.btBuy.interactable);
        Assert.True(select.btVideo.activeSelf);
        select.SelectPower(0);
        select.WatchAddForPower();
        EngineLoop.Run(1f);
        Assert.Equal(3, inventory.GetAllPowers().Length);
        Assert.True(ui.cnvRewardPower.activeSelf);
        ui.CloseReward();

        // With the Visionary the pick is free: four powers, and still 50 gold.
        SaveManager.Instance.saveData.VisionaryItemBought = true;
        ui.OpenSelectPower();
        Assert.True(select.btAcquire.activeSelf);
        select.SelectPower(1);
        select.AcquirePower();
        Assert.Equal(4, inventory.GetAllPowers().Length);
        Assert.Equal(50, player.GetNGold());
        NoExceptions();
    }

    [Fact]
    public void FinalScoreSumsKillsCoinsPowersMedalsCappedPrestigeAndALiveBossTimesTheLevelFactor()
    {
        BuildRun();
        scoreData.scoreForEnemyKilled = 10;
        scoreData.scoreForCoin = 1;
        scoreData.scoreForPower = 100;
        scoreData.scoreForLevelMedal = 1000;
        scoreData.scoreForPrestige = 10000;
        scoreData.scoreForBoss = 100000;
        StatsManager.Instance.AddEnemyKilled();
        StatsManager.Instance.AddEnemyKilled();
        player.AddGold(5, false);
        inventory.AddTalent((Talent)Load("Ghostfire"));
        StatsManager.Instance.AddLevelMedal(1);
        SaveManager.Instance.saveData.Prestige = 7;
        GamePlayManager.Instance.SetStage(2);
        GamePlayManager.Instance.SetLvl(2);
        // (20 + 5 + 100 + 1000 + 5 * 10000) at level 2-2, four levels in: x (1 + 4 * 0.3).
        Assert.Equal(112475, ScoreManager.Instance.CalculateFinalScore());

        // On the boss level a live boss adds 100000 before the factor: 112475 + 100000 × 2.2 =
        // 332475. Once the player dies the bonus is gone and the score is 112475 again.
        GamePlayManager.Instance.isBoosLvl = true;
        Assert.Equal(332475, ScoreManager.Instance.CalculateFinalScore());
        player.ReceiveDamage(5000, 1);
        Assert.Equal(112475, ScoreManager.Instance.CalculateFinalScore());
    }

    [Fact]
    public void FiveGoldMedalsInALevelWinItsLevelMedalOnceThoughASkipFollows()
    {
        BuildRun();
        // One enemy, room, chest and destructible, each found and taken, make every percentage
        // 100%, above the 0.9 gold line. One second of play is within the 20-second gold time, so
        // all five medals are gold.
        scoreData.maxTimeForMedal = 60;
        scoreData.maxTimeForSilver = 40;
        scoreData.maxTimeForGold = 20;
        scoreData.minPercentForMedal = 0.3f;
        scoreData.minPercentForSilver = 0.6f;
        scoreData.minPercentForGold = 0.9f;
        scoreData.medalsForLevelMedal = 5;
        StatsManager stats = StatsManager.Instance;
        stats.AddEnemyFound();
        stats.AddEnemyKilled();
        stats.AddRoomsAvailable(1);
        stats.AddRoomExplored();
        stats.AddChestsFound();
        stats.AddChestsOpened();
        stats.AddDestructibleFound(1);
        stats.AddDestructibleKilled();
        EngineLoop.Run(1f);

        // Completing the level shows the level medal for 5 of 5 golds and banks one gold time
        // medal and one level medal.
        GamePlayManager.Instance.LevelCompleted();
        EngineLoop.Run(5f);
        EndLevelUI end = ui.cnvEndLevel.GetComponent<EndLevelUI>();
        Assert.True(end.imgLvlMedal.activeSelf);
        Assert.Equal("5/5", end.textMedal.text);
        Assert.Equal(1, stats.GetMedals());
        SaveData save = SaveManager.Instance.saveData;
        Assert.Equal(1, save.globalStats.TimeGoldMedals);
        Assert.Equal(1, save.globalStats.LevelMedals);

        // A three-finger skip held for three frames grants the medal no more.
        Input.SetTouches(new Touch(), new Touch(), new Touch());
        for (int frame = 0; frame < 3; frame++) EngineLoop.Step();
        Input.SetTouches();
        Assert.True(end.imgLvlMedal.activeSelf);
        Assert.Equal(1, stats.GetMedals());
        Assert.Equal(1, save.globalStats.LevelMedals);
        NoExceptions();
    }

    [Fact]
    public void ThreeLevelsMakeAStageAndAfterTheNinthTheRunIsSavedAndTheBossSceneLoads()
    {
        BuildRun();
        GamePlayManager gameplay = GamePlayManager.Instance;
        // Finishing level 3 of stage 1 moves the run to stage 2, level 1 and flags a sprite
        // change.
        gameplay.SetLvl(3);
        gameplay.LevelCompleted();
        Assert.Equal(2, gameplay.GetStage());
        Assert.Equal(1, gameplay.GetLvl());
        Assert.True(gameplay.GetNeedToChangeSprites());

        gameplay.SetStage(3);
        gameplay.SetLvl(3);
        // Finishing level 3 of stage 3, the ninth level, makes the boss level and saves the run at
        // level 4; the boss scene is loaded on the next frame.
        gameplay.LevelCompleted();
        Assert.True(gameplay.GetIsBossLvl());
        Assert.True(SaveManager.Instance.saveData.isRunSaved);
        Assert.Equal(4, SaveManager.Instance.saveData.runData.Level);
        EngineLoop.Step();
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("04_BossScene").isLoaded);
        NoExceptions();
    }

    [Fact]
    public void KillingTheBossBanksItsRewardsOnceRaisesPrestigeAndVictoryLeadsToRunStats()
    {
        BuildRun();
        // The boss level's UI is built by hand: a victory screen with one trophy image, and run
        // stats with one score text. Wire then makes the generic window object, which is given a
        // ModalWindowUI.
        InGameBossUI boss = Make<InGameBossUI>();
        boss.selectedControls = ui.selectedControls;
        boss.cnvVictory = Canvas<VictoryUI>(v => v.thropy = new[] { Child<Image>(v.transform).gameObject }).gameObject;
        boss.cnvRunStats = Canvas<RunStatsUI>(r => r.txtPlusScore = new[] { Child<Text>(r.transform) }).gameObject;
        Wire(boss);
        ModalWindowUI window = Wire(boss.cnvcnvGenericWindow.AddComponent<ModalWindowUI>());
        GamePlayManager.Instance.isBoosLvl = true;
        EngineLoop.Step();
        player.AddGold(100, false);
        // The pause's menu button, answered No.
        boss.SureToGoMenu();
        window.OpenNo();

        // Completing the boss level banks 80 gems, raises prestige to 1, counts one new game and
        // opens the victory screen, whose gold reads 10000 after two seconds.
        GamePlayManager.Instance.LevelBossCompleted();
        SaveData save = SaveManager.Instance.saveData;
        Assert.Equal(80, save.Gems);
        Assert.Equal(1, save.Prestige);
        Assert.Equal(1, save.NumNewGames);
        Assert.True(boss.cnvVictory.activeSelf);
        EngineLoop.Run(2f);
        Assert.Equal("10000 <sprite=0>", boss.cnvVictory.GetComponent<VictoryUI>().txtGold.text);

        // Closing the victory screen opens the run stats, which bank 100 + 10000 = 10100 gold and
        // one boss trophy.
        boss.cnvVictory.GetComponent<VictoryUI>().CloseVictoryScreen();
        EngineLoop.Run(3f);
        Assert.True(boss.cnvRunStats.activeSelf);
        Assert.Equal(10100, save.Gold);
        Assert.Equal(1, save.globalStats.BossTrophies);
        // The run stats' continue button: the run was banked once, when they opened.
        boss.OpenMenu();
        Assert.Equal(10100, save.globalStats.GoldCollected);
        NoExceptions();
    }

    /// The game scene's objects for a run at stage 1, level 1, already in play.
    void BuildRun(bool book = false)
    {
        Boot();
        SaveData save = SaveManager.Instance.saveData;
        save.HasPlayTutorial = save.TutorialSelectPower = true;
        save.BookOfLegendsItemBought = book;
        // The main menu's state, and its Play button's scene load.
        GameManager.Instance.SetState(State.Menu);
        Preloader.Instance.LoadSceneNow("02_Game");
        EngineLoop.Step();

        player = Player();
        inventory = player.GetComponent<InventoryManager>();
        inventory.allPowers = new[] { inventory.equippedSpell, Load("Ghostfire"), Load("Sangreal"), Load("AsLightAsAFeather"), Load("AdvancedMedicine"), Load("ArcaneRecovery") };

        ui = Make<InGameUI>();
        ui.gameObject.AddComponent<RunSaveManager>();
        // Wire never fills Camera fields, so the UI's camera is set here.
        ui.cameraInGame = Camera.main;
        ui.selectedControls = Resources.Load<Controls>("Controls");
        GameObject powerIcon = Make<Image>("imgPower").gameObject;
        // One image object serves as the power icon prefab for both the end-level and the run
        // stats screens.
        ui.cnvEndLevel = Canvas<EndLevelUI>(e =>
        {
            e.imgPowerPrefab = powerIcon;
            // A single array of three empty sprites serves all five medal kinds.
            e.timeMedalSprites = e.enemiesMedalSprites = e.roomsMedalSprites = e.chestsMedalSprites = e.destrucMedalSprites = new Sprite[3];
        }).gameObject;
        ui.cnvRunStats = Canvas<RunStatsUI>(r =>
        {
            r.imgPowerPrefab = powerIcon;
            r.txtPlusScore = new[] { Child<Text>(r.transform) };
        }).gameObject;
        ui.cnvRevivir = Canvas<RevivirUI>(r =>
        {
            r.cameraZoom = Camera.main.GetComponent<CameraZoom>();
            r.fadeImage = Child<Image>(r.transform).rectTransform;
            // The revive screen's three buttons sit under one holder, beside the fade image.
            Transform buttons = Child<RectTransform>(r.transform);
            r.buttonVideo = Child<Button>(buttons).gameObject;
            r.buttonRevive = Child<Button>(buttons).gameObject;
            r.buttonCancel = Child<Button>(buttons).gameObject;
        }).gameObject;
        ui.cnvEndGame = Canvas<EndGameUI>().gameObject;
        ui.cnvRewardPower = Canvas<RewardPowerUI>().gameObject;
        ui.cnvSaveGame = Canvas<SaveGameUI>().gameObject;
        select = Canvas<SelectPowerUI>();
        ui.cnvSelectPower = select.gameObject;
        // Prices 100 and then 200 are the first and second paid picks that the tests count on.
        select.prices = new[] { 100, 200 };
        // Three power buttons are built before Wire(select), each a CanvasGroup holding an image
        // and two TMP texts.
        select.btPower = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            select.btPower[i] = Child<CanvasGroup>(select.transform).gameObject;
            Child<Image>(select.btPower[i].transform);
            Child<TextMeshProUGUI>(select.btPower[i].transform);
            Child<TextMeshProUGUI>(select.btPower[i].transform);
        }
        Wire(select);
        // Wire made btBuy, so its click is tied to AcquirePower only here, letting tests buy
        // through onClick.
        select.btBuy.onClick.AddListener(select.AcquirePower);
        Child<Image>(select.btBuy.transform);
        Wire(ui);
        // btSpellEquiped exists only after Wire(ui), so its text holder and image are added
        // afterwards.
        Child<TextMeshProUGUI>(Child<RectTransform>(ui.btSpellEquiped.transform));
        Child<Image>(ui.btSpellEquiped.transform);

        GamePlayManager gameplay = Make<GamePlayManager>();
        gameplay.epicPotions = Wire(Make<EpicPotion>());
        // The score data is kept in a field so each test can set its scoring values after the
        // build.
        scoreData = ScriptableObject.CreateInstance<ScoreData>();
        Make<ScoreManager>().scoreData = scoreData;
        Make<StatsManager>();
        AudioPool();
        GameObject popup = new GameObject("Popup");
        popup.AddComponent<TextMeshPro>();
        GameObject particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>();
        PopUpEffectManager popups = Make<PopUpEffectManager>();
        // Set reaches the private pool arrays: five popup pools and 31 particle pools, each of one
        // object, which LoadPool then builds.
        Set(popups, "pools", Array.ConvertAll(new int[5], i => new EffectForPool { prefab = popup, poolSize = 1 }));
        Set(popups, "ps_pools", Array.ConvertAll(new int[31], i => new PS_EffectForPool { prefab = particles, poolSize = 1 }));
        popups.LoadPool();
        // The ads prefab: a canvas with its loading and error panels.
        GameObject ads = new GameObject("AdManager");
        Transform adCanvas = Child<Canvas>(ads.transform).transform;
        Child<Image>(adCanvas);
        Child<Image>(adCanvas);
        ads.AddComponent<AdManager>();

        // One frame lets the new managers and screens start before the game begins.
        EngineLoop.Step();
        // The map is generated and the entry animation ends.
        GameManager.Instance.InvokeOnGame();
        EngineLoop.Step();
    }

    static Power Load(string name)
    {
        return Resources.Load<Power>("GameData/Powers/" + name);
    }
}

/// The parts of the game's scenes and prefabs that these tests build.
static class GameParts
{
    /// The player as its prefab holds it, with the Fireball as its spell, and the main camera following it.
    public static PlayerManager Player()
    {
        Spell fireball = Resources.Load<Spell>("GameData/Powers/Fireball");
        GameObject p = new GameObject("Player") { tag = "Player" };
        Sword sword = new GameObject("Sword").AddComponent<Sword>();
        sword.transform.SetParent(p.transform, false);
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<BoxCollider2D>();
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<PushForce>();
        p.AddComponent<InvulnerableAnimation>();
        PlayerAnimations anims = p.AddComponent<PlayerAnimations>();
        // One PlayerAnimationsData serves both characters, with one idle sprite slot.
        anims.animationsDataSir = anims.animationsDataLady = ScriptableObject.CreateInstance<PlayerAnimationsData>();
        anims.animationsDataSir.idleSprites = new Sprite[1];
        anims.statMovementSpeed = ScriptableObject.CreateInstance<Stat_Special>();
        PlayerManager player = p.AddComponent<PlayerManager>();
        player.sword = sword;
        p.AddComponent<SpellManager>();
        // The touch controls' canvas: only the pressed direction and action are read.
        GameObject controls = new GameObject("Controls");
        controls.SetActive(false);
        player.customControls = controls.AddComponent<CustomControls>();
        InventoryManager inventory = p.AddComponent<InventoryManager>();
        inventory.equippedSpell = fireball;
        // The Fireball is both the equipped spell and the only acquired spell.
        inventory.acquiredSpells = new[] { fireball };

        // Tagged MainCamera, so Camera.main, which BuildRun reads, finds this camera; its
        // controller and zoom both follow the player.
        GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>().player = p.transform;
        cam.AddComponent<CameraZoom>().target = p;
        return player;
    }

    /// The sound effects' pool, one source for each sound, as the audio prefab holds it.
    public static void AudioPool()
    {
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>();
        GameObject sounds = new GameObject("AudioPoolManager");
        // The pool gets its entries and autoload while inactive and is activated only afterwards,
        // so whatever runs at activation sees the full pool list.
        sounds.SetActive(false);
        AudioPoolManager pool = sounds.AddComponent<AudioPoolManager>();
        pool.autoload = true;
        // One pool entry per EnumAudios name, each of size 1 and all sharing the one-source Sound
        // prefab.
        Set(pool, "pools", Array.ConvertAll(Enum.GetNames(typeof(EnumAudios)), n => new AudioForPool { name = n, prefab = sound, poolSize = 1 }));
        sounds.SetActive(true);
    }

    public static void Set(object target, string field, object value)
    {
        // GetField here finds only non-public instance fields; for a wrong or public name it
        // returns null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// An inactive canvas holding the screen's component, its fields wired as the prefab holds them.
    public static T Canvas<T>(System.Action<T> set = null) where T : MonoBehaviour
    {
        GameObject canvas = new GameObject(typeof(T).Name);
        // The canvas starts inactive, and set runs before Wire, so the fields set assigns are kept
        // and only the rest are filled.
        canvas.SetActive(false);
        canvas.AddComponent<CanvasGroup>();
        T screen = canvas.AddComponent<T>();
        set?.Invoke(screen);
        return Wire(screen);
    }

    /// A UI child (with a CanvasGroup, as the screens' elements fade) holding the given component.
    public static T Child<T>(Transform parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent, false);
        go.AddComponent<CanvasGroup>();
        // For T = CanvasGroup, the component just added is returned rather than a second one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// Fills each empty field of an engine or UI type with a child object holding it, as the prefab holds it.
    public static T Wire<T>(T mb) where T : MonoBehaviour
    {
        // Child is fetched by reflection because each field's type is known only at run time.
        MethodInfo child = typeof(GameParts).GetMethod("Child");
        foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            string ns = t.Namespace ?? "";
            // A field already holding an object, or typed outside UnityEngine and TMPro, is
            // skipped. Arrays of engine types pass this test but reach neither branch below.
            if (f.GetValue(mb) as UnityEngine.Object != null || !(ns.StartsWith("UnityEngine") || ns == "TMPro")) continue;
            // A GameObject field gets a child holding an Image; Component fields other than Camera
            // get a child holding their own type.
            if (t == typeof(GameObject)) f.SetValue(mb, Child<Image>(mb.transform).gameObject);
            else if (typeof(Component).IsAssignableFrom(t) && t != typeof(Camera))
                f.SetValue(mb, child.MakeGenericMethod(t).Invoke(null, new object[] { mb.transform }));
        }
        return mb;
    }
}
