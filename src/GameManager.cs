using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game state machine, the total play time, and the load and save hooks. Each Invoke
/// method only fires from certain states and does nothing otherwise.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    #region VARIABLES DECLARATE

    [Header("Programmer variables")]
    public GameObject changelogPanel;

    public NewGamePlusData newGamePlusData;
    public Controls defaultControls; // los controles por defecto
    [HideInInspector]
    public bool missionsFirstTimeShown; // Flag para saber si se ha visto el panel de rewards del submenu de wins/misiones

    [Header("Game designer variables")]
    public int coinsForGem = 100;

    [SerializeField]
    private State _state; // Variable que controla el estado actual del juego
    private float playTime = 0; // Variable que controla el total de tiempo jugado en la partida

    // Listeners
    [SerializeField]
    private List<ListenerFunction> _onEnterDungeonList;
    private List<ListenerFunction> _onLoadingMapList;
    private List<ListenerFunction> _onGameList;
    private List<ListenerFunction> _onEndGameList;
    private List<ListenerFunction> _onLevelCompletedList;

    // Time control
    private float _initTime; // Variable que guarda el tiempo en el momento de jugar una partida. Se recalcula cada vez que se entra en el estado de juego
    private float _endTime; // Variable que guarda el tiempo en el momento de acabar una partida. Se recalcula cada vez que se sale del estado de juego

    #endregion

    #region UNITY_METHODS

    private void Awake()
    {
        // Singleton
        base.Awake();

        _onEnterDungeonList = new List<ListenerFunction>();
        _onLoadingMapList = new List<ListenerFunction>();
        _onGameList = new List<ListenerFunction>();
        _onEndGameList = new List<ListenerFunction>();
        _onLevelCompletedList = new List<ListenerFunction>();

        // These hooks are registered in Awake, so SaveManager's instance must exist before this
        // object wakes.
        SaveManager.Instance.AddOnLoadListener(OnLoad);
        SaveManager.Instance.AddOnSaveListener(OnSave);

        // Language config
        string currentLanguage = Application.systemLanguage.ToString();
        // Catalan speakers get the Spanish text. OnLoad later overrides this if the save holds a
        // language.
        if (currentLanguage.Equals("Spanish") || currentLanguage.Equals("Catalan")) LocalizationManager.Instance.LoadLocalizedText("Spanish");
        else if (currentLanguage.Equals("Russian")) LocalizationManager.Instance.LoadLocalizedText("Russian");
        else LocalizationManager.Instance.LoadLocalizedText("English");
    }

    public static bool IsTablet()
    {
        // Screen.dpi can be 0 on some devices, which turns these values into infinity and so
        // counts the device as a tablet.
        var horWidth = Screen.width / Screen.dpi;
        var verHeight = Screen.height / Screen.dpi;
        var screenSize = Mathf.Sqrt(Mathf.Pow(horWidth, 2) + Mathf.Pow(verHeight, 2));

        // A diagonal above 6.5 inches counts as a tablet.
        if (screenSize > 6.5f)
        {
            return true;
        }
        else { return false; }
    }

    #endregion

    #region ONLOAD_ONSAVE

    // FUNCIÓN QUE SE EJECUTA EN LA CARGA DE PARTIDA
    private void OnLoad()
    {
        SaveData aux = SaveManager.Instance.saveData;

        // Control del lenguaje
        if(aux.language.Equals("None") || aux.language.Equals(string.Empty) || aux.language == string.Empty)
        {
            // Idioma de usuario
            string currentLanguage = Application.systemLanguage.ToString();

            // Asignamos el idioma correspondiente al lenguaje del usuario
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Catalan:
                case SystemLanguage.Spanish:
                    aux.language = "Spanish";
                    break;
                case SystemLanguage.Russian:
                    aux.language = "Russian";
                    break;
                default:
                    aux.language = "English";
                    break;
            }
        }
        else LocalizationManager.Instance.LoadLocalizedText(aux.language);

        playTime = aux.PlayTime;

        // Cargamos las opciones de sonido
        AudioManager.Instance.OnLoad();

        if (aux.BatterySaverOn)
        {
            Application.targetFrameRate = 30;
        }
        else {
            Application.targetFrameRate = 60;
        }
        // A missing or empty controls layout falls back to the selected default preset.
        // controlsSelectedID must be a valid index into customControls.
        if (aux.controlsData == null || aux.controlsData.positions == null || aux.controlsData.positions.Length == 0) aux.controlsData = defaultControls.customControls[aux.controlsSelectedID];

        // Saves with completed new games but no prestige are raised to prestige 1 and saved right
        // away.
        if (aux.Prestige == 0 && aux.NumNewGames > 0)
        {
            aux.Prestige = 1;
            SaveManager.Instance.SaveLocal();
        }
    }

    // FUNCIÓN QUE SE EJECUTA EN EL MOMENTO DE GUARDAR
    private void OnSave()
    {
        SaveData aux = SaveManager.Instance.saveData;

        aux.ReleaseVersion = SaveManager.Instance.GetIsReleaseVersion();
        aux.PlayTime = playTime;
    }

    #endregion

    #region SET_STATE

    public void AddOnLoadingMapFunction(ListenerFunction function)
    {
        _onLoadingMapList.Add(function);
    }

    public void RemoveOnLoadingMapFunction(ListenerFunction function)
    {
        _onLoadingMapList.Remove(function);
    }

    public void InvokeOnLoadingMap()
    {
        // Loading a map is allowed from Menu, LevelCompleted or Game. Listeners run before the
        // state changes, so they still see the old state.
        if (_state != State.Menu && _state != State.LevelCompleted && _state != State.Game) return;

        for (int i = 0; i < _onLoadingMapList.Count; i++)
        {
            _onLoadingMapList[i]();
        }

        _state = State.LoadingMap;
    }

    public void AddOnEnterDungeonFunction(ListenerFunction function)
    {
        _onEnterDungeonList.Add(function);
    }

    public void RemoveOnEnterDungeonFunction(ListenerFunction function)
    {
        _onEnterDungeonList.Remove(function);
    }

    public void InvokeOnEnterDungeon()
    {
        if (_state != State.LoadingMap) return;

        for (int i = 0; i < _onEnterDungeonList.Count; i++)
        {
            _onEnterDungeonList[i]();
        }

        _state = State.EnterDungeon;
    }

    public void AddOnGameFunction(ListenerFunction function)
    {
        _onGameList.Add(function);
    }

    public void RemoveOnGameFunction(ListenerFunction function)
    {
        _onGameList.Remove(function);
    }

    public void InvokeOnGame()
    {
        if (_state != State.LoadingMap && _state != State.EnterDungeon && _state != State.EndGame && _state != State.LevelCompleted) return;

        for (int i = 0; i < _onGameList.Count; i++)
        {
            _onGameList[i]();
        }

        _state = State.Game;

        // Time.timeSinceLevelLoad resets on scene load, so the start time is taken again each time
        // Game is entered.
        _initTime = Time.timeSinceLevelLoad;
    }

    public void AddOnEndGameFunction(ListenerFunction function)
    {
        _onEndGameList.Add(function);
    }

    public void RemoveOnEndGameFunction(ListenerFunction function)
    {
        _onEndGameList.Remove(function);
    }

    public void InvokeOnEndGame()
    {
        if (_state != State.Game && _state != State.EndGame) return;

        // Time is added before the listeners run and save. The EndGame to EndGame transition is
        // allowed, so calling this twice adds time twice.
        AddTimePlayed();

        for (int i = 0; i < _onEndGameList.Count; i++)
        {
            _onEndGameList[i]();
        }

        _state = State.EndGame;
    }

    public void AddOnLevelCompletedFunction(ListenerFunction function)
    {
        _onLevelCompletedList.Add(function);
    }

    public void RemoveOnLevelCompletedFunction(ListenerFunction function)
    {
        _onLevelCompletedList.Remove(function);
    }

    public void InvokeOnLevelCompleted()
    {
        if (_state != State.Game && _state != State.LevelCompleted) return;

        AddTimePlayed();

        for (int i = 0; i < _onLevelCompletedList.Count; i++)
        {
            _onLevelCompletedList[i]();
        }

        _state = State.LevelCompleted;
    }

    // FUNCION QUE AÑADE EL TIEMPO JUGADO EN PARTIDAS DESDE QUE SE ABRE EL JUEGO
    public void AddTimePlayed()
    {
        // Play time grows by the span since the last InvokeOnGame. Example: entering Game at 10
        // and ending at 70 adds 60.
        _endTime = Time.timeSinceLevelLoad;
        playTime += _endTime - _initTime;
    }
    #endregion

    // Versiones legacy, cuyos datos no se pueden migrar
    public void ShowWaringAlpha(Transform parent)
    {
        SaveData aux = SaveManager.Instance.saveData;
        if (!aux.VersionChangelogShown)
        {
            aux.VersionChangelogShown = true;
            Instantiate(changelogPanel, parent);
        }
    }


    #region GETTERS_AND_SETTERS

    public State GetState()
    {
        return _state;
    }

    public void SetState(State newState)
    {
        _state = newState;
    }

    public float GetPlayedTime()
    {
        return playTime;
    }


    #endregion
}
