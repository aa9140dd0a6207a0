/*
 * Runs the tutorials end to end. The in-game tutorial goes from the intro through the exit
 * trigger, hero naming and the fake upgrade tree to loading the game scene. Each other tutorial
 * type is checked for its first page and the flag it saves. A trigger-area hint is checked as it
 * fades. The Tutorial helper builds an inactive TutorialManager canvas whose pages all use the
 * "unlock" text key, and FakeTree builds the upgrade screen around a real Life stat and three fake
 * ones. Each page accepts a click only after a wait, so the tests run the loop for a second before
 * most clicks.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameParts;

/// The tutorial's steps, its end flags and the fake upgrade tree's first run.
public class TutorialTests : GameTest
{
    [Fact]
    public void TheTutorialRunsToItsExitThenItsStepsNameTheHeroUpgradeAStatAndStartTheFirstRun()
    {
        Boot();
        // The menu's Play button before the tutorial was played.
        GameManager.Instance.SetState(State.Game);
        // The tutorial scene is activated through the preloader, and the step lets the activation
        // complete.
        Preloader.Instance.ActivateScene("03_Tutorial");
        EngineLoop.Step();
        AudioPool();
        // The player's collider is added at the moment it enters the exit trigger.
        GameObject player = new GameObject("Player") { tag = "Player" };
        InitTutorial intro = Make<InitTutorial>();
        intro.canvasGroup = Make<CanvasGroup>("Intro");
        intro.text = Make<CanvasGroup>("IntroText");
        // The intro text starts fully transparent.
        intro.text.alpha = 0;
        EndTutorial exit = Make<EndTutorial>();
        exit.gameObject.AddComponent<BoxCollider2D>();
        exit.sprHandDown = new GameObject("Hand");
        // The in-game tutorial has five pages; the exit trigger's tutorial canvas is this one.
        TutorialManager tutorial = Tutorial(TutorialType.InGame, 5);
        exit.cnvTutorial = tutorial.gameObject;
        tutorial.fadeGroup = tutorial.gameObject.AddComponent<CanvasGroup>();
        HeroNameUI hero = Canvas<HeroNameUI>();
        tutorial.myHeroCanvas = hero.gameObject;
        FakeUpgradeTree tree = FakeTree(tutorial);
        tutorial.upgradeCanvas = tree.gameObject;

        EngineLoop.Run(2f);
        Assert.False(intro.canvasGroup.gameObject.activeSelf);
        // Entering the exit hides the player, shows the tutorial and puts the game in the menu
        // state.
        EngineLoop.Send(exit.gameObject, "OnTriggerEnter2D", player.AddComponent<BoxCollider2D>());
        Assert.False(player.activeSelf);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal(State.Menu, GameManager.Instance.GetState());
        EngineLoop.Run(1.5f);
        // After 1.5 s, the first page shows the text for its "unlock" key.
        Assert.True(tutorial.sections[0].tutorialSection.activeSelf);
        Assert.Equal("Unlock", tutorial.sections[0].textObject.text);

        // Two back-to-back clicks, with no wait between them, get only as far as page 1.
        tutorial.OnClickNext();
        tutorial.OnClickNext();
        Assert.True(tutorial.sections[1].tutorialSection.activeSelf);
        Assert.False(hero.gameObject.activeSelf);
        EngineLoop.Run(1f);
        // Clicking on page 1 hands over to the hero naming canvas and hides the tutorial.
        tutorial.OnClickNext();
        Assert.True(hero.gameObject.activeSelf);
        Assert.False(tutorial.gameObject.activeSelf);
        // The name typed in lower case appears upper-cased, with the Sir title, at the end of page
        // 2's text.
        hero.input.text = "ana";
        hero.OnNameDoneTutorial();
        tutorial.OnHeroDone();
        Assert.False(tutorial.sections[1].tutorialSection.activeSelf);
        Assert.EndsWith("<i>Sir ANA</i>", tutorial.sections[2].textObject.text);

        EngineLoop.Run(1f);
        // The click on page 2 opens the upgrade tree.
        tutorial.OnClickNext();
        Assert.True(tree.gameObject.activeSelf);
        EngineLoop.Run(1f);
        Assert.Equal(125, SaveManager.Instance.saveData.statsPermanents.maxLife);
        // Buying the first fake stat with coins leaves 10 fake gold and raises it to level 1. It
        // also unlocks Resistance, moves to page 4 and disables the coin button.
        tree.fakeStatsButtons[0].OnClick();
        tree.btUpgradeCoins.onClick.Invoke();
        Assert.Equal(10, tree.fakeGold);
        Assert.Equal(1, tree.fakeStatsButtons[0].statData.GetActualLevel());
        Assert.True(tree.fakeStatsButtons[1].statData.GetUnlocked());
        Assert.True(tutorial.sections[4].tutorialSection.activeSelf);
        Assert.False(tree.btUpgradeCoins.interactable);
        EngineLoop.Run(1f);
        // The last page's click closes the tutorial and writes the TutorialInGame flag to the save
        // file.
        tutorial.OnClickNext();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.True(JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json"))).TutorialInGame);

        tree.SureToGoToGame();
        // Confirming through the modal's Yes marks the tutorial as played and loads the game scene
        // within a second.
        tree.cnvKey.GetComponent<ModalWindowUI>().OpenYes();
        Assert.True(SaveManager.Instance.saveData.HasPlayTutorial);
        EngineLoop.Run(1f);
        Assert.True(SceneManager.GetSceneByName("02_Game").isLoaded);
        NoExceptions();
    }

    [Fact]
    public void EachTutorialOpensOnItsFirstPageAndSavesItsOwnFlagAfterItsLastPage()
    {
        Boot();
        SaveData save = SaveManager.Instance.saveData;
        save.HeroName = "ANA";
        // With isSir false, the pages address the hero as Lady ANA.
        save.isSir = false;
        // Each entry gives a tutorial type, the text its first page must show and a reader for the
        // flag it saves.
        var tutorials = new (TutorialType type, string firstPage, Func<SaveData, bool> done)[]
        {
            (TutorialType.Camp, "Welcome to the camp, <i>Lady ANA</i>! Here you can spend your gold to grow stronger.", s => s.TutorialCamp),
            (TutorialType.SecondSpell, "A second spell is yours, <i>Lady ANA</i>! Open the spell panel to choose which one to use.", s => s.TutorialSecondSpell),
            (TutorialType.SelectPower, "Unlock", s => s.TutorialSelectPower),
        };
        foreach (var (type, firstPage, done) in tutorials)
        {
            TutorialManager tutorial = Tutorial(type, 2);
            tutorial.gameObject.SetActive(true);
            Assert.True(tutorial.sections[0].tutorialSection.activeSelf);
            Assert.Equal(firstPage, tutorial.sections[0].textObject.text);
            EngineLoop.Run(1f);
            tutorial.OnClickNext();
            Assert.True(tutorial.sections[1].tutorialSection.activeSelf);
            // The flag is still unset in memory before the last page. It is then read from the
            // file after that page's click.
            Assert.False(done(save));
            EngineLoop.Run(1f);
            tutorial.OnClickNext();
            Assert.False(tutorial.gameObject.activeSelf);
            Assert.True(done(JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")))));
        }
        NoExceptions();
    }

    [Fact]
    public void AHintFadesInAfterItsWaitInTheAreaOutOnLeavingAndAtOnceOnLaterVisits()
    {
        Boot();
        TutorialText hint = Make<TutorialText>();
        hint.txt = new[] { Child<TextMeshPro>(hint.transform) };
        hint.spriteRenders = new[] { Child<SpriteRenderer>(hint.transform) };
        // The hint has one text and one sprite and waits 2 s before showing.
        hint.timeToShow = 2f;
        Collider2D player = new GameObject("Player") { tag = "Player" }.AddComponent<BoxCollider2D>();
        EngineLoop.Step();
        Assert.Equal(0f, hint.txt[0].alpha);

        EngineLoop.Send(hint.gameObject, "OnTriggerEnter2D", player);
        EngineLoop.Run(1.5f);
        // Still transparent at 1.5 s, because the 2 s wait has not passed. It is fully shown by 3
        // s.
        Assert.Equal(0f, hint.txt[0].alpha);
        EngineLoop.Run(1.5f);
        Assert.Equal(1f, hint.txt[0].alpha);
        Assert.Equal(Color.white, hint.spriteRenders[0].color);
        // Leaving the area fades the hint out within a second.
        EngineLoop.Send(hint.gameObject, "OnTriggerExit2D", player);
        EngineLoop.Run(1f);
        Assert.Equal(0f, hint.txt[0].alpha);
        EngineLoop.Send(hint.gameObject, "OnTriggerEnter2D", player);
        // On a later visit, the hint shows within 0.6 s, without the 2 s wait.
        EngineLoop.Run(0.6f);
        Assert.Equal(1f, hint.txt[0].alpha);
        NoExceptions();
    }

    /// A tutorial canvas with its sections, each a page with its block and text, inactive until shown.
    static TutorialManager Tutorial(TutorialType type, int pages)
    {
        GameObject canvas = new GameObject(type + "Tutorial");
        // The canvas is built inactive, so the tutorial starts only when a test or the exit
        // trigger activates it.
        canvas.SetActive(false);
        TutorialManager tutorial = canvas.AddComponent<TutorialManager>();
        tutorial.type = type;
        // A page accepts clicks 0.5 s after it shows; the tests wait 1 s to be clear of this.
        tutorial.timeUntilCanClick = 0.5f;
        tutorial.sections = new TutorialSection[pages];
        for (int i = 0; i < pages; i++)
        {
            // Every page uses the "unlock" key, so a page reads "Unlock" unless its tutorial type
            // sets its own first-page text.
            TutorialSection page = new TutorialSection { textKey = "unlock", containerSize = new Vector2(400, 200) };
            page.tutorialSection = Child<RectTransform>(canvas.transform).gameObject;
            // An inactive child is placed under each page's block.
            Child<RectTransform>(page.tutorialSection.transform).gameObject.SetActive(false);
            page.textObject = Child<TextMeshProUGUI>(page.tutorialSection.transform);
            page.textContainerRectTransform = page.textObject.rectTransform;
            // Each page's block image sits beside the pages under the canvas, and it is hidden
            // until the page shows.
            page.block = Child<Image>(canvas.transform).gameObject;
            page.tutorialSection.SetActive(false);
            page.block.SetActive(false);
            tutorial.sections[i] = page;
        }
        return tutorial;
    }

    /// The tutorial's upgrade screen with a Life stat that unlocks Resistance and Invulnerability.
    static FakeUpgradeTree FakeTree(TutorialManager tutorial)
    {
        GameObject canvas = new GameObject("FakeUpgrades");
        canvas.SetActive(false);
        FakeUpgradeTree tree = canvas.AddComponent<FakeUpgradeTree>();
        tree.tutorialManager = tutorial;
        // The real Life stat, whose saved level the tree writes into the permanent stats.
        tree.statsObjects = new[] { StatAsset<Stat>(StatType.Life, true) };
        Stat[] fake = { StatAsset<Stat>(StatType.Life, true), StatAsset<Stat>(StatType.Resistance, false), StatAsset<Stat>(StatType.InvulnerabilityTime, false) };
        // Levelling Life unlocks both Resistance and Invulnerability.
        fake[0].statsToUnlock = new[] { fake[1], fake[2] };
        tree.fakeStatsButtons = Array.ConvertAll(fake, s =>
        {
            GameObject button = Child<Image>(canvas.transform).gameObject;
            // The button stays inactive while its stat and tree are set, so its Awake sees them
            // when it is activated.
            button.SetActive(false);
            FakeUpgradeStat stat = button.AddComponent<FakeUpgradeStat>();
            stat.statData = s;
            stat._upgradesUI = tree;
            button.SetActive(true);
            return Wire(stat);
        });
        tree.pnlUpgradeData = Child<Image>(canvas.transform).gameObject;
        // The upgrade data panel gets five images.
        for (int i = 0; i < 5; i++) Child<Image>(tree.pnlUpgradeData.transform);
        tree.pnlDetails = Child<RectTransform>(canvas.transform);
        Child<Image>(tree.pnlDetails);
        Child<TextMeshProUGUI>(tree.pnlDetails);
        tree.cnvKey = Child<ModalWindowUI>(canvas.transform).gameObject;
        Wire(tree.cnvKey.GetComponent<ModalWindowUI>());
        Wire(tree);
        // The coin and gem buttons each get an image holding a text.
        Child<TextMeshProUGUI>(Child<Image>(tree.btUpgradeCoins.transform).transform);
        Child<TextMeshProUGUI>(Child<Image>(tree.btUpgradeGems.transform).transform);
        return tree;
    }

    static T StatAsset<T>(StatType type, bool unlocked) where T : Stat
    {
        // Every stat built here shares the same numbers: 10 levels, a cost of 50 rising by 25 per
        // level, and a stat of 100 with steps of 25 up to 500.
        T stat = ScriptableObject.CreateInstance<T>();
        stat.statType = type;
        stat.unlockedOnStart = unlocked;
        stat.maxLevels = 10;
        stat.initialCost = 50;
        stat.costPerLevel = 25;
        stat.skillUpgrade = 25;
        stat.initialStat = 100;
        stat.maxStat = 500;
        return stat;
    }
}
