/*
 * Decides when to ask for a rating from the total play time in the save data, and records the
 * player's answer. Each answer is saved at once and returns to the boss menu or the normal in-game
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour {

	private SaveManager _saveManager;

	public float minutesForRateUs = 45;
	public float minutesForRemind = 15;

	// Use this for initialization
	void Start () {
		_saveManager = Singleton<SaveManager>.Instance;
	}
	
	public bool CheckRateUs() {
		bool rate = false;
		// Read again here because this can run before Start.
		_saveManager = Singleton<SaveManager>.Instance;
		if (!_saveManager.saveData.RateUsDisabled) {
			if (!_saveManager.saveData.RateUsShown) {
				// The factor 60 implies TotalTime is in seconds: 45 minutes means the first ask
				// comes at 2700.
				if (_saveManager.saveData.globalStats.TotalTime >= minutesForRateUs * 60) {
					rate = true;
				}
			} else {
				if (_saveManager.saveData.globalStats.TotalTime >= _saveManager.saveData.TimeForRemindRate) {
					rate = true;
				}
			}
		}
		return rate;
	}

    private void CloseRateUs() {
		if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl) {
            SemiSingleton<InGameBossUI>.Instance.OpenMenu();
        } else {
            SemiSingleton<InGameUI>.Instance.OpenMenu();
        }
    }

    public void GoToRateUs() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER");
        // Both flags are set, so CheckRateUs never asks again.
        _saveManager.saveData.RateUsDisabled = true;
		_saveManager.saveData.RateUsShown = true;
		_saveManager.SaveLocal();
        CloseRateUs();
    }

    public void NeverRate() {
        _saveManager.saveData.RateUsDisabled = true;
		_saveManager.saveData.RateUsShown = true;
		_saveManager.SaveLocal();

        CloseRateUs();
    }

    public void RateLater() {
		_saveManager.saveData.RateUsShown = true;
        // The next ask comes 15 minutes of play later: at TotalTime 3000 it becomes 3900.
        _saveManager.saveData.TimeForRemindRate = _saveManager.saveData.globalStats.TotalTime + minutesForRemind * 60;
		_saveManager.SaveLocal();

        CloseRateUs();
    }

}
