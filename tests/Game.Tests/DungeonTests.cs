/*
 * Builds the game scene by hand from plain GameObjects and plays a run through EngineLoop.
 * DungeonScene boots and then adds the camera, the player, the HUD, the loading screen with the
 * entry animation, the minimap, the map generator with its start, general and boss room prefabs,
 * and the pools, keeping the room and sprite templates under an inactive "Prefabs" object. A test
 * calls BuildScene and runs the loop for as long as it needs, or calls EnterDungeon, which runs
 * eight seconds and expects the Game state. DungeonTests then check the entry cost, resumed runs,
 * boss placement over many floors, the object counts written by CountObjects, and walking through
 * doors.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Entering the dungeon (entry cost, map generation, entry animation) and moving
/// through its rooms (doors, minimap, camera).
public class DungeonTests : DungeonScene
{
    [Fact]
    public void EnteringChargesTheEntryCostBuildsTheFloorAndPlaysTheEntryIntoTheGame()
    {
        BuildScene();
        SaveData save = SaveManager.Instance.saveData;
        // The gold is set after BuildScene but before the loop runs, so the entry is charged from
        // these values.
        save.Gold = 1001;
        save.statsPermanents.entryCost = 0.25f;

        EngineLoop.Run(1f);
        // A quarter of 1001 is 250.25, and 750 is left, so the fraction is taken from the player.
        Assert.Equal(750, save.Gold);
        Assert.Equal(1, save.globalStats.DungeonKeysBought);
        Assert.Equal(State.LoadingMap, GameManager.Instance.GetState());
        Assert.True(ui.cnvLoading.activeSelf);

        // Seven more seconds, eight in all as in EnterDungeon, finish the generation and the entry
        // animation.
        EngineLoop.Run(7f);
        Room[] rooms = map.GetComponentsInChildren<Room>(true);
        // More than two rooms means at least one room besides the start and the boss.
        Assert.True(rooms.Length > 2);
        Assert.Equal(rooms.Length, StatsManager.Instance.GetRoomsAvailable());
        Assert.Equal(rooms.Length, map.minimap.childCount);
        // The argument true counts the inactive rooms too; of them only the cloned start room is
        // active on entry.
        Assert.Equal("Start(Clone)", rooms.Single(r => r.gameObject.activeSelf).name);
        // "Last Boss" names do not start with "Boss", so this counts only clones of the first four
        // boss prefabs.
        Assert.Single(rooms, r => r.name.StartsWith("Boss"));
        // Every open door leads into a room whose matching door opens back.
        Assert.All(rooms.SelectMany(r => r.doors.Where(d => d.active).Select(d => (r, d))),
            link => Assert.Same(link.r, link.d.room.doors.Single(back => back == link.d.otherRoomDoor).room));
        Assert.Equal(State.Game, GameManager.Instance.GetState());
        Assert.True(player.gameObject.activeSelf);
        Assert.True(ui.cnvGame.activeSelf);
        Assert.True(entry.cnvMiniMap.activeSelf);
        // Once the run is in play, the entry animation and the loading screen are both hidden.
        Assert.False(entry.gameObject.activeSelf);
        Assert.False(loading.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AResumedRunPaysNoEntryTakesItsStageColoursAndItsLastFloorTakesTheBossRoomFromTheSecondBlock()
    {
        BuildScene();
        SaveData save = SaveManager.Instance.saveData;
        save.isRunSaved = true;
        save.runData.Stage = 3;
        save.runData.Level = 3;
        save.Gold = 1000;
        save.statsPermanents.entryCost = 0.25f;
        // The torch hangs in the entry room, so the resumed stage changes its sprite as the scene
        // is set up.
        SpriteReplacer replacer = Child<SpriteReplacer>(entry.room, "Torch");
        replacer.gameObject.AddComponent<SpriteRenderer>();
        replacer.data = ScriptableObject.CreateInstance<SpriteReplacerData>();
        replacer.data.spStages = new[] { "1", "2", "3" }.Select(stage => Resources.Load<Sprite>("Art/Torch" + stage)).ToArray();

        EngineLoop.Run(2f);
        Assert.Equal(new Color(31f / 255f, 7f / 255f, 3f / 255f), mainCamera.backgroundColor);
        // Stage 3 takes the third sprite, index 2.
        Assert.Same(replacer.data.spStages[2], replacer.GetComponent<SpriteRenderer>().sprite);
        // Level 3 counts as the last floor here, so its boss comes from the "Last Boss" prefabs,
        // indexes 4 to 7 of finalRooms.
        Assert.Single(map.GetComponentsInChildren<Room>(true), r => r.name.StartsWith("Last Boss"));
        // A resumed run has paid its entry already.
        Assert.Equal(1000, save.Gold);
        Assert.Equal(0, save.globalStats.DungeonKeysBought);
        NoExceptions();
    }

    [Fact]
    public void FloorsWhereNoBossRoomFitsBuildNoRoomFromTheBossPrefab()
    {
        EnterDungeon();
        int withoutBoss = 0;
        // Over 400 floors, at least one is expected to get no boss room.
        for (int floor = 0; floor < 400; floor++)
        {
            map.GenerateMap();
            EngineLoop.Step();
            // Each boss prefab is 1 by 1 and opens on one side only, so a floor may have no place
            // where one fits.
            int bosses = map.GetComponentsInChildren<Room>(true).Count(r => r.name.StartsWith("Boss"));
            Assert.True(bosses <= 1);
            if (bosses == 0) withoutBoss++;
        }
        Assert.NotEqual(0, withoutBoss);
        NoExceptions();
    }

    /// No scene calls MapGenerator.CountObjects: it is the designers' tool that sizes the object
    /// pools, so the test calls it as the editor would.
    [Fact]
    public void CountingTheRoomObjectsKeepsEachObjectsLargestCountInOneVariant()
    {
        Boot();
        // The map is built on a plain boot, without BuildScene, so only the rooms set here are
        // counted.
        map = Make<MapGenerator>();
        prefabs = Inactive("Prefabs");
        map.normalRooms = new[] { RoomPrefab("Crypt", 1, 1) };
        map.finalRooms = new[] { RoomPrefab("Final", 1, 1) };
        map.generalRooms = new[] { RoomPrefab("General", 1, 1).gameObject };
        VariantsData crypt = map.normalRooms[0].GetComponent<VariantsData>();
        // Crypt variant 1 holds two zombies and variant 2 holds one zombie and one archer; the
        // largest count per object in a single variant wins, giving ZOMBIE_EASY 2 from variant 1
        // and ARCHER_EASY 1 from variant 2.
        crypt.enemyVariants = new[] { new Variant(1, Stage.Easy), new Variant(2, Stage.Easy) };
        crypt.enemies = new[] { Item("ZOMBIE_EASY", 1), Item("ZOMBIE_EASY", 1), Item("ZOMBIE_EASY", 2), Item("ARCHER_EASY", 2) };
        VariantsData final = map.finalRooms[0].GetComponent<VariantsData>();
        final.destructibleVariants = new[] { new Variant(1, Stage.Easy) };
        final.destructibles = new[] { Item("BOX", 1), Item("BOX", 1), Item("BOX", 1) };
        // The general room's single zombie does not raise the largest zombie count of 2.
        map.generalRooms[0].GetComponent<VariantsData>().enemies = new[] { Item("ZOMBIE_EASY", 1) };

        // Sending by name reaches CountObjects the way the editor would call it.
        EngineLoop.Send(map.gameObject, "CountObjects");
        string[] lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "ObjectPoolStats.txt"));
        // The lines follow the order in which each object first appears in the rooms.
        Assert.Equal(new[] { "ZOMBIE_EASY: 2 (CryptVariant: 1)", "ARCHER_EASY: 1 (CryptVariant: 2)", "BOX: 3 (FinalVariant: 1)" }, lines);
        NoExceptions();
    }

    [Fact]
    public void ADoorTakesThePlayerIntoTheNextRoomAndMarksItExploredOnTheMinimap()
    {
        EnterDungeon();
        // Without the argument true only active rooms are returned, and on entry that is the start
        // room alone.
        Room start = map.GetComponentsInChildren<Room>().Single();
        // The first trigger whose door slot is open, so it leads to a linked room.
        DoorTrigger door = start.GetComponentsInChildren<DoorTrigger>().First(t => start.doors[t.doorPosition].active);
        Room next = start.doors[door.doorPosition].room;
        Assert.False(next.minimapSprite.gameObject.activeSelf);

        // The player's own collider is what lets the trigger move it.
        EngineLoop.Send(door.gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.False(start.gameObject.activeSelf);
        Assert.True(next.gameObject.activeSelf);
        Assert.True(next.minimapSprite.gameObject.activeSelf);
        // Two explored rooms are the start room and the room just entered.
        Assert.Equal(2, StatsManager.Instance.GetRoomsExplored());
        // The camera stays within the room the player is in, 12 units a tile.
        Assert.InRange(mainCamera.transform.position.x, next.transform.position.x - next.width * 6, next.transform.position.x + next.width * 6);
        Assert.StartsWith(next.name + " // ", GamePlayManager.Instance.actualRoom);
        NoExceptions();
    }

    [Fact]
    public void OnlyThePlayerGoesThroughAnOpenDoorAndGoingBackExploresNothingNew()
    {
        EnterDungeon();
        Room start = map.GetComponentsInChildren<Room>().Single();
        DoorTrigger[] doors = start.GetComponentsInChildren<DoorTrigger>();
        Collider2D body = player.GetComponent<Collider2D>();
        Collider2D arrow = new GameObject("Arrow").AddComponent<BoxCollider2D>();
        // The door chosen leads to a room with a GeneralRoom component, whose walls and triggers
        // are checked below.
        DoorTrigger open = doors.First(t => start.doors[t.doorPosition].active && start.doors[t.doorPosition].room.GetComponent<GeneralRoom>());
        // An arrow collider on an open door and the player on a closed door are both ignored, so
        // the start room stays in place.
        EngineLoop.Send(open.gameObject, "OnTriggerEnter2D", arrow);
        EngineLoop.Send(doors.First(t => !start.doors[t.doorPosition].active).gameObject, "OnTriggerEnter2D", body);
        Assert.True(start.gameObject.activeSelf);

        EngineLoop.Send(open.gameObject, "OnTriggerEnter2D", body);
        EngineLoop.Step();
        Room next = start.doors[open.doorPosition].room;
        // A general room shows a door on each linked side and a wall on the others.
        GeneralRoom walls = next.GetComponent<GeneralRoom>();
        for (int i = 0; i < next.doors.Length; i++)
        {
            Assert.Equal(next.doors[i].active, walls.doorTriggers[i].activeSelf);
            Assert.Equal(!next.doors[i].active, walls.doorWalls[i].activeSelf);
        }
        // The way back is the slot of the next room that otherRoomDoor names as the other side of
        // the door just used.
        DoorTrigger back = walls.doorTriggers[Array.IndexOf(next.doors, start.doors[open.doorPosition].otherRoomDoor)].GetComponent<DoorTrigger>();
        EngineLoop.Send(back.gameObject, "OnTriggerEnter2D", body);
        EngineLoop.Step();
        Assert.True(start.gameObject.activeSelf);
        Assert.False(next.gameObject.activeSelf);
        // Returning to the start room adds nothing, so the explored count stays at 2.
        Assert.Equal(2, StatsManager.Instance.GetRoomsExplored());

        // The O key shows the whole floor on the minimap.
        Input.SetKey(KeyCode.O, true);
        EngineLoop.Step();
        Assert.All(MiniMapManager.Instance.minimapRooms, room => Assert.True(room.activeSelf));
        NoExceptions();
    }

    static ItemData Item(string id, int variant)
    {
        return new ItemData { objID = id, variantID = variant };
    }
}

/// The game scene (02_Game) as a run needs it, entered from the main menu: the camera, the player
/// prefab with Warrior's Strength as its spell and the touch controls, the loading screen, the
/// entry animation, the map generator with its room prefabs, the minimap, the pools and the HUD.
public abstract class DungeonScene : GameTest
{
    /// <summary>
    /// Set by BuildScene for the tests to reach the parts of the scene.
    /// </summary>
    protected PlayerManager player;
    protected CustomControls controls;
    protected Camera mainCamera;
    protected InGameUI ui;
    protected LoadingMap loading;
    protected EnterDungeonAnim entry;
    protected MapGenerator map;
    protected GameObject prefabs;

    /// Boots, builds the scene and plays the loading and the entry until the run is in play.
    protected void EnterDungeon()
    {
        BuildScene();
        // Eight seconds cover the loading screen and the entry animation.
        EngineLoop.Run(8f);
        Assert.Equal(State.Game, GameManager.Instance.GetState());
    }

    protected void BuildScene()
    {
        Boot();
        // The main menu's state, from which its play button loads the game scene.
        GameManager.Instance.SetState(State.Menu);
        SaveManager.Instance.saveData.HasPlayTutorial = true;
        // Children of an inactive parent are inactive in the hierarchy, so the templates placed
        // under it take no part in the scene.
        prefabs = Inactive("Prefabs");
        // The MainCamera tag lets Camera.main find this camera.
        mainCamera = new GameObject("Main Camera", typeof(AudioListener)) { tag = "MainCamera" }.AddComponent<Camera>();

        GameObject p = Inactive("Player");
        p.tag = "Player";
        Sword sword = Child<Sword>(p, "Sword");
        sword.gameObject.AddComponent<BoxCollider2D>();
        foreach (Type t in new[] { typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PushForce), typeof(InvulnerableAnimation),
            typeof(PlayerManager), typeof(InventoryManager), typeof(SpellManager), typeof(PlayerAnimations) })
            p.AddComponent(t);
        player = p.GetComponent<PlayerManager>();
        player.jumpHeight = 12;
        player.doubleJumpHeight = 9;
        // A single ParticleSystem serves the landing, jump and magic particle fields.
        player.ps_hitFloor = player.ps_jump = p.GetComponent<SpellManager>().ps_magic = p.AddComponent<ParticleSystem>();
        player.sword = sword;
        Spell spell = Resources.Load<Spell>("GameData/Powers/WarriorStrength");
        p.GetComponent<InventoryManager>().equippedSpell = spell;
        p.GetComponent<InventoryManager>().acquiredSpells = new[] { spell };
        PlayerAnimations animations = p.GetComponent<PlayerAnimations>();
        // Both looks share one data asset, so the player's choice makes no difference here.
        animations.animationsDataSir = animations.animationsDataLady = Looks();
        animations.statMovementSpeed = ScriptableObject.CreateInstance<Stat_Special>();
        player.customControls = controls = TouchControls();
        p.SetActive(true);
        mainCamera.gameObject.AddComponent<CameraController>().player = p.transform;

        ui = Make<InGameUI>();
        ui.cameraInGame = mainCamera;
        ui.selectedControls = GameManager.Instance.defaultControls;
        // The spell button (a cost label with its text, and the icon) and the mana bar.
        ui.btSpellEquiped = new GameObject("Spell");
        // The cost label holds a nested Text child, built as cost, then label, then text.
        Child<TextMeshProUGUI>(Child<RectTransform>(ui.btSpellEquiped, "Cost").gameObject, "Text");
        Child<Image>(ui.btSpellEquiped, "Icon");
        ui.manaBar = Child<Slider>(ui.gameObject, "Mana");
        Child<Image>(ui.manaBar.gameObject, "Background");
        Child<Image>(Child<RectTransform>(ui.manaBar.gameObject, "Fill Area").gameObject, "Fill");
        ui.col_NoMana = Color.red;
        // Fill runs after the named fields are set, so it only gives a placeholder child to
        // GameObject fields still empty.
        Fill(ui);

        GameObject screen = Inactive("LoadingMap");
        loading = screen.AddComponent<LoadingMap>();
        loading.mainCamera = mainCamera;
        loading.fadeImage = Child<Image>(screen, "Fade");
        loading.knightImage = Child<Image>(screen, "Knight");
        loading.txtAdvice = Child<TextMeshProUGUI>(screen, "Advice");
        loading.txtAdvice.gameObject.AddComponent<LocalizedTextMeshProUGUI>();
        loading.spectrumAdvice = Child<SpectrumAdvice>(screen, "Spectrum");
        Child<TextMeshPro>(Child<Transform>(loading.spectrumAdvice.gameObject, "Bubble").gameObject, "Text");
        loading.roomEnterAnim = entry = Make<EnterDungeonAnim>();
        SpriteAnimationPlayerFake fake = Child<SpriteAnimationPlayerFake>(entry.gameObject, "PlayerFake");
        fake.gameObject.AddComponent<SpriteRenderer>();
        fake.boy = fake.girl = Looks();
        entry.playerFake = fake.gameObject;
        entry.door = Child<AudioSource>(entry.gameObject, "Door").gameObject;
        entry.mainCamera = mainCamera.gameObject;
        // As with the HUD, the door and the fake player are set first, so Fill leaves them alone.
        Fill(entry);
        screen.SetActive(true);

        MiniMapManager minimap = Make<MiniMapManager>();
        minimap.mainCamera = new GameObject("Minimap Camera").AddComponent<Camera>();
        Fill(minimap);
        map = Make<MapGenerator>();
        map.minimap = new GameObject("Minimap").transform;
        // A room shows on the minimap once it is explored.
        map.minimapRoomPrefab = Child<SpriteRenderer>(prefabs, "Minimap Room").gameObject;
        map.minimapRoomPrefab.SetActive(false);
        map.iconPrefab = Child<SpriteRenderer>(prefabs, "Icon").gameObject;
        map.doorSprite = Child<Transform>(prefabs, "Door Sprite").gameObject;
        // A 2 by 1 room has 2 × (2 + 1) = 6 door slots, all closed since no door index is given;
        // DoorTriggers gives each slot a trigger.
        map.initRoom = RoomPrefab("Start", 2, 1);
        DoorTriggers(map.initRoom);
        // The widths i / 3 + 1 and heights i % 3 + 1 cover every size from 1 by 1 to 3 by 3; for
        // example, i = 5 gives a room 2 wide and 3 high.
        map.generalRooms = Enumerable.Range(0, 9).Select(i => GeneralRoom(i / 3 + 1, i % 3 + 1)).ToArray();
        // One boss room for each side it opens on, then the same for the last floor.
        map.finalRooms = Enumerable.Range(0, 8).Select(i => RoomPrefab((i < 4 ? "Boss " : "Last Boss ") + i, 1, 1, i % 4)).ToArray();

        Make<ObjectPoolManager>();
        GameObject sound = Child<AudioSource>(prefabs, "Sound").gameObject;
        GameObject popup = Child<TextMeshPro>(prefabs, "Popup").gameObject;
        popup.AddComponent<ParticleSystem>();
        // Each audio name gets a pool of one sound, loaded at once by the next line.
        Set(Make<AudioPoolManager>(), "pools", Enum.GetNames(typeof(EnumAudios)).Select(n => new AudioForPool { name = n, prefab = sound, poolSize = 1 }).ToArray());
        AudioPoolManager.Instance.LoadPool();
        Set(Make<PopUpEffectManager>(), "pools", Enumerable.Range(0, 5).Select(i => new EffectForPool { prefab = popup, poolSize = 1 }).ToArray());
        // Set writes the managers' non-public pool arrays, which have no public setter.
        Set(PopUpEffectManager.Instance, "ps_pools", Enumerable.Range(0, 31).Select(i => new PS_EffectForPool { prefab = popup, poolSize = 1 }).ToArray());
        Make<GamePlayManager>();
    }

    /// The touch controls' canvas with its six buttons, in the order of the Controls presets.
    CustomControls TouchControls()
    {
        CustomControls touch = new GameObject("Controls", typeof(RectTransform)).AddComponent<CustomControls>();
        touch.buttons = new[] { CustomButton.Sword, CustomButton.Spell, CustomButton.Jump, CustomButton.MoveLeft, CustomButton.MoveRight, CustomButton.Swipe }
            .Select(kind =>
            {
                CustomControlButton button = Child<CustomControlButton>(touch.gameObject, kind.ToString());
                button.typeCustomButton = kind;
                // Move left and move right are movement controls; every other button is an action.
                button.typeControl = kind == CustomButton.MoveLeft || kind == CustomButton.MoveRight ? TypeControl.Movement : TypeControl.Action;
                return button;
            }).ToArray();
        touch.buttons[1].gameObject.AddComponent<CoolDownButton>().imgFill = Child<Image>(touch.buttons[1].gameObject, "Fill");
        return touch;
    }

    /// A room prefab with its door slots (the given one open) and its variants.
    protected Room RoomPrefab(string name, int width, int height, int door = -1)
    {
        Room room = Child<Room>(prefabs, name);
        room.width = width;
        room.height = height;
        // Slots number 2 × (width + height), and only the slot equal to door opens; the default of
        // -1 leaves all of them closed.
        room.SetDoors(Enumerable.Range(0, 2 * (width + height)).Select(i => i == door).ToArray());
        // Every room prefab carries VariantsData, which the object count test fills in.
        room.gameObject.AddComponent<VariantsData>();
        return room;
    }

    GameObject GeneralRoom(int width, int height)
    {
        Room room = RoomPrefab("General", width, height);
        GeneralRoom general = room.gameObject.AddComponent<GeneralRoom>();
        general.doorTriggers = DoorTriggers(room);
        // One wall per trigger, at the same index, all named "Wall", so walls[i] hides or shows
        // with the door of slot i.
        general.doorWalls = general.doorTriggers.Select(t => Child<Transform>(room.gameObject, "Wall").gameObject).ToArray();
        return room.gameObject;
    }

    static GameObject[] DoorTriggers(Room room)
    {
        return Enumerable.Range(0, room.doors.Length).Select(i =>
        {
            DoorTrigger trigger = Child<DoorTrigger>(room.gameObject, "Door " + i);
            trigger.gameObject.AddComponent<SpriteRenderer>();
            // doorPosition is the index into room.doors that the tests use to find a trigger's
            // door.
            trigger.doorPosition = i;
            return trigger.gameObject;
        }).ToArray();
    }

    static PlayerAnimationsData Looks()
    {
        PlayerAnimationsData looks = ScriptableObject.CreateInstance<PlayerAnimationsData>();
        // Every Sprite[] field gets three empty frames, so no animation array is null.
        foreach (FieldInfo f in typeof(PlayerAnimationsData).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
            f.SetValue(looks, new Sprite[3]);
        // One running frame: the steps' sounds come with the second.
        looks.runSprites = new Sprite[1];
        return looks;
    }

    protected static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    protected static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // The false argument keeps the child's local position instead of its world position under
        // the parent.
        go.transform.SetParent(parent.transform, false);
        // GetComponent comes first because every GameObject already has a Transform, which cannot
        // be added a second time.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// Gives each empty GameObject field (the canvases and panels) an inactive child of its own.
    protected static void Fill(MonoBehaviour owner)
    {
        // GetFields without flags lists only public instance fields, and only those still holding
        // null are filled.
        foreach (FieldInfo f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && (GameObject)f.GetValue(owner) == null))
        {
            // The child is named after the field and starts inactive.
            GameObject go = Child<Transform>(owner.gameObject, f.Name).gameObject;
            go.SetActive(false);
            f.SetValue(owner, go);
        }
    }

    protected static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are looked up, and private fields declared on base types
        // are not found; a missing name gives null, and SetValue then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
