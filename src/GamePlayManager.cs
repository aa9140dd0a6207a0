/*
 * Tracks a run's position as stage and level and moves the run forward through GameManager's state
 * listeners. Start charges the dungeon entry cost on a fresh run and registers InitRun and EndRun
 * as game-start and game-end listeners, which OnDestroy removes. InitRun restores a saved run and
 * then deletes that save. LevelCompleted advances the level, the stage, or into the boss scene,
 * and SaveRun banks the run's gold and stats into the save data.
 */
using UnityEngine;

public class GamePlayManager : SemiSingleton<GamePlayManager>
{
    /// <summary>
    /// InitRun restores this from the saved run; other code reads and writes it through the getter
    /// and setter.
    /// </summary>
    bool _hasUsedRevive;

    /// <summary>
    /// Set when LevelCompleted changes the stage; cleared only through SetNeedToChangeSprites.
    /// </summary>
    bool _needToChangeSprites;
    public bool isBoosLvl;

    public bool testing;

    SaveManager _saveManager;
    PlayerManager _player;

    public EpicPotion epicPotions;

    #region VARIABLES DECLARATE

    [SerializeField]
    private int _numStage = 1; // Se controlan en la generacion procedural
    [SerializeField]
    private int _numLvl = 1;

    /// <summary>
    /// Three levels per stage and three stages before the boss give nine regular levels per run.
    /// </summary>
    int _maxLvlPerStage = 3;
    int _maxStagesForBoss = 3;

    public string actualRoom = string.Empty;

    // Gold rewards
    public int goldForKillBoss = 10000;

    public int gemsForKillBoss = 80;
    #endregion

    #region UNITY_METHODS
    void Start()
    {
        GameManager.Instance.AddOnGameFunction(InitRun);
        GameManager.Instance.AddOnEndGameFunction(EndRun);

        _saveManager = SaveManager.Instance;

        _player = PlayerManager.Instance;


        // Si el player no ha jugado al tutorial este Run no cuenta, es solo un game over para poder empezar desde 0
        if (_saveManager.saveData.HasPlayTutorial)
        {
            // The entry cost applies only when a run starts fresh at stage 1, level 1; a saved run
            // (a resume, or the boss scene) pays nothing. entryCost is the fraction of gold
            // charged, rounded up, and the total is clamped at 0.
            if ((_numStage == 1 && _numLvl == 1) && !_saveManager.saveData.isRunSaved && !_player.inTesting)
            {
                // With 1000 gold and an entryCost of 0.15, CeilToInt(150) = 150 is taken, leaving
                // 850; with 7 gold and 0.15, CeilToInt(1.05) = 2 is taken, leaving 5.
                _saveManager.saveData.Gold -= (Mathf.CeilToInt(_saveManager.saveData.Gold * PlayerManager.Instance.statsTemp.entryCost));
                if (_saveManager.saveData.Gold < 0) _saveManager.saveData.Gold = 0;

                StatsManager.Instance.AddDungeonKeysBought();
                EventManager.Instance.OnStatsChanged();

                _saveManager.SaveLocal();
            }

            // With testing set, no loading-map transition is requested here.
            if (!testing)
            {
                GameManager.Instance.InvokeOnLoadingMap();
            }
        }
        else
        {
            // GameManager.InvokeOnGame acts only from the LoadingMap, EnterDungeon, EndGame or
            // LevelCompleted states; from any other state it returns without calling InitRun or
            // changing state.
            GameManager.Instance.InvokeOnGame();
        }
        _hasUsedRevive = false;
        _needToChangeSprites = false;
    }

    void Update()
    {

    }

    #endregion

    #region ON_INIT_END_RUN

    void InitRun()
    {
        Debug.Log("Init run, gameplay manager");
        AudioManager.Instance.PlaySong(EnumMusic.GameMusic);
        Debug.Log("Init run, gameplay manager2");
        AudioManager.Instance.PlayAmbientSound();
        // Si el player no ha jugado al tutorial este Run no cuenta, es solo un game over para poder empezar desde 0
        if (_saveManager.saveData.HasPlayTutorial)
        {
            // Restores gold, life, mana, stage and level, epic potion uses, powers and stats from
            // runData, then deletes the run save so the same run cannot be restored twice.
            if (_saveManager.saveData.isRunSaved)
            {
                _hasUsedRevive = _saveManager.saveData.runData.hasUsedFreeRevive;
                _player.SetGold(_saveManager.saveData.runData.Gold);
                _player.SetLife(_saveManager.saveData.runData.Life);
                _player.SetMana(_saveManager.saveData.runData.Mana);

                _numLvl = _saveManager.saveData.runData.Level;
                _numStage = _saveManager.saveData.runData.Stage;
                epicPotions.SetActualUses(_saveManager.saveData.runData.EpicPotions);

                _player.GetComponent<InventoryManager>().SetAllPowers(RunSaveManager.Instance.GetPowersFromTypes());

                StatsManager.Instance.SetAllStats(_saveManager.saveData.runData.Stats);

                // si esta el mismo nivel (si la key era en el mismo nivel)
                if (_saveManager.saveData.runData.StatsTemp.level == _saveManager.saveData.statsPermanents.level)
                    _player.statsTemp = _saveManager.saveData.runData.StatsTemp;

                if (isBoosLvl)
                {
                    InGameBossUI.Instance.UpdateStats();
                    InGameBossUI.Instance.UpdateGoldText();
                } else
                {
                    InGameUI.Instance.UpdateStats();
                    InGameUI.Instance.UpdateGoldText();
                }

                    

                RunSaveManager.Instance.DeleteRunSave();
            }

            if (isBoosLvl) StatsManager.Instance.AddEnemyFound();
            else if (_numStage == 1 && _numLvl == 1)
            {

                EventManager.Instance.OnStatsChanged();
            }

            // Counts rooms across stages: stage 3, level 2 gives 2 + 3 × 2 = 8, and the boss level
            // reached after stage 3, level 3 gives 4 + 6 = 10.
            int roomNum = _numLvl + (_maxLvlPerStage * (_numStage - 1));
            StatsManager.Instance.UpdateMaxLevelReached(roomNum);
        }
    }

    void EndRun()
    {
        AudioManager.Instance.StopAmbientSound();
        RunSaveManager.Instance.DeleteRunSave();
    }



    /// <summary>
    /// Must run while the player still holds the run gold, because it adds GetNGold both to the
    /// gold-collected stat and to the saved total before the cloud save.
    /// </summary>
    public void SaveRun()
    {
        // Update score record
        StatsManager.Instance.UpdateScoreRecord(ScoreManager.Instance.CalculateFinalScore());
        StatsManager.Instance.SetTimeSinceLevelStarted();

        StatsManager sm = StatsManager.Instance;
        sm.AddTotalTime();
        sm.AddGoldCollected(_player.GetNGold());
        sm.AddTotalRoomsExplored();
        sm.AddTotalPowersLearned(InventoryManager.Instance.GetAllPowers().Length - 1);
        sm.AddTotalEnemiesKilled();
        sm.AddTotalChestsOpened();
        sm.AddTotalObjectsBroken();
        sm.AddTotalSpellCast();

        if (_player.GetIsDead()) StatsManager.Instance.AddDieTimes();

        _saveManager.saveData.Gold += _player.GetNGold();

        _saveManager.SaveCloud(false);
    }

    private void OnDestroy()
    {
        GameManager.Instance.RemoveOnGameFunction(InitRun);
        GameManager.Instance.RemoveOnEndGameFunction(EndRun);
    }
    #endregion

    /// <summary>
    /// Level 1 or 2 advances the level. Level 3 of stage 1 or 2 moves to level 1 of the next stage
    /// and flags a sprite change. Level 3 of stage 3 saves the run and loads the boss scene with
    /// the level raised to 4. A level completed while already on the boss level runs
    /// LevelBossCompleted. Every branch ends with a local save.
    /// </summary>
    public void LevelCompleted()
    {
        AudioManager.Instance.StopAmbientSound();
        AudioManager.Instance.StopSong();
        // Deactivate dynamic objects
        ObjectPoolManager.Instance.DeactivateObjects();
        // Move player away to dont overcollect collectables
        PlayerManager.Instance.transform.position = new Vector3(118, 176, 0);
        // Deactivate player
        PlayerManager.Instance.gameObject.SetActive(false);

        // Change room
        if (_numLvl < _maxLvlPerStage)
        {
            _numLvl++;
            StatsManager.Instance.AddLevelsCompleted();
            GameManager.Instance.InvokeOnLevelCompleted();
        }
        else if (_numStage < _maxStagesForBoss)
        {
            _numStage++;
            _numLvl = 1;
            _needToChangeSprites = true;
            StatsManager.Instance.AddLevelsCompleted();
            GameManager.Instance.InvokeOnLevelCompleted();
        }
        else if(!isBoosLvl)
        {
            isBoosLvl = true;
            _numLvl++;
            StatsManager.Instance.AddLevelsCompleted();
            // The run is saved before the scene load, so InitRun in the boss scene finds
            // isRunSaved and restores gold, life, stats, stage and level.
            RunSaveManager.Instance.SaveRun();
            Preloader.Instance.LoadSceneNow("04_BossScene", false);
        } else
        {
            // BossCompleted
            LevelBossCompleted();
        }
        _saveManager.SaveLocal();
    }

    public void LevelBossCompleted()
    {
        AudioManager.Instance.StopAmbientSound();
        AudioManager.Instance.StopSong();
        // Sets the state directly, so the listeners registered for InvokeOnLevelCompleted are not
        // called here.
        GameManager.Instance.SetState(State.LevelCompleted);
        InGameBossUI.Instance.cnvGame.SetActive(false);
        // The boss gold is added to the run gold, which SaveRun banks when the run stats open.
        // NumNewGames and Prestige each rise by one, which raises the drop multipliers in the next
        // cycle.
        PlayerManager.Instance.AddGold(goldForKillBoss, false);
        _saveManager.saveData.Gems += gemsForKillBoss;
        _saveManager.saveData.NumNewGames++;
        _saveManager.saveData.Prestige++;
        StatsManager.Instance.AddBossTrophies();
        StatsManager.Instance.AddGemsCollected(gemsForKillBoss);
        InGameBossUI.Instance.OpenVictory();
        _saveManager.SaveLocal();
    }

    #region GETTERS_SETTERS

    public void SetHasUsedRevive(bool value)
    {
        _hasUsedRevive = value;
    }

    public bool GetHasUsedRevive()
    {
        return _hasUsedRevive;
    }

    public bool GetNeedToChangeSprites()
    {
        return _needToChangeSprites;
    }

    public void SetNeedToChangeSprites(bool value)
    {
        _needToChangeSprites = value;
    }

    public int GetStage()
    {
        return _numStage;
    }

    public void SetStage(int newStage)
    {
        _numStage = newStage;
    }

    public int GetLvl()
    {
        return _numLvl;
    }

    public void SetLvl(int newLvl)
    {
        _numLvl = newLvl;
    }

    public bool GetIsBossLvl()
    {
        return isBoosLvl;
    }
    #endregion
}
