/*
 * Checks, through the game's own managers, three engine behaviours the game depends on: how a
 * singleton is found, replaced and carried across scene loads, how GameManager guards its state
 * changes, and when Preloader activates the managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The engine behaviour that the game's code relies on, seen through the game's own classes.
public class EngineTests : GameTest
{
    [Fact]
    public void SingletonIsFoundOrCreatedKeepsTheFirstAndSurvivesSceneLoads()
    {
        LocalizationManager first = LocalizationManager.Instance;
        Assert.Equal("LocalizationManager", first.gameObject.name);

        GameObject duplicate = new GameObject("Duplicate");
        duplicate.AddComponent<LocalizationManager>();
        ScoreManager score = ScoreManager.Instance;
        // By the next frame the second LocalizationManager has been destroyed, and Instance still
        // returns the first.
        EngineLoop.Step();
        Assert.True(duplicate == null);
        Assert.Same(first, LocalizationManager.Instance);

        SceneManager.LoadScene("01_MainMenu");
        EngineLoop.Step();
        // The first survives the load, while the ScoreManager taken before it is destroyed, so
        // Instance makes a new one.
        Assert.True(first != null);
        Assert.True(score == null);
        Assert.NotSame(score, ScoreManager.Instance);
    }

    [Fact]
    public void GameManagerRefusesATransitionFromTheWrongState()
    {
        GameManager game = Make<GameManager>();
        int entered = 0;
        game.AddOnGameFunction(() => entered++);

        // From None the game transition is refused. From Menu, LoadingMap is allowed but EndGame
        // is not, and the callback runs once, on the accepted Game transition.
        game.InvokeOnGame();
        Assert.Equal(State.None, game.GetState());

        game.SetState(State.Menu);
        game.InvokeOnLoadingMap();
        game.InvokeOnEndGame();
        Assert.Equal(State.LoadingMap, game.GetState());
        game.InvokeOnGame();
        Assert.Equal(State.Game, game.GetState());
        Assert.Equal(1, entered);
    }

    [Fact]
    public void PreloaderWakesTheManagersAfterItsSecond()
    {
        GameObject managers = new GameObject("Managers");
        managers.SetActive(false);
        GameObject audio = new GameObject("Audio");
        audio.SetActive(false);
        Preloader preloader = Make<Preloader>();
        preloader.managers = managers;
        preloader.audioManager = audio;

        EngineLoop.Run(1f);
        Assert.False(managers.activeSelf);
        EngineLoop.Step();
        Assert.True(managers.activeSelf);
        Assert.True(audio.activeSelf);
        NoExceptions();
    }
}
