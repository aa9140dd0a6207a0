/*
 * Builds the main menu scene on a booted engine and drives its screens through UIMenuManager's
 * open methods, Escape presses and the quit window. BootMenu creates the menu root inactive and
 * lets Wire fill each unset public UI field of the menu and its canvases with a new child. It then
 * adds the camp, title and modal window components and runs an optional extra wiring step. Only
 * then does it activate the root, so every component wakes with its fields in place. Tests compare
 * the in-memory save with the file on disk to see what was written.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The main menu scene after the boot: UIMenuManager with its canvases, the camp, the quit window
/// and the title screen; and the UI wiring that the menu, upgrade, hero and powers tests share.
public abstract class MenuSceneTest : GameTest
{
    protected UIMenuManager menu;

    protected static SaveData Save { get { return SaveManager.Instance.saveData; } }

    /// <summary>
    /// Reads save.json afresh on every get, so it shows only what has been written to disk, unlike
    /// Save above.
    /// </summary>
    protected SaveData Saved
    {
        get { return JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json"))); }
    }

    /// Boots, then builds the menu scene; extra canvas components are added by `wire` before the
    /// scene wakes, as a scene load sets every field before Awake.
    protected void BootMenu(Action<UIMenuManager> wire = null)
    {
        Boot();
        // GameManager is given a changelog panel, and a tagged main camera and the sound pool are
        // made, all before the menu wakes.
        GameManager.Instance.changelogPanel = new GameObject("ChangelogPanel");
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        Sounds();
        GameObject root = new GameObject("UIMenuManager");
        // Inactive until the end, so Awake on every component below runs after all wiring.
        root.SetActive(false);
        root.AddComponent<Offers>();
        menu = Wire(root.AddComponent<UIMenuManager>());
        menu.spritesPrestiges = new Sprite[6];
        // Both generic windows get a modal window; the tests use type1 as the quit window.
        foreach (GameObject canvas in new[] { menu.cnvGenericWindow_type1, menu.cnvGenericWindow_type2 })
            Wire(canvas.AddComponent<ModalWindowUI>());
        Camp(Wire(menu.cnvCamp.AddComponent<CampUI>()));
        RewardTitleUI title = Wire(menu.cnvRewardTitle.AddComponent<RewardTitleUI>());
        title.titleData = Resources.Load<RoyalTittleData>("GameData/RoyalTittleData");
        // The title screen's scroll bar sits under the upgrades canvas.
        title.scrollBar = Scroll(menu.cnvUpgrades.transform);
        wire?.Invoke(menu);
        root.SetActive(true);
        // One frame lets the woken menu start before the test acts.
        EngineLoop.Step();
    }

    static void Camp(CampUI camp)
    {
        camp.data = Resources.Load<RoyalTittleData>("GameData/RoyalTittleData");
        // Each public TextMeshProUGUI[] field of the camp gets three new, unparented texts.
        foreach (FieldInfo f in typeof(CampUI).GetFields())
            if (f.FieldType == typeof(TextMeshProUGUI[])) f.SetValue(camp, new[] { Text(), Text(), Text() });
    }

    /// <summary>
    /// The field types Wire fills; fields of any other type are left alone.
    /// </summary>
    static readonly Type[] wired = { typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Image), typeof(Button), typeof(ParticleSystem) };

    /// Sets each unset field of a UI kind as the scene wires it, to a child object: a GameObject is
    /// an inactive panel with an image, a RectTransform an image's, an image holds a label.
    protected static T Wire<T>(T component) where T : Component
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Skipped when already set. The cast makes Unity's null check apply, so a destroyed
            // object also counts as unset.
            if (Array.IndexOf(wired, t) < 0 || (UnityEngine.Object)f.GetValue(component) != null) continue;
            GameObject go = new GameObject(f.Name);
            go.transform.SetParent(component.transform, false);
            object value = go;
            // A GameObject field gets an inactive panel with an image, so screens and objects such
            // as btDone start hidden. An Image field also gets a text child, and Button,
            // TextMeshProUGUI and ParticleSystem fields get a bare component.
            if (t == typeof(GameObject)) { go.AddComponent<Image>(); go.SetActive(false); }
            else if (t == typeof(Transform)) value = go.transform;
            else if (t == typeof(RectTransform)) value = go.AddComponent<Image>().rectTransform;
            else value = go.AddComponent(t);
            if (t == typeof(Image)) Text().transform.SetParent(go.transform, false);
            f.SetValue(component, value);
        }
        return component;
    }

    /// The scene's sound pool: one source for each sound.
    protected static void Sounds()
    {
        GameObject sound = new GameObject("Sound", typeof(AudioSource));
        GameObject sounds = new GameObject("AudioPoolManager");
        sounds.SetActive(false);
        AudioPoolManager pool = sounds.AddComponent<AudioPoolManager>();
        // The pools are set while the object is inactive, so they are in place before it wakes.
        pool.autoload = true;
        typeof(AudioPoolManager).GetField("pools", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool,
            Array.ConvertAll(Enum.GetNames(typeof(EnumAudios)), n => new AudioForPool { name = n, prefab = sound, poolSize = 1 }));
        sounds.SetActive(true);
    }

    /// The upgrades list's scroll view.
    static ScrollbarScript Scroll(Transform parent)
    {
        ScrollbarScript scroll = Child<ScrollRect>(parent).gameObject.AddComponent<ScrollbarScript>();
        scroll.slider = scroll.gameObject.AddComponent<Slider>();
        return scroll;
    }

    protected static T Child<T>(Transform parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    protected static TextMeshProUGUI Text()
    {
        return new GameObject("Text").AddComponent<TextMeshProUGUI>();
    }

    protected static void Press(KeyCode key)
    {
        // Held for one frame and released the next, so the key reads as pressed once.
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
        EngineLoop.Step();
    }
}

/// Menu navigation, back with Escape, and the quit window.
public class MenuTests : MenuSceneTest
{
    [Fact]
    public void EachScreenOpensEscapeGoesBackAndTheQuitWindowSavesAndQuits()
    {
        BootMenu();
        Assert.True(menu.cnvMainMenu.activeSelf);
        Assert.Equal(State.Menu, GameManager.Instance.GetState());

        menu.OpenOptions();
        menu.OpenCredits();
        Assert.True(menu.cnvCredits.activeSelf && !menu.cnvMainMenu.activeSelf);
        // Escape steps back one screen: credits to options, language to options, options to main.
        Press(KeyCode.Escape);
        Assert.True(menu.pnlOptions.activeSelf && !menu.cnvCredits.activeSelf);
        menu.OpenLanguage();
        Press(KeyCode.Escape);
        Assert.True(menu.pnlOptions.activeSelf && !menu.pnlLanguage.activeSelf && menu.menuState == MenuState.Options);
        Press(KeyCode.Escape);
        Assert.True(menu.cnvMainMenu.activeSelf && !menu.pnlOptions.activeSelf);
        menu.OpenControls();
        Press(KeyCode.Escape);
        Assert.False(menu.pnlControls.activeSelf);
        menu.OpenUpgrades();
        menu.OpenCamp();
        Assert.True(menu.cnvCamp.activeSelf && !menu.cnvUpgrades.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(menu.cnvUpgrades.activeSelf && !menu.cnvCamp.activeSelf);
        Press(KeyCode.Escape);
        Assert.Equal(MenuState.Main, menu.menuState);

        // On main, two presses open the quit window; Yes below then quits.
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Save.Gold = 321;
        menu.cnvGenericWindow_type1.GetComponent<ModalWindowUI>().OpenYes();
        Assert.True(EngineLoop.quitRequested);
        // After the quit request no further frame runs, and the gold set in memory has been saved.
        int frame = Time.frameCount;
        EngineLoop.Run(1f);
        Assert.Equal(frame, Time.frameCount);
        Assert.Equal(321, Saved.Gold);
        NoExceptions();
    }

    [Fact]
    public void OnMainTheQuitWindowNeedsTwoEscapesAndNoKeepsPlayingAndStartsTheCountAgain()
    {
        BootMenu();
        ModalWindowUI quit = menu.cnvGenericWindow_type1.GetComponent<ModalWindowUI>();
        Press(KeyCode.Escape);
        Assert.False(quit.gameObject.activeSelf);
        Press(KeyCode.Escape);
        Assert.True(quit.gameObject.activeSelf);

        // No closes the window and restarts the Escape count: one more press doesn't reopen it.
        quit.OpenNo();
        Assert.False(quit.gameObject.activeSelf);
        Press(KeyCode.Escape);
        Assert.False(quit.gameObject.activeSelf);
        EngineLoop.Run(1f);
        Assert.False(EngineLoop.quitRequested);
    }

    [Fact]
    public void TheCampGoesBackToTheScreenThatOpenedIt()
    {
        BootMenu();
        CampUI camp = menu.cnvCamp.GetComponent<CampUI>();
        Save.globalStats.DestrucBronzeMedals = 2;
        Save.globalStats.DestrucGoldMedals = 5;
        menu.OpenStores();
        menu.OpenCamp();
        EngineLoop.Step();
        // The camp shows the bronze destruction medals first.
        Assert.Equal("2", camp.destrucMedalsTexts[0].text);
        // Back returns to whichever screen opened the camp: the store here, upgrades below.
        camp.OpenBack();
        Assert.True(menu.cnvStore.activeSelf && !menu.cnvCamp.activeSelf);

        menu.OpenUpgrades();
        menu.OpenCamp();
        camp.OpenBack();
        Assert.True(menu.cnvUpgrades.activeSelf && !menu.cnvCamp.activeSelf);
        NoExceptions();
    }
}
