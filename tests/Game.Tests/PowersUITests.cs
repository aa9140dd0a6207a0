/*
 * Tests for the pause screen's spell and talent tabs, the power info window, the spell shortcut
 * panel and the HUD's spell button, using powers loaded from resources. Run builds the game scene
 * by hand: a player with the given spells and talents, the HUD with its spell button and shortcut
 * panel, the info window and the pause screen with two grids. It then opens the pause. The tests
 * click grid buttons, and the info window's buttons, by child index, and check the equipped spell,
 * the HUD icon and the texts. The fields hold the components Run builds for the tests to read.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The pause screen's spells and talents, the spell shortcut panel and the HUD's spell button.
public class PowersUITests : MenuSceneTest
{
    /// <summary>
    /// Set by Run on each build and read by the tests.
    /// </summary>
    InventoryManager inventory;
    InGameUI hud;
    PauseUI pause;
    SpellsUI spells;
    TalentsUI talents;
    InfoPowerUI info;
    SpellShortcutManagerUI shortcut;

    /// <summary>
    /// Loads a power asset by name from GameData/Powers.
    /// </summary>
    static T Power<T>(string name) where T : Power
    {
        return Resources.Load<T>("GameData/Powers/" + name);
    }

    /// A grid's button as the prefabs hold it: a Button with an icon (child 0) and a name (child 1).
    static GameObject PowerButton(Transform parent = null)
    {
        GameObject button = new GameObject("PowerButton", typeof(Button));
        // SetParent with false keeps the button's local layout rather than its world position.
        if (parent != null) button.transform.SetParent(parent, false);
        Child<Image>(button.transform);
        Child<TextMeshProUGUI>(button.transform);
        return button;
    }

    /// A panel's grid, which fits its scroll area to its buttons.
    static DynamicScrollFitter Grid(GameObject panel)
    {
        // The grid is a child of the panel, and the fitter is linked to that grid and to its own
        // RectTransform.
        DynamicScrollFitter fitter = Child<GridLayoutGroup>(panel.transform).gameObject.AddComponent<DynamicScrollFitter>();
        fitter.layoutGroup = fitter.GetComponent<GridLayoutGroup>();
        fitter.myTransform = (RectTransform)fitter.transform;
        return fitter;
    }

    /// The game scene during a run: the camera, the player with its inventory, the HUD with the
    /// spell button and the shortcut panel, the power info window, and the pause screen opened.
    void Run(Spell[] acquired, params Talent[] learned)
    {
        Boot();
        Sounds();
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        Make<GamePlayManager>();
        // Kept inactive until its inventory is set, so the player's components enable with the
        // powers in place.
        GameObject player = new GameObject("Player", typeof(Rigidbody2D), typeof(SpriteRenderer));
        player.SetActive(false);
        player.AddComponent<PlayerManager>().sword = Child<Sword>(player.transform);
        inventory = player.AddComponent<InventoryManager>();
        inventory.acquiredSpells = acquired;
        inventory.acquiredTalents = learned;
        // The first acquired spell is equipped, so acquired must hold at least one spell.
        inventory.equippedSpell = acquired[0];
        inventory.secondSpellTutorial = new GameObject("SecondSpellTutorial");
        inventory.secondSpellTutorial.SetActive(false);

        GameObject ui = new GameObject("InGameUI");
        ui.SetActive(false);
        hud = ui.AddComponent<InGameUI>();
        hud.cameraInGame = Camera.main;
        hud.selectedControls = Resources.Load<Controls>("Controls");
        hud.btSpellEquiped = new GameObject("SpellButton");
        // Child 0 of the spell button holds the cost text and child 1 the icon, which HudIcon
        // reads.
        Child<TextMeshProUGUI>(Child<RectTransform>(hud.btSpellEquiped.transform));
        Child<Image>(hud.btSpellEquiped.transform);
        info = Wire(Child<InfoPowerUI>(ui.transform));
        hud.cnvInfoPower = info.gameObject;
        info.gameObject.SetActive(false);

        hud.pnlShortcutSpell = new GameObject("ShortcutSpell");
        hud.pnlShortcutSpell.transform.SetParent(ui.transform, false);
        shortcut = Child<SpellShortcutManagerUI>(hud.pnlShortcutSpell.transform);
        // Up to four spell buttons per row.
        shortcut.maxNumColums = 4;
        shortcut.prefabEmptyRow = new GameObject("Row");
        Child<Transform>(shortcut.transform);
        // Shortcut buttons hold two images and a text; the tests read the second image of row 0's
        // buttons.
        shortcut.prefabButton = new GameObject("ShortcutButton", typeof(Button));
        Child<Image>(shortcut.prefabButton.transform);
        Child<Image>(shortcut.prefabButton.transform);
        Child<TextMeshProUGUI>(shortcut.prefabButton.transform);

        hud.cnvPause = new GameObject("Pause");
        hud.cnvPause.SetActive(false);
        pause = Wire(hud.cnvPause.AddComponent<PauseUI>());
        pause.pnlPausa.AddComponent<CanvasGroup>();
        DynamicScrollFitter spellsGrid = Grid(pause.panelSpells), talentsGrid = Grid(pause.panelTalents);
        spells = pause.panelSpells.AddComponent<SpellsUI>();
        spells.dynamicScroll = spellsGrid;
        spells.pnlGrid = spellsGrid.transform;
        // The fireball button is the grid's child 0, so the other spells follow at index 1 onward.
        spells.btFireball = PowerButton(spells.pnlGrid).GetComponent<Button>();
        spells.prefabButtonSpell = PowerButton();
        talents = pause.panelTalents.AddComponent<TalentsUI>();
        talents.dynamicScroll = talentsGrid;
        talents.pnlGrid = talentsGrid.transform;
        talents.prefabButtonTalent = PowerButton();
        Wire(spells);
        Wire(talents);
        // Both tabs share the pause screen and the info window.
        spells.pauseUI = talents.pauseUI = pause;
        spells.infoUI = talents.infoUI = info;

        player.SetActive(true);
        ui.SetActive(true);
        // Player and HUD are enabled in this order, and one step lets them start before the pause
        // opens.
        EngineLoop.Step();
        // The pause button, as InGameUI.OpenPause opens it.
        hud.cnvPause.SetActive(true);
        EngineLoop.Run(1f);
    }

    /// <summary>
    /// The sprite on child 1 of the HUD's spell button.
    /// </summary>
    Sprite HudIcon { get { return hud.btSpellEquiped.transform.GetChild(1).GetComponent<Image>().sprite; } }

    [Fact]
    public void ATalentsInfoOpensAndASpellIsEquippedAndChangedFromThePauseAndTheShortcut()
    {
        Spell fireball = Power<Spell>("Fireball"), healing = Power<Spell>("Healing"), arc = Power<Spell>("FireballArc");
        Run(new[] { fireball, healing, arc }, Power<Talent>("Sangreal"));
        Assert.True(pause.panelSpells.activeSelf);
        Assert.Same(fireball.iconShorcut, HudIcon);

        // Child 1 is Healing; the info window opens with an Equip button.
        spells.pnlGrid.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(info.gameObject.activeSelf && info.btEquip.gameObject.activeSelf);
        // Equipping closes the window and updates the equipped spell, the HUD icon and the right
        // panel's name.
        info.btEquip.onClick.Invoke();
        Assert.False(info.gameObject.activeSelf);
        Assert.Same(healing, inventory.equippedSpell);
        Assert.Same(healing.iconShorcut, HudIcon);
        Assert.Equal("Healing", spells.txtNamePnlRight.text);

        // ChangeSpell opens the change panel; picking child 2 equips the arc and closes the panel.
        spells.ChangeSpell();
        spells.pnlGrid.GetChild(2).GetComponent<Button>().onClick.Invoke();
        Assert.Same(arc, inventory.equippedSpell);
        Assert.False(spells.pnlChangeSpell.activeSelf);

        pause.OpenTalents();
        EngineLoop.Run(1f);
        // A talent's info shows its title and type, with Nice and no Equip.
        talents.pnlGrid.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Sangreal", info.txtTitle.text);
        Assert.Equal("Talent", info.txtType.text);
        Assert.True(info.btNice.activeSelf && !info.btEquip.gameObject.activeSelf);

        hud.OpenPanelShortculSpells();
        EngineLoop.Step();
        // Row 0's second button is Healing, which becomes equipped again.
        shortcut.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Same(healing, inventory.equippedSpell);
        Assert.Same(healing.iconShorcut, HudIcon);
        // The cost text shows only the mana cost.
        Assert.Equal("10 <sprite=5>  ", hud.btSpellEquiped.GetComponentInChildren<TextMeshProUGUI>().text);
        EngineLoop.Run(1f);
        // The shortcut panel closes by itself within a second.
        Assert.False(hud.pnlShortcutSpell.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void WithGhostfireTheFireballsShowTheirGhostIcons()
    {
        Spell_FireBall fireball = Power<Spell_FireBall>("Fireball");
        Spell_FireBallArc arc = Power<Spell_FireBallArc>("FireballArc");
        Run(new Spell[] { fireball, arc }, Power<Talent>("Ghostfire"));
        // With Ghostfire, the ghost icons replace the normal ones on the HUD, the fireball button
        // and the shortcut row.
        Assert.Same(fireball.ghostIconShortcut, HudIcon);
        Assert.Same(fireball.ghostIcon, spells.fireballSpellImg.overrideSprite);
        Assert.Same(fireball.ghostIconShortcut, shortcut.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite);

        spells.pnlGrid.GetChild(1).GetComponent<Button>().onClick.Invoke();
        // The info window and the right panel show the arc's ghost icon too.
        Assert.Same(arc.ghostIcon, info.imgIcon.overrideSprite);
        info.btEquip.onClick.Invoke();
        Assert.Same(arc.ghostIconShortcut, HudIcon);
        Assert.Same(arc.ghostIcon, spells.imgIconPnlRight.overrideSprite);
        NoExceptions();
    }

    [Fact]
    public void WithOnlyTheFireballTheTabsShowTheirInfoTextAndThePauseReopensOnTheLastTab()
    {
        Run(new[] { Power<Spell>("Fireball") });
        // With one spell, the tab shows its info text instead of the grid, and there is no Change
        // button.
        Assert.True(spells.txtInfo.activeSelf && !spells.pnlScroll.activeSelf);
        Assert.False(spells.btChange.activeSelf);
        spells.btFireball.onClick.Invoke();
        // The fireball's info offers Nice but no Equip, and its values show a cost of 10.
        Assert.True(info.btNice.activeSelf && !info.btEquip.gameObject.activeSelf);
        Assert.Equal("<sprite=3><color=#3CA3B6FF>10</color>", info.txtValues.text);

        pause.OpenTalents();
        EngineLoop.Step();
        Assert.True(talents.txtInfo.activeSelf && !talents.pnlScroll.activeSelf);
        hud.cnvPause.SetActive(false);
        // Closing and reopening the pause keeps the talents tab that was last open.
        hud.cnvPause.SetActive(true);
        Assert.True(pause.panelTalents.activeSelf && !pause.panelSpells.activeSelf);
        NoExceptions();
    }
}
