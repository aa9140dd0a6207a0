/*
 * Exercises the settings through the menu's language and controls choice panels, the custom
 * controls editor scene, the options toggles and the audio pool, then checks the results. Most
 * checks read save.json back from disk, and some boot a second time after resetting the engine
 * loop to see the saved options applied again. The helpers at the end build the scene pieces each
 * test needs. BuildChoice adds a highlight and a column of buttons to a menu panel, BuildToggle
 * sets one flag on a toggle's sprite swap, and BuildEditor links the editing panel and the test
 * panel under one EditorControlsUI.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The language, the controls (presets and the custom layout editor), music, sound
/// and the battery saver.
public class SettingsTests : SettingsSaveTest
{
    [Fact]
    public void SpanishChosenInTheLanguagePanelShowsSpanishTextsAfterTheNextBoot()
    {
        Boot();
        UIMenuManager menu = BuildMenu();
        // The step lets the new menu run before the choice component is added to its language
        // panel.
        EngineLoop.Step();
        LanguageSelectionUI language = BuildChoice<LanguageSelectionUI>(menu.pnlLanguage, 3);
        menu.OpenOptions();
        menu.OpenLanguage();

        // Index 1 is the Spanish entry, as the saved language shows. Choosing it moves the
        // highlight onto that button's anchored position, which is (0, -150).
        language.SelectControls(1);
        Assert.Equal(language.buttonsControls[1].anchoredPosition, language.selection.anchoredPosition);
        // Closing the panel writes the choice to disk and returns the menu to the options state.
        language.Close();
        Assert.Equal(MenuState.Options, menu.menuState);
        Assert.Equal("Spanish", SavedFile().language);

        // After the reset and a fresh boot, the rebuilt menu's Play label comes from the saved
        // language.
        EngineLoop.Reset();
        Boot();
        menu = BuildMenu();
        EngineLoop.Step();
        Assert.Equal("Jugar", menu.txtBttPlay.text);
        NoExceptions();
    }

    [Fact]
    public void ControlsPresetCustomLayoutSoundAndBatterySaverAreAppliedAndSaved()
    {
        Boot();
        UIMenuManager menu = BuildMenu();
        EngineLoop.Step();
        ControlsSelectionUI choice = BuildChoice<ControlsSelectionUI>(menu.pnlControls, 5);
        menu.OpenControls();
        // Preset 2 is saved only once the panel is left through OpenBack, and it carries a scale
        // of 1.25.
        choice.SelectControls(2);
        choice.OpenBack();
        Assert.Equal(2, SavedFile().controlsSelectedID);
        Assert.Equal(1.25f, SavedFile().controlsData.scale);

        menu.OpenControls();
        choice.EditCustomControls();
        // The step lets the scene load finish before the editor's parts are built into it.
        EngineLoop.Step();
        Assert.True(SceneManager.GetSceneByName("05_EditControls").isLoaded);
        EditorScene scene = BuildEditor();
        EngineLoop.Step();
        CustomControlsEditor editor = scene.editor;
        // The editor opens on preset 2's layout: button 0 sits at (1675, 250), and the slider
        // value 0.5 stands for the preset's 1.25 scale.
        Assert.Equal(new Vector3(1675, 250, 0), editor.buttons[0].transform.localPosition);
        Assert.Equal(0.5f, editor.slider.value);
        // The press at (1680, 240) lands near button 0 and picks it. Dragged and released at
        // (1010, 512), the button is saved at (1000, 500).
        Press(editor, 1680, 240);
        editor.OnDrag(new PointerEventData { position = new Vector2(1010, 512) });
        editor.OnPointerUp(new PointerEventData { position = new Vector2(1010, 512) });
        // A slider value of 1 gives a saved scale of 2.
        editor.ChangeRange(1f);
        editor.ApplyControls();
        Assert.Equal(new Vector2(1000, 500), SavedFile().controlsData.positions[0]);
        Assert.Equal(2f, SavedFile().controlsData.scale);
        // The test panel takes the applied layout, with the scale on all three axes.
        scene.ui.StartTesting();
        Assert.Equal(new Vector3(1000, 500, 0), scene.test.buttons[0].transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), scene.test.buttons[0].transform.localScale);
        scene.ui.StopTesting();
        scene.ui.GoBackToMenu();
        EngineLoop.Step();
        // A preset chosen after the edit leaves the edited layout for the custom scheme.
        menu.OpenControls();
        choice.SelectControls(1);
        choice.SelectControls(4);
        // This checks the in-memory save data, not the file.
        Assert.Equal(new Vector2(1000, 500), SaveManager.Instance.saveData.controlsData.positions[0]);

        // Each toggle drives a different option through the flag its swap component gets.
        Toggle music = BuildToggle("isMusic"), sound = BuildToggle("isSound"), battery = BuildToggle("isBatterySaver");
        EngineLoop.Step();
        music.isOn = false;
        sound.isOn = false;
        battery.isOn = true;
        // An option switched off sets its mixer volume to -80. The battery saver caps the frame
        // rate at 30.
        Assert.Equal(-80f, Mixer("MusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));
        Assert.Equal(30, Application.targetFrameRate);
        SaveData saved = SavedFile();
        Assert.False(saved.MusicOn || saved.SoundOn);
        Assert.True(saved.BatterySaverOn);

        // A new process starts at the platform's frame rate; the load applies the saved options.
        EngineLoop.Reset();
        Boot();
        // The frame rate and both mixer volumes come back from the save during boot, before any
        // menu is built.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(-80f, Mixer("MusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));
        NoExceptions();
    }

    [Fact]
    public void LanguagePanelOpensOnTheSavedLanguage()
    {
        Boot();
        // The saved language is changed before the menu is built, so the panel opens on it.
        SaveManager.Instance.saveData.language = "Russian";
        UIMenuManager menu = BuildMenu();
        EngineLoop.Step();
        LanguageSelectionUI language = BuildChoice<LanguageSelectionUI>(menu.pnlLanguage, 3);
        menu.OpenLanguage();
        // Index 2 is the Russian entry. The highlight copies both position and size, and each test
        // button has its own width, so the match identifies exactly one button.
        Assert.Equal(language.buttonsControls[2].anchoredPosition, language.selection.anchoredPosition);
        Assert.Equal(language.buttonsControls[2].sizeDelta, language.selection.sizeDelta);
        NoExceptions();
    }

    [Fact]
    public void SceneTextsTakeTheirKeysValueAndKeepTheirOwnForAnUnknownKey()
    {
        Boot();
        // Three kinds of text component, each with its own localizing component, are checked in
        // one pass.
        Text resume = Make<Text>("txtResume");
        resume.gameObject.AddComponent<LocalizedText>().key = "resume";
        TextMeshPro level = Make<TextMeshPro>("txtLevel");
        level.gameObject.AddComponent<LocalizedTextMeshPro>().key = "lv";
        TextMeshProUGUI unknown = Make<TextMeshProUGUI>("txtUnknown");
        unknown.text = "Scene text";
        unknown.gameObject.AddComponent<LocalizedTextMeshProUGUI>().key = "no_such_key";
        EngineLoop.Step();
        Assert.Equal("Continue", resume.text);
        Assert.Equal("Lv.", level.text);
        // A key with no entry leaves the text that the scene set.
        Assert.Equal("Scene text", unknown.text);
        NoExceptions();
    }

    [Fact]
    public void CustomSlotKeepsTheEditedLayoutAndThePanelOpensOnTheSavedChoice()
    {
        Boot();
        // The custom layout is six zero positions with a 1.5 scale, saved under ID 1.
        ControlsData custom = new ControlsData(1.5f, new Vector2[6]);
        SaveManager.Instance.saveData.controlsData = custom;
        SaveManager.Instance.saveData.controlsSelectedID = 1;
        UIMenuManager menu = BuildMenu();
        EngineLoop.Step();
        ControlsSelectionUI choice = BuildChoice<ControlsSelectionUI>(menu.pnlControls, 5);
        menu.OpenControls();
        Assert.Equal(choice.buttonsControls[1].anchoredPosition, choice.selection.anchoredPosition);

        choice.SelectControls(4);
        // Assert.Same checks that choosing slot 4 keeps the very same layout object, rather than
        // replacing it with preset data.
        Assert.Same(custom, SaveManager.Instance.saveData.controlsData);
        Assert.Equal(4, SaveManager.Instance.saveData.controlsSelectedID);
        Assert.Equal(choice.buttonsControls[4].anchoredPosition, choice.selection.anchoredPosition);
        NoExceptions();
    }

    [Fact]
    public void EditorIgnoresFarPressesKeepsButtonsInsideThePanelAndResetsToThePreset()
    {
        Boot();
        EditorScene scene = BuildEditor();
        EngineLoop.Step();
        CustomControlsEditor editor = scene.editor;
        Vector3 start = editor.buttons[0].transform.localPosition;
        // With no preset chosen in a menu, the editor starts with button 0 at (1700, 225). This is
        // the position ResetToDefault restores later.
        Assert.Equal(new Vector3(1700, 225, 0), start);

        // A press at (1000, 800) is far from every button, so the drag and release that follow
        // move nothing.
        Press(editor, 1000, 800);
        editor.OnDrag(new PointerEventData { position = new Vector2(1200, 600) });
        editor.OnPointerUp(new PointerEventData { position = new Vector2(1200, 600) });
        Assert.Equal(start, editor.buttons[0].transform.localPosition);

        Press(editor, 1690, 230);
        // Drag targets are clamped to a 0–1920 by 0–1080 area. For example, (2500, -40) becomes
        // (1920, 0) and (-10, 1500) becomes (0, 1080).
        editor.OnDrag(new PointerEventData { position = new Vector2(2500, -40) });
        Assert.Equal(new Vector3(1920, 0, 0), editor.buttons[0].transform.localPosition);
        editor.OnDrag(new PointerEventData { position = new Vector2(-10, 1500) });
        Assert.Equal(new Vector3(0, 1080, 0), editor.buttons[0].transform.localPosition);

        editor.ResetToDefault();
        Assert.Equal(start, editor.buttons[0].transform.localPosition);
        // The reset also reaches the data the editor hands out, not only the button transforms.
        Assert.Equal(start, (Vector3)editor.GetControlsData().positions[0]);
        NoExceptions();
    }

    [Fact]
    public void APresetWithoutTheDownButtonHidesItInTheGameAndTheEditor()
    {
        Boot();
        // Preset 3 from the Controls resource has no down button, which is child 3 of both control
        // panels.
        SaveManager.Instance.saveData.controlsData = Resources.Load<Controls>("Controls").customControls[3];
        CustomControls game = BuildControls<CustomControls, CustomControlButton>();
        EditorScene scene = BuildEditor();
        EngineLoop.Step();
        Assert.False(game.transform.GetChild(3).gameObject.activeSelf);
        Assert.False(scene.editor.transform.GetChild(3).gameObject.activeSelf);
        // The other buttons still take the preset's positions; button 5 is at (325, 75).
        Assert.Equal(new Vector3(325, 75, 0), game.buttons[5].transform.localPosition);
        NoExceptions();
    }

    [Fact]
    public void MusicOffFadesTheSongOutAndOnPlaysItAgain()
    {
        Boot();
        BuildMenu();
        EngineLoop.Step();
        EngineLoop.Run(1f);
        // The second AudioSource on the audio manager carries the song, and the first carries the
        // ambient sound.
        AudioSource song = AudioManager.Instance.gameObject.GetComponents<AudioSource>()[1];
        Assert.True(song.isPlaying);
        // The starting volume is kept so the level can be compared after the fades.
        float volume = song.volume;
        Toggle music = BuildToggle("isMusic");
        EngineLoop.Step();

        music.isOn = false;
        // A 1.5 s run lets the fade-out finish and the song stop.
        EngineLoop.Run(1.5f);
        Assert.False(song.isPlaying);
        music.isOn = true;
        EngineLoop.Run(1.5f);
        Assert.True(song.isPlaying);
        Assert.Equal(volume, song.volume);

        // Switched back on, or a new song started, while the fade-out runs, the song plays on at its level.
        music.isOn = false;
        // Music is switched back on 0.5 s into the fade-out.
        EngineLoop.Run(0.5f);
        music.isOn = true;
        EngineLoop.Run(1.5f);
        Assert.Equal((true, volume), (song.isPlaying, song.volume));
        AudioManager.Instance.StopSong();
        AudioManager.Instance.PlaySong(EnumMusic.MenuMusic);
        AudioManager.Instance.StopAmbientSound();
        AudioManager.Instance.PlayAmbientSound();
        EngineLoop.Run(1.5f);
        Assert.Equal((true, volume), (song.isPlaying, song.volume));
        AudioSource ambient = AudioManager.Instance.gameObject.GetComponents<AudioSource>()[0];
        Assert.Equal((true, AudioManager.Instance.ambientVolumme), (ambient.isPlaying, ambient.volume));
        // With music on, the mixer's music volume is 0.
        Assert.Equal(0f, Mixer("MusicVolume"));
        NoExceptions();
    }

    [Fact]
    public void ASoundQueuedTwiceInAFramePlaysOnceAndAStopAfterTheCursorWrapsStopsTheSlotThatPlayed()
    {
        GameObject sound = new GameObject("Sound");
        sound.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Coin");
        GameObject sounds = new GameObject("AudioPoolManager");
        // The object stays inactive while autoload and the pools are set, so the component's
        // Awake, which runs on activation, already sees them.
        sounds.SetActive(false);
        AudioPoolManager pool = sounds.AddComponent<AudioPoolManager>();
        pool.autoload = true;
        // Each EnumAudios name gets a pool of two copies of the coin sound object.
        GameParts.Set(pool, "pools", System.Array.ConvertAll(System.Enum.GetNames(typeof(EnumAudios)), n => new AudioForPool { name = n, prefab = sound, poolSize = 2 }));
        sounds.SetActive(true);
        AudioSource[] coins = Get<AudioForPool[]>(pool, "pools")[(int)EnumAudios.A_Coin].pool;

        pool.PlayAudio(EnumAudios.A_Coin);
        // Two plays of the same sound in one frame start only slot 0.
        pool.PlayAudio(EnumAudios.A_Coin);
        EngineLoop.Step();
        Assert.Equal((true, false), (coins[0].isPlaying, coins[1].isPlaying));

        // The next sound takes the second slot, and the cursor wraps back to the first.
        pool.PlayAudio(EnumAudios.A_Coin);
        EngineLoop.Step();
        // After the third play took slot 1, the stop reaches slot 1, and slot 0 plays on.
        pool.StopAudio(EnumAudios.A_Coin);
        EngineLoop.Step();
        Assert.Equal((true, false), (coins[0].isPlaying, coins[1].isPlaying));
        NoExceptions();
    }

    /// <summary>
    /// Holds the three parts of the editor scene that the tests reach into.
    /// </summary>
    class EditorScene
    {
        public EditorControlsUI ui;
        public CustomControlsEditor editor;
        public CustomControls test;
    }

    /// The controls editor scene (05_EditControls): the editing panel, the test panel and a test player.
    static EditorScene BuildEditor()
    {
        EditorScene scene = new EditorScene();
        scene.ui = Make<EditorControlsUI>();
        // The editor uses the controls builder with the editor's button type, and it gets a slider
        // named sliderSize.
        scene.editor = BuildControls<CustomControlsEditor, CustomControlButtonEditor>();
        scene.editor.slider = Make<Slider>("sliderSize");
        scene.ui.pnlEditor = scene.editor.gameObject;
        // The test panel is a player's own controls, starting with six zero positions until
        // StartTesting fills them.
        scene.test = BuildPlayer(true).customControls;
        scene.test.positions = new Vector2[6];
        // pnlEditor and pnlTest are the two panels that StartTesting and StopTesting switch
        // between.
        scene.ui.pnlTest = scene.test.gameObject;
        return scene;
    }

    static void Press(CustomControlsEditor editor, float x, float y)
    {
        // Only the pointer-down event is sent here; callers send their own drag and release
        // events.
        editor.OnPointerDown(new PointerEventData { position = new Vector2(x, y) });
    }

    /// A choice panel (language or controls): the highlight and its buttons, laid out in a column.
    static T BuildChoice<T>(GameObject panel, int buttons) where T : Component
    {
        T choice = panel.AddComponent<T>();
        RectTransform[] rects = new RectTransform[buttons];
        for (int i = 0; i < buttons; i++)
        {
            // Button i sits at (0, -150·i) with size (400 + 10·i, 120). For example, button 2 is
            // at (0, -300) with size (420, 120), so no two buttons share a position or a size.
            rects[i] = (RectTransform)new GameObject("bt" + i, typeof(RectTransform)).transform;
            rects[i].anchoredPosition = new Vector2(0, -150 * i);
            rects[i].sizeDelta = new Vector2(400 + 10 * i, 120);
        }
        // T is generic, so the selection and buttonsControls fields are set by name through
        // reflection. Both panel types must declare these as public fields.
        typeof(T).GetField("selection").SetValue(choice, new GameObject("imgSelection", typeof(RectTransform)).transform);
        typeof(T).GetField("buttonsControls").SetValue(choice, rects);
        return choice;
    }

    /// An options toggle with its on and off images, set as music, sound or battery saver.
    static Toggle BuildToggle(string flag)
    {
        Toggle toggle = Make<Toggle>("tg" + flag);
        ToggleSpriteSwap swap = toggle.gameObject.AddComponent<ToggleSpriteSwap>();
        swap.imgOn = new GameObject("imgOn");
        swap.imgOff = new GameObject("imgOff");
        // The flag is a public field named like the argument. Setting it to true picks which
        // option the toggle drives.
        typeof(ToggleSpriteSwap).GetField(flag).SetValue(swap, true);
        return toggle;
    }

    static float Mixer(string parameter)
    {
        // The float read from the mixer is returned; the success result of GetFloat is not
        // checked.
        AudioManager.Instance.mixer.GetFloat(parameter, out float value);
        return value;
    }

    SaveData SavedFile()
    {
        // Parses the save file on disk, so an assertion sees what was written rather than the live
        // save data.
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
    }
}
