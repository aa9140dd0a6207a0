/*
 * Drives the debug components through GameTest's Boot and EngineLoop, then checks their results.
 * SaveDebugger gets one row prefab per value kind and is opened after 02_Game loads; its edited
 * rows are force-saved and save.json is read back. MapEditorTesting runs with a one-entry object
 * pool. RoomStatistics is fed four room layouts before F2 is held, and ShowFPS runs for two
 * seconds. Row builds the row prefabs and Field finds the row shown for a save field.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameParts;

/// The debug tools (tests build in Debug, where Debug.isDebugBuild is true).
public class DebugToolTests : GameTest
{
    [Fact]
    public void SaveDebuggerShowsEachSaveFieldAndSavesTheEditedOnesAcrossScenes()
    {
        Boot();
        SaveDebugger debugger = Make<SaveDebugger>();
        debugger.intPrefab = Row<SaveDebuggerInt>();
        debugger.floatPrefab = Row<SaveDebuggerFloat>();
        debugger.boolPrefab = Row<SaveDebuggerBool>();
        debugger.stringPrefab = Row<SaveDebuggerString>();
        Wire(debugger);
        EngineLoop.Step();
        SceneManager.LoadScene("02_Game");
        EngineLoop.Step();
        // The debugger, made before the scene change, must still be there once 02_Game has loaded.
        Assert.True(debugger != null);

        debugger.Open();
        Assert.True(debugger.contentPanel.activeSelf);
        SaveDebuggerInt gold = (SaveDebuggerInt)Field(debugger, "Gold");
        // A fresh boot leaves Gold at 0, so its row shows the text "0".
        Assert.Equal("0", gold.input.text);
        Assert.Equal("Gold", gold.label.text);
        gold.input.text = "500";
        ((SaveDebuggerBool)Field(debugger, "HasPlayTutorial")).toggle.isOn = true;
        ((SaveDebuggerString)Field(debugger, "HeroName")).input.text = "ANA";
        // FoceSaveLocal keeps its spelling; the edited values reach save.json only through this
        // call.
        debugger.FoceSaveLocal();

        SaveData saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(dataPath, "save.json")));
        Assert.Equal(500, saved.Gold);
        Assert.True(saved.HasPlayTutorial);
        Assert.Equal("ANA", saved.HeroName);
        // Each row is taken as 140 units tall, so the content height is the row count times 140;
        // for example, 30 rows give 4200.
        Assert.Equal(debugger.group.Count * 140, debugger.content.sizeDelta.y);
        NoExceptions();
    }

    [Fact]
    public void MapEditorTestingLoadsThePoolAndPutsTheTestPlayerInPlay()
    {
        Boot();
        PlayerManager player = Player();
        // The flag is set before MapEditorTesting is made, so that component finds the player
        // already marked for testing.
        player.inTesting = true;
        ObjectPoolManager pool = Make<ObjectPoolManager>();
        Set(pool, "pools", new[] { new ObjectForPool { name = "COIN", prefab = new GameObject("Coin"), poolSize = 2 } });
        Make<MapEditorTesting>();
        EngineLoop.Run(1f);

        Assert.True(pool.GetIsPoolLoaded());
        // A pool size of 2 gives two coin clones as children of the pool.
        Assert.Equal(2, pool.transform.childCount);
        Assert.Equal(State.Game, GameManager.Instance.GetState());
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(0f, player.GetRigidBody().gravityScale);
        NoExceptions();
    }

    [Fact]
    public void RoomStatisticsCountEachRoomLayoutAndF2ListsTheCommonestFirst()
    {
        RoomStatistics stats = Make<RoomStatistics>();
        bool[] doors = { true, false, false, true, false, true };
        // A layout counts by size and door values, not by array: the clone at 406 joins the array
        // at 405 for a count of 2, while the same doors at size 2 by 1 start a layout of their
        // own, and the all-closed array makes the third.
        stats.Add(1, 2, new bool[6]);
        stats.Add(1, 2, doors);
        stats.Add(1, 2, (bool[])doors.Clone());
        stats.Add(2, 1, (bool[])doors.Clone());
        Input.SetKey(KeyCode.F2, true);
        EngineLoop.Step();

        List<Statistics> layouts = Get<List<Statistics>>(stats, "roomStatistics");
        // The counts 2, 1, 1 only come in this order after F2 has sorted the list.
        Assert.Equal(new[] { 2, 1, 1 }, layouts.ConvertAll(l => l.count));
        Assert.Equal(4, Get<int>(stats, "total"));
        NoExceptions();
    }

    [Fact]
    public void ShowFPSShowsTheFrameRateOfTheLastFrames()
    {
        ShowFPS fps = Make<ShowFPS>();
        EngineLoop.Run(2f);
        // The precision 0 compares the shown rate rounded to whole numbers, so any value from 59.5
        // up to 60.5 passes.
        Assert.Equal(60f, float.Parse(Get<string>(fps, "text")), 0);
        NoExceptions();
    }

    /// A row prefab of the debugger: its label and the control that edits the value.
    static GameObject Row<T>() where T : SaveDebuggerVariable
    {
        GameObject row = new GameObject(typeof(T).Name);
        Wire(row.AddComponent<T>());
        return row;
    }

    static SaveDebuggerVariable Field(SaveDebugger debugger, string name)
    {
        // Find gives null when no row holds a field of that name, and reading variableInput then
        // throws a NullReferenceException.
        SaveDebuggerGroup row = debugger.group.Find(g => g.field.Name == name);
        return row.variableInput;
    }
}
