using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The boot loads the save and opens the main menu.
public class BootTests : GameTest
{
    string SaveFile { get { return Path.Combine(dataPath, "save.json"); } }

    [Fact]
    public void BootCreatesTheSaveOpensTheMenuAndTheNextBootReadsWhatWasSaved()
    {
        Boot();
        Assert.True(SceneManager.GetSceneByName("01_MainMenu").isLoaded);
        Assert.True(File.Exists(SaveFile));
        SaveManager.Instance.saveData.Gold = 123;
        SaveManager.Instance.SaveLocal();
        float playTime = SaveManager.Instance.saveData.PlayTime;
        // Nothing has been played yet, however many times the boot has saved.
        Assert.Equal(0f, playTime);
        NoExceptions();

        EngineLoop.Reset();
        Boot();
        Assert.Equal(123, SaveManager.Instance.saveData.Gold);
        // GameManager's load listener takes the play time from the save.
        Assert.Equal(playTime, GameManager.Instance.GetPlayedTime());
        Assert.True(SceneManager.GetSceneByName("01_MainMenu").isLoaded);
        NoExceptions();
    }

    [Fact]
    public void LoadRaisesPrestigeAfterNewGamesAndFallsBackToTheSelectedControlsPreset()
    {
        SaveData old = new SaveData { NumNewGames = 2, controlsSelectedID = 1, controlsData = null };
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(SaveFile, JsonUtility.ToJson(old));

        Boot();
        SaveData loaded = SaveManager.Instance.saveData;
        Assert.Equal(1, loaded.Prestige);
        Assert.Same(Resources.Load<Controls>("Controls").customControls[1], loaded.controlsData);
        Assert.Equal(1, JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFile)).Prestige);
    }
}
