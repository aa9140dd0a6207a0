/*
 * Shows the player's three daily missions in one of two places. In the Game location, the panel
 * appears once per session and pauses the game while open, and it pays out missions that are
 * finished but not yet rewarded. Elsewhere it fetches the current time from a server, refreshes or
 * reloads missions when the server day differs from the saved day, and then runs a local clock
 * that counts down to the next midnight. LoadMission fills the slots from MissionManager and
 * SaveManager, RewardAnim credits gold or gems, and WatchAddForReload swaps an unfinished mission
 * after a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class MissionPanel : MonoBehaviour {
	public MissionPanelLocation location;
	public Button doneButton;
	public TextMeshProUGUI textRemaining;
	public GameObject loadingText;
	public Image[] backgrounds;
	public Sprite uncompleteBackground;
	public Sprite completeBackground;
	public Image[] images;
	public TextMeshProUGUI[] descriptions;
	public Slider[] sliders;
	public Image[] backgroundSlider;
	public Color uncompleteBackgroundSlider;
	public Color completeBackgroundSlider;
	public TextMeshProUGUI[] textSlider;
	public TextMeshProUGUI[] rewards;
	public TextMeshProUGUI[] getRewards;
	public GameObject[] refreshButtons;

	/// <summary>
	/// Clock state: init is the current server time, final is the next midnight after it, and day
	/// through second form the running clock that Update advances. now records the local time at
	/// which init was last set.
	/// </summary>
	private System.DateTime init;
	private System.DateTime final;
	private int day, month, year, hour, min;
	private float second;
	/// <summary>
	/// Set once the server time is parsed. It switches OnEnable to a local catch-up and lets Update
	/// run the clock.
	/// </summary>
	private bool received = false;
	private System.DateTime now;

	public bool inRewardAnimation = false;
	/// <summary>
	/// missionToReload and nextMission carry the slot and its replacement index from
	/// WatchAddForReload to the success callback.
	/// </summary>
	private int missionToReload;
	private int nextMission;

	private void Start()
	{
		// The Game-location panel shows only while GameManager.missionsFirstTimeShown is false,
		// then sets that flag, so later Starts hide the panel at once.
		if (location == MissionPanelLocation.Game)
		{
			if (Singleton<GameManager>.Instance.missionsFirstTimeShown)
			{
				this.gameObject.SetActive(false);
				return;
			} else {
				Singleton<GameManager>.Instance.missionsFirstTimeShown = true;
				for(int i = 0; i < 3; i++)
				{
					// A slot gets a refresh button only while its mission is unfinished and
					// saveData.missionSkip is false. Once a skip is used, every refresh button
					// goes off.
					if (Singleton<MissionManager>.Instance.missionData[i].currentValue < Singleton<MissionManager>.Instance.mission[i].objective && !Singleton<SaveManager>.Instance.saveData.missionSkip)
					{
						refreshButtons[i].SetActive(true);
					} else {
						refreshButtons[i].SetActive(false);
					}
				}
			}
		}
	}

	private void OnEnable()
	{
		if (loadingText != null)
			loadingText.GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_loading");

		if (location == MissionPanelLocation.Game)
		{
			// The game is paused while the panel is open, so the pop-in tween must ignore time
			// scale to progress. OnDisable sets the scale back to 1.
			Time.timeScale = 0;

			LoadMission();

			this.gameObject.transform.localScale = new Vector3(0, 0, 0);
			LeanTween.scale(this.gameObject, new Vector3(1, 1, 1), 0.3f).setEaseOutBack().setIgnoreTimeScale(true);

			return;
		}
		
		if (textRemaining != null)
			textRemaining.text = "";

		// The first opening asks the server for the time. Later openings move init forward by the
		// local time elapsed since now and recompute the countdown without a request. For example,
		// a panel closed at 22:15 server time and reopened 30 minutes later shows 1h 15min.
		if (!received)
			StartCoroutine(AskHour());
		else
		{
			var timeOut = System.DateTime.Now - now;
			init += timeOut;
			now = System.DateTime.Now;
			
			day = init.Day;
			month = init.Month;
			year = init.Year;
			hour = init.Hour;
			min = init.Minute;
			second = init.Second;
			// AddDays carries the next midnight over month and year ends.
			final = new System.DateTime(year, month, day, 0, 0, 0).AddDays(1);
			if (textRemaining != null)
			{
				var duration = final - init;
				textRemaining.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_time") + duration.Hours + "h " + duration.Minutes + "min";
			}
			LoadMission();
		}

		for (int i = 0; i < 3; i++)
		{
			if (Singleton<MissionManager>.Instance.missionData[i].currentValue < Singleton<MissionManager>.Instance.mission[i].objective && !Singleton<SaveManager>.Instance.saveData.missionSkip)
			{
				refreshButtons[i].SetActive(true);
			}
			else
			{
				refreshButtons[i].SetActive(false);
			}
		}
	}

	private void OnDisable()
	{
		if (location == MissionPanelLocation.Game)
		{
			Time.timeScale = 1;
		}

		// Hides the three slots and shows the loading text, so the next opening stays in a loading
		// state until LoadMission runs.
		for (int i = 0; i < 3; i++)
		{
			backgrounds[i].gameObject.SetActive(false);
			if(loadingText != null)
				loadingText.SetActive(true);
		}
	}

	/// <summary>
	/// Expects a reply of day, month, year, hour, minute and second separated by slashes. A request
	/// error shows a connection message, or closes the panel when there is no loading text. A reply
	/// without exactly six parts leaves received false and the panel loading. A part that is not a
	/// number makes Parse throw, which ends the coroutine.
	/// </summary>
	IEnumerator AskHour()
	{
		string url = "https://missions.example/InfoGames/CurrentTime.php";
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			if (loadingText != null)
			{
				loadingText.GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_conection_fail");
			} else {
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			string[] parts = www.text.Split("/"[0]);
			
			if (parts.Length == 6)
			{
				day = int.Parse(parts[0]);
				month = int.Parse(parts[1]);
				year = int.Parse(parts[2]);
				hour = int.Parse(parts[3]);
				min = int.Parse(parts[4]);
				second = float.Parse(parts[5]);
				
				// The day key joins day, month and year with no separator. A key that differs from
				// saveData.missionsDay refreshes the missions and saves the new key. A matching
				// key reloads the stored missions.
				string aux = string.Empty + day + "" + month + "" + year;
				if (!aux.Equals(Singleton<SaveManager>.Instance.saveData.missionsDay))
				{
					Singleton<MissionManager>.Instance.RefreshMissions();

					for (int i = 0; i < 3; i++)
					{
						if (Singleton<MissionManager>.Instance.missionData[i].currentValue < Singleton<MissionManager>.Instance.mission[i].objective && !Singleton<SaveManager>.Instance.saveData.missionSkip)
						{
							refreshButtons[i].SetActive(true);
						}
						else
						{
							refreshButtons[i].SetActive(false);
						}
					}

					Singleton<SaveManager>.Instance.saveData.missionsDay = aux;
					Singleton<SaveManager>.Instance.SaveLocal();

				} else {
					Singleton<MissionManager>.Instance.LoadCurrentMissions();
				}
				
				now = System.DateTime.Now;
				// init drops the fractional second. The countdown shows whole hours and minutes,
				// e.g. a server time of 22:15:30 gives 1h 44min until midnight.
				init = new System.DateTime(year, month, day, hour, min, (int)second);
				final = new System.DateTime(year, month, day, 0, 0, 0).AddDays(1);
				var duration = final - init;
				if (textRemaining != null)
				{
					textRemaining.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_time") + duration.Hours + "h " + duration.Minutes + "min";
				}
				received = true;
				LoadMission();
			}
		}
	}

	private void Update()
	{
		// In the editor only, pressing Z refreshes the missions and redraws the slots.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Z))
		{
			Singleton<MissionManager>.Instance.RefreshMissions();
			LoadMission();
		}

		// received is set only by AskHour, which Game-location panels never start, so this clock
		// runs only outside the game. Scaled frame time carries into minutes and hours, and the
		// countdown is redrawn at each minute boundary. At hour 24 the date moves forward one day
		// and the missions refresh.
		if (received)
		{
			second += Time.deltaTime;
			if (second >= 60)
			{
				second -= 60;
				min++;

				if (min >= 60)
				{
					min -= 60;
					hour++;

					if (hour >= 24)
					{
						hour -= 24;
						System.DateTime nextDay = new System.DateTime(year, month, day).AddDays(1);
						day = nextDay.Day;
						month = nextDay.Month;
						year = nextDay.Year;
						final = new System.DateTime(year, month, day, 0, 0, 0).AddDays(1);
						Singleton<MissionManager>.Instance.RefreshMissions();
						LoadMission();
					}
				}
				
				// The extra second changes the minute shown, e.g. at 23:59:00 the duration is 59
				// seconds and shows 0h 0min rather than 0h 1min.
				init = new System.DateTime(year, month, day, hour, min, (int)second).AddSeconds(1);
				var duration = final - init;
				if (textRemaining != null)
				{
					textRemaining.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_time") + duration.Hours + "h " + duration.Minutes + "min";
				}
			}
		}
	}

	/// <summary>
	/// Fills the three slots from MissionManager.mission and from the progress in
	/// saveData.missionData. In the Game location, a finished mission whose saved reward flag is
	/// false goes through the reward animation, and the done button stays locked until the
	/// animation ends. Other finished missions show as completed, and unfinished ones show their
	/// progress and reward.
	/// </summary>
	private void LoadMission()
	{
		if (loadingText != null)
		{
			loadingText.SetActive(false);
		}

		if(location == MissionPanelLocation.Game)
		{
			for (int i = 0; i < 3; i++)
			{
				if (Singleton<MissionManager>.Instance.missionData[i].currentValue < Singleton<MissionManager>.Instance.mission[i].objective && !Singleton<SaveManager>.Instance.saveData.missionSkip)
				{
					refreshButtons[i].SetActive(true);
				}
				else
				{
					refreshButtons[i].SetActive(false);
				}
			}
		}
		
		for (int i = 0; i < 3; i++)
		{
			backgrounds[i].gameObject.SetActive(true);
			int currentVal = Singleton<SaveManager>.Instance.saveData.missionData[i].currentValue;
			int objective = Singleton<MissionManager>.Instance.mission[i].objective;
			
			if (currentVal >= objective)
			{
				if (location == MissionPanelLocation.Game && Singleton<SaveManager>.Instance.saveData.missionData[i].reward == false)
				{
					doneButton.interactable = false;
					InitRewardAnimation(i);
				}
				else
				{
					backgrounds[i].sprite = completeBackground;
					images[i].sprite = Singleton<MissionManager>.Instance.mission[i].image;
					descriptions[i].text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[i].description1) + " " + Singleton<MissionManager>.Instance.mission[i].objective + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[i].description2);
					sliders[i].value = 1;
					backgroundSlider[i].color = completeBackgroundSlider;
					textSlider[i].text = objective + "/" + objective;
					rewards[i].text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_completed");
				}
			}
			else
			{
				backgrounds[i].sprite = uncompleteBackground;
				images[i].sprite = Singleton<MissionManager>.Instance.mission[i].image;
				descriptions[i].text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[i].description1) + " " + Singleton<MissionManager>.Instance.mission[i].objective + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[i].description2);
				sliders[i].value = (float)currentVal / (float)objective;
				backgroundSlider[i].color = uncompleteBackgroundSlider;
				textSlider[i].text = currentVal + "/" + objective;
				// The reward text uses TextMeshPro sprite tags. rewardType 0 shows sprite 0 and
				// every other type shows sprite 1, the same split RewardAnim uses to pay gold or
				// gems.
				rewards[i].text = Singleton<MissionManager>.Instance.mission[i].reward + " " + ((int)Singleton<MissionManager>.Instance.mission[i].rewardType == 0 ? "<sprite=0>" : "<sprite=1>");
			}
		}
	}

	/// <summary>
	/// Sets the slot to its unfinished look at zero progress so that RewardAnim can fill it.
	/// </summary>
	private void InitRewardAnimation(int num)
	{
		backgrounds[num].sprite = uncompleteBackground;
		backgroundSlider[num].color = uncompleteBackgroundSlider;
		images[num].sprite = Singleton<MissionManager>.Instance.mission[num].image;
		descriptions[num].text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description1) + " " + Singleton<MissionManager>.Instance.mission[num].objective + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description2);
		rewards[num].text = Singleton<MissionManager>.Instance.mission[num].reward + " " + ((int)Singleton<MissionManager>.Instance.mission[num].rewardType == 0 ? "<sprite=0>" : "<sprite=1>");
		sliders[num].value = 0;
		textSlider[num].text = "0/" + Singleton<MissionManager>.Instance.mission[num].objective;

		StartCoroutine(RewardAnim(num));
	}

	/// <summary>
	/// Fills the slider over one second of unscaled time, because the game is paused. The label
	/// counts (int)(fraction × objective), e.g. 0.45 seconds into an objective of 10 shows 4/10.
	/// The coroutine then marks the slot completed, sets the reward flag and adds the reward to
	/// Gold for rewardType 0 or to Gems otherwise, with the matching StatsManager totals, before
	/// saving.
	/// </summary>
	private IEnumerator RewardAnim(int num)
	{
		float totalTime = 1f;
		float currentTime = 0.0f;

		int obj = Singleton<MissionManager>.Instance.mission[num].objective;

		while(currentTime < totalTime)
		{
			float perc = currentTime / totalTime;
			int val = (int)(perc * obj);

			if(val >= obj)
				break;

			sliders[num].value = perc;
			textSlider[num].text = val + "/" + obj;

			currentTime += Time.unscaledDeltaTime;
				
			yield return null;
		}

		backgrounds[num].sprite = completeBackground;
		sliders[num].value = 1;
		backgroundSlider[num].color = completeBackgroundSlider;
		textSlider[num].text = obj + "/" + obj;
		rewards[num].text = Singleton<LocalizationManager>.Instance.GetLocalizedValue("mission_completed");

		Singleton<MissionManager>.Instance.missionData[num].reward = true;
		
		if ((int)Singleton<MissionManager>.Instance.mission[num].rewardType == 0)
		{
			Singleton<SaveManager>.Instance.saveData.Gold += Singleton<MissionManager>.Instance.mission[num].reward;
			SemiSingleton<StatsManager>.Instance.AddGoldCollected(Singleton<MissionManager>.Instance.mission[num].reward);
		} else {
			Singleton<SaveManager>.Instance.saveData.Gems += Singleton<MissionManager>.Instance.mission[num].reward;
			SemiSingleton<StatsManager>.Instance.AddGemsCollected(Singleton<MissionManager>.Instance.mission[num].reward);
		}
		// The mission was counted as completed when its objective was crossed.
		Singleton<SaveManager>.Instance.SaveLocal();
		
		getRewards[num].gameObject.SetActive(true);
		getRewards[num].text = "+ " + Singleton<MissionManager>.Instance.mission[num].reward + " " + ((int)Singleton<MissionManager>.Instance.mission[num].rewardType == 0 ? "<sprite=0>" : "<sprite=1>");

		// A "+reward" label floats 150 units up and fades out over 1.5 seconds while paused. Each
		// getRewards object needs a CanvasGroup for the fade.
		LeanTween.moveLocalY(getRewards[num].gameObject, getRewards[num].transform.localPosition.y + 150f, 1.5f).setIgnoreTimeScale(true);
		LeanTween.alphaCanvas(getRewards[num].GetComponent<CanvasGroup>(), 0, 1.5f).setIgnoreTimeScale(true);
		doneButton.interactable = true;

		yield return null;
	}

	/// <summary>
	/// With VisionaryItemBought set, the swap happens at once. Otherwise it waits for the rewarded
	/// video, whose two failure callbacks both go to WatchAddForReload_FAIL.
	/// </summary>
	public void WatchAddForReload(int mission)
	{
		missionToReload = mission;
		// Picks the replacement mission before the ad, so the swap uses an id not among the
		// current three.
		nextMission = Singleton<MissionManager>.Instance.GetNextRandomMission();
		if (Singleton<SaveManager>.Instance.saveData.VisionaryItemBought)
			WatchAddForReload_OK();
		else
			Singleton<AdManager>.Instance.ShowRewardBasedVideo(WatchAddForReload_OK, WatchAddForReload_FAIL, WatchAddForReload_FAIL);
	}

	/// <summary>
	/// Marks the skip as used, puts the preselected mission into the slot, redraws and hides every
	/// refresh button before saving. No further swap is offered while missionSkip stays set.
	/// </summary>
	private void WatchAddForReload_OK()
	{
		Singleton<SaveManager>.Instance.saveData.missionSkip = true;
		Singleton<MissionManager>.Instance.ReloadMissionSelected(missionToReload, nextMission);
		LoadMission();
		for (int i = 0; i < 3; i++)
		{
			refreshButtons[i].SetActive(false);
		}
		Singleton<SaveManager>.Instance.SaveLocal();
	}

	public void CloseWindow()
	{

	}

	/// <summary>
	/// Leaves missionSkip and the refresh buttons unchanged, so the player can try the swap again.
	/// </summary>
	private void WatchAddForReload_FAIL()
	{

	}
}
