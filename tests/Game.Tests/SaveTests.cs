/*
 * Tests for saving: the run save written by save-and-quit and restored once by the menu's
 * Continue, the run save dropped on going on or at the end of a run, the save reset and local and
 * cloud saving. Each test reads save.json back from disk to see what was written. SettingsSaveTest
 * builds the menu, the player with its controls and the game scene by hand, wiring their
 * GameObject fields with FillObjects. StartRun and EnterDungeon load the game scene and raise the
 * game event.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// Saving locally and to the cloud, the run save and its resume, the save reset.
public class SaveTests : SettingsSaveTest
{
    [Fact]
    public void SaveAndQuitReturnsToTheMenuWhichResumesTheRunOnceWithItsPowersAndChests()
    {
        GameScene game = StartRun();
        // Gold, life, mana, level, a talent and the chest counts are changed so that each can be
        // checked after the resume.
        game.player.AddGold(250);
        game.player.SetLife(7);
        game.player.SetMana(3);
        game.gamePlay.SetLvl(2);
        game.player.GetComponent<InventoryManager>().AddTalent(Resources.Load<Talent>("GameData/Powers/TheRunner"));
        StatsManager.Instance.AddChestsFound();
        StatsManager.Instance.AddChestsOpened();

        game.runSave.SaveAndQuit();
        EngineLoop.Step();
        // Save-and-quit marks the run saved in the file and loads the main menu.
        Assert.True(SavedFile().isRunSaved);
        Assert.True(SceneManager.GetSceneByName("01_MainMenu").isLoaded);
        UIMenuManager menu = BuildMenu();
        EngineLoop.Step();
        // With a saved run, the play button reads Continue and the tavern is hidden.
        Assert.Equal("Continue", menu.txtBttPlay.text);
        Assert.False(menu.btTavern.activeSelf);

        menu.OpenPlay();
        EngineLoop.Run(1f);
        Assert.True(SceneManager.GetSceneByName("02_Game").isLoaded);
        // The game scene is rebuilt, and the game event restores the saved run into it.
        game = EnterDungeon();
        Assert.Equal(250, game.player.GetNGold());
        Assert.Equal(7, game.player.GetLife());
        Assert.Equal(3, game.player.GetMana());
        Assert.Equal(2, game.gamePlay.GetLvl());
        Power[] powers = game.player.GetComponent<InventoryManager>().GetAllPowers();
        // The powers come back in order: the starting Fireball, then TheRunner.
        Assert.Equal(new[] { PowerType.Fireball, PowerType.TheRunner }, System.Array.ConvertAll(powers, p => p.type));
        Assert.Equal((1, 1), (StatsManager.Instance.GetChestsFound(), StatsManager.Instance.GetChestsOpened()));
        // Restoring the run clears the flag, so the run is restored only once.
        Assert.False(SavedFile().isRunSaved);

        // Back in play after a revive, the run is not restored again.
        game.player.AddGold(5);
        GameManager.Instance.SetState(State.EndGame);
        GameManager.Instance.InvokeOnGame();
        // Gold stays at 255 rather than going back to the saved 250.
        Assert.Equal(255, game.player.GetNGold());
        NoExceptions();
    }

    [Fact]
    public void TheRunSaveIsDroppedWhenThePlayerGoesOnOrTheRunEnds()
    {
        GameScene game = StartRun();

        game.runSave.SaveRun();
        Assert.True(SavedFile().isRunSaved);
        game.ui.CloseSaveGame();
        // Closing the save dialogue drops the run save.
        Assert.False(SavedFile().isRunSaved);

        GameManager.Instance.InvokeOnGame();
        game.runSave.SaveRun();
        // The end of the run drops the run save as well.
        GameManager.Instance.InvokeOnEndGame();
        Assert.False(SavedFile().isRunSaved);
        NoExceptions();
    }

    [Fact]
    public void ResetSaveWritesANewSaveAndDropsThePreloadedGame()
    {
        Directory.CreateDirectory(dataPath);
        // A save with gold and the tutorial done, written before Boot reads it.
        File.WriteAllText(SaveFile, JsonUtility.ToJson(new SaveData { Gold = 500, HasPlayTutorial = true }));
        Boot();
        // Boot has preloaded the game scene, and the reset must undo it, where the result is −1.
        Assert.Equal(1, Preloader.Instance.IsScenePreloaded("02_Game"));
        ResetSaveGame reset = Make<ResetSaveGame>();
        reset.window = Make<ModalWindowUI>("cnvResetWindow");
        reset.window.gameObject.SetActive(false);

        reset.OpenWindow();
        Assert.True(reset.window.gameObject.activeSelf);
        // Confirming writes a fresh save to disk and memory, drops the preloaded scene and closes
        // the window.
        reset.window.OpenYes();
        SaveData saved = SavedFile();
        Assert.Equal(0, saved.Gold);
        Assert.False(saved.HasPlayTutorial);
        Assert.Equal(0, SaveManager.Instance.saveData.Gold);
        Assert.Equal(-1, Preloader.Instance.IsScenePreloaded("02_Game"));
        Assert.False(reset.window.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void SaveCloudSavesLocallyAndToTheCloudOnlyWhenSignedIn()
    {
        // The dictionary the saved-game client writes into, keyed by file name.
        Dictionary<string, byte[]> cloud = Get<Dictionary<string, byte[]>>(PlayGamesPlatform.Instance.SavedGame, "files");
        SaveManager save = Make<SaveManager>();
        save.saveData.Gold = 42;

        // Not signed in: the save goes only to disk.
        save.SaveCloud(false);
        Assert.Equal(42, SavedFile().Gold);
        Assert.Empty(cloud);

        // With true, the user gets signed in and the save is uploaded under "save".
        save.SaveCloud(true);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(42, JsonUtility.FromJson<SaveData>(Encoding.UTF8.GetString(cloud["save"])).Gold);
        save.saveData.Gold = 43;
        // Once signed in, a save with false still uploads.
        save.SaveCloud(false);
        Assert.Equal(43, JsonUtility.FromJson<SaveData>(Encoding.UTF8.GetString(cloud["save"])).Gold);
        NoExceptions();
    }

    /// A run past the tutorial, started from the menu.
    GameScene StartRun()
    {
        Boot();
        // The tutorial is marked done and the state set to Menu before entering, so the run starts
        // past the tutorial.
        SaveManager.Instance.saveData.HasPlayTutorial = true;
        GameManager.Instance.SetState(State.Menu);
        return EnterDungeon();
    }

    /// The game scene loads, and the map loader puts the player in the dungeon.
    static GameScene EnterDungeon()
    {
        GameScene game = BuildGame();
        // One step to start the scene, the game event, and one more step for what it starts.
        EngineLoop.Step();
        GameManager.Instance.InvokeOnGame();
        EngineLoop.Step();
        return game;
    }

    string SaveFile { get { return Path.Combine(dataPath, "save.json"); } }

    /// <summary>
    /// Reads the file from disk on each call, so a check sees what was last written.
    /// </summary>
    SaveData SavedFile()
    {
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFile));
    }
}

/// The scene objects that the settings and save tests build, as the scenes and prefabs hold them.
public abstract class SettingsSaveTest : GameTest
{
    /// <summary>
    /// The managers of a built game scene that the tests use.
    /// </summary>
    protected class GameScene
    {
        public GamePlayManager gamePlay;
        public PlayerManager player;
        public InGameUI ui;
        public RunSaveManager runSave;
    }

    /// Sets every GameObject field left empty to a new inactive object, as a scene wires its canvases.
    protected static void FillObjects(Component component)
    {
        // GetFields returns public fields only, so private GameObject fields are left empty.
        // Fields already set are kept, and every new object starts inactive.
        foreach (FieldInfo f in component.GetType().GetFields())
        {
            if (f.FieldType != typeof(GameObject) || f.GetValue(component) != null) continue;
            GameObject go = new GameObject(f.Name);
            go.SetActive(false);
            f.SetValue(component, go);
        }
    }

    /// The main menu's UIMenuManager with its canvases; Start runs at the next frame.
    protected static UIMenuManager BuildMenu()
    {
        // A changelog panel the menu code expects on GameManager.
        GameManager.Instance.changelogPanel = new GameObject("pnlChangelog");
        GameObject go = new GameObject("UIMenuManager");
        go.AddComponent<Offers>();
        UIMenuManager menu = go.AddComponent<UIMenuManager>();
        // Only GameObject fields are filled here; the text and image fields are set right after.
        FillObjects(menu);
        menu.txtBttPlay = Make<TextMeshProUGUI>("txtBttPlay");
        menu.txtVersion = Make<TextMeshProUGUI>("txtVersion");
        menu.fadeImage = Make<Image>("imgFade");
        return menu;
    }

    /// On-screen controls: a panel of six buttons, the fourth being the down button.
    protected static T BuildControls<T, TButton>() where T : Component where TButton : Component
    {
        // A Full HD panel; its six children become the control buttons.
        T controls = new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>();
        ((RectTransform)controls.transform).sizeDelta = new Vector2(1920, 1080);
        TButton[] buttons = new TButton[6];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = new GameObject("Button" + i, typeof(RectTransform)).AddComponent<TButton>();
            buttons[i].transform.parent = controls.transform;
        }
        // T must have a public field named buttons; otherwise GetField returns null and this line
        // throws.
        typeof(T).GetField("buttons").SetValue(controls, buttons);
        return controls;
    }

    /// The player prefab: body, sword, inventory with the starting Fireball, and the touch controls.
    protected static PlayerManager BuildPlayer(bool inTesting)
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        // The body with its collider, push force and invulnerable animation.
        GameObject go = new GameObject("Player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(PushForce), typeof(InvulnerableAnimation));
        PlayerManager player = go.AddComponent<PlayerManager>();
        // The game scene passes false.
        player.inTesting = inTesting;
        player.sword = new GameObject("Sword", typeof(BoxCollider2D)).AddComponent<Sword>();
        player.sword.transform.parent = go.transform;
        InventoryManager inventory = go.AddComponent<InventoryManager>();
        Spell fireball = Resources.Load<Spell>("GameData/Powers/Fireball");
        inventory.acquiredSpells = new[] { fireball };
        inventory.equippedSpell = fireball;
        // The touch controls as BuildControls makes them.
        player.customControls = BuildControls<CustomControls, CustomControlButton>();
        return player;
    }

    /// The game scene (02_Game) as far as a run and its save go.
    protected static GameScene BuildGame()
    {
        GameScene scene = new GameScene();
        scene.gamePlay = Make<GamePlayManager>();
        Make<StatsManager>();
        EpicPotion potion = Make<EpicPotion>();
        potion.txtPotions = Make<TextMeshProUGUI>("txtPotions");
        potion.slider = Make<Slider>("sliderPotions");
        // The epic potion gets its text and slider before GamePlayManager holds it.
        scene.gamePlay.epicPotions = potion;
        scene.player = BuildPlayer(false);

        scene.ui = Make<InGameUI>();
        // RunSaveManager shares the HUD's object.
        scene.runSave = scene.ui.gameObject.AddComponent<RunSaveManager>();
        scene.ui.cameraInGame = Camera.main;
        scene.ui.selectedControls = Resources.Load<Controls>("Controls");
        // Child 0 holds the cost image with its text, and child 1 the icon.
        GameObject spellButton = new GameObject("btSpellEquiped");
        GameObject cost = new GameObject("imgCost", typeof(RectTransform));
        cost.transform.parent = spellButton.transform;
        Make<TextMeshProUGUI>("txtCost").transform.parent = cost.transform;
        Make<Image>("imgIcon").transform.parent = spellButton.transform;
        scene.ui.btSpellEquiped = spellButton;
        // The spell button is set before this, so it is kept; the end-level and run-stats canvases
        // used below are created here.
        FillObjects(scene.ui);
        EndLevelUI endLevel = scene.ui.cnvEndLevel.AddComponent<EndLevelUI>();
        endLevel.imgPowerPrefab = Make<Image>("imgPower").gameObject;
        endLevel.powersContent = new GameObject("powersContent").transform;
        RunStatsUI runStats = scene.ui.cnvRunStats.AddComponent<RunStatsUI>();
        // Run stats and end level share one power image prefab and one content transform.
        runStats.imgPowerPrefab = endLevel.imgPowerPrefab;
        runStats.powersContent = endLevel.powersContent;
        return scene;
    }
}
