using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the saved run in SaveManager's saveData: SaveRun fills a fresh RunData and writes it,
/// DeleteRunSave clears it and writes again.
/// </summary>
public class RunSaveManager : SemiSingleton<RunSaveManager>
{
    public Button btSave;
    public Button btContinue;

    private SaveManager _saveManager;
    private PlayerManager _player;
    private StatsManager _statsManager;

    // Start is called before the first frame update
    void Start()
    {
        _saveManager = Singleton<SaveManager>.Instance;
        _player = SemiSingleton<PlayerManager>.Instance;
        _statsManager = SemiSingleton<StatsManager>.Instance;
    }

    /// <summary>
    /// Lo invoca el OnClick del botón de Save, quitando antes los botones de Save y Continue. 
    /// </summary>
    public void SaveAndQuit()
    {
        // The buttons are disabled before saving so a second click cannot start another save while
        // this one runs.
        if (btSave != null) btSave.interactable = false;
        if (btContinue != null) btContinue.interactable = false;
        SaveRun();

        // Boss levels use their own UI, so the menu opened after saving depends on isBoosLvl.
        if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl) SemiSingleton<InGameBossUI>.Instance.OpenMenu();
        else SemiSingleton<InGameUI>.Instance.OpenMenu();
    }

    /// <summary>
    /// Guarda la partida en curso. 
    /// </summary>
    public void SaveRun()
    {
        // SaveRun can be called before Start has run, so the references are fetched here
        // if they are still missing.
        if (_saveManager == null) _saveManager = Singleton<SaveManager>.Instance;
        if (_player == null) _player = SemiSingleton<PlayerManager>.Instance;
        if (_statsManager == null) _statsManager = SemiSingleton<StatsManager>.Instance;

        _saveManager.saveData.isRunSaved = true;

        // A new RunData replaces the old one, so no field from an earlier save remains.
        _saveManager.saveData.runData = new RunData();
        _saveManager.saveData.runData.Gold = _player.GetNGold();
        _saveManager.saveData.runData.Life = _player.GetLife();
        _saveManager.saveData.runData.Mana = _player.GetMana();
        _saveManager.saveData.runData.Powers = GetAllPowerTypes();
        _saveManager.saveData.runData.Stats = _statsManager.GetRunStats();
        _saveManager.saveData.runData.EpicPotions = SemiSingleton<GamePlayManager>.Instance.epicPotions.GetActualUses();
        _saveManager.saveData.runData.Level = SemiSingleton<GamePlayManager>.Instance.GetLvl();
        _saveManager.saveData.runData.Stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        _saveManager.saveData.runData.hasUsedFreeRevive = SemiSingleton<GamePlayManager>.Instance.GetHasUsedRevive();
        _saveManager.saveData.runData.StatsTemp = _player.statsTemp;

        // Nothing reaches storage until SaveLocal; the fields set above only change saveData in
        // memory.
        _saveManager.SaveLocal();
    }

    /// <summary>
    /// Elimina la partida en curso guardada.
    /// </summary>
    public void DeleteRunSave()
    {
        if (_saveManager == null) _saveManager = Singleton<SaveManager>.Instance;

        // DeleteRunSave clears the flag and also resets runData, so no stale values from the old
        // run stay in the saved data.
        _saveManager.saveData.isRunSaved = false;
        _saveManager.saveData.runData = new RunData();

        _saveManager.SaveLocal();
    }

    /// <summary>
    /// Invocado antes de guardar, genera un array de powerTypes a partir de un array de powers.
    /// </summary>
    /// <returns></returns>
    public PowerType[] GetAllPowerTypes()
    {
        Power[] powers = _player.GetComponent<InventoryManager>().GetAllPowers();
        PowerType[] powerTypes = new PowerType[powers.Length];

        for (int i = 0; i < powerTypes.Length; i++)
        {
            powerTypes[i] = powers[i].type;
        }

        return powerTypes;
    }
    /// <summary>
    /// Invocado al cargar una partida, genera un array de powers a partir de un array de powerTypes.
    /// </summary>
    /// <returns></returns>
    public Power[] GetPowersFromTypes()
    {
        // A saved run stores only PowerType values, so each one has to be matched back to a Power
        // asset.
        PowerType[] powerTypes = _saveManager.saveData.runData.Powers;
        Power[] powers = new Power[powerTypes.Length];

        Power[] allPowers = Resources.LoadAll<Power>("GameData/Powers");

        for (int i = 0; i < powerTypes.Length; i++)
        {
            for (int j = 0; j < allPowers.Length; j++)
            {
                // There is no break, so if two assets share a type the last one wins; a type with
                // no match leaves a null entry.
                if (powerTypes[i] == allPowers[j].type) powers[i] = allPowers[j];
            }
        }

        return powers;
    }
}
