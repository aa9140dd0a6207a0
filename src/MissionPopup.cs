/*
 * Queues mission indexes delivered by MissionManager's half-completion callback and shows them one
 * at a time as a panel that slides down, waits three seconds and slides back. popupsList[0] is the
 * mission on screen. Each hide removes that entry and starts the next one, and the object
 * deactivates when the queue is empty. _showing keeps a new arrival from interrupting the popup
 * already shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class MissionPopup : MonoBehaviour {
	private float hidePos;
	private float showPos;

	public Image back;
	public Sprite backCompleted;
	public Sprite backIncompleted;
	public Image image;
	public TextMeshProUGUI descriptions;
	public Slider sliders;
	public Image backgroundSlider;
	public Color incompleteBackgroundSlider;
	public Color completeBackgroundSlider;
	public TextMeshProUGUI textSlider;

	public List<int> popupsList;

	private bool _showing;

	/// <summary>
	/// Registers the callback before deactivating, so later calls to AddShowPopup can reactivate
	/// the hidden object.
	/// </summary>
	private void Start()
	{
		popupsList = new List<int>();
		Singleton<MissionManager>.Instance.AddOnHalfMissionCompletedCallback(AddShowPopup);
		this.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		Singleton<MissionManager>.Instance.RemoveOnHalfMissionCompletedCallback();
	}

	public void AddShowPopup(int num)
	{
		this.gameObject.SetActive(true);
		popupsList.Add(num);
		if (!_showing)
			ShowPopup(num);
	}

	/// <summary>
	/// Both positions start at 0, so the equal check computes them on the first show. The resting y
	/// becomes hidePos and showPos lies 125 units lower, e.g. a resting y of 400 gives a showPos of
	/// 275.
	/// </summary>
	public void ShowPopup(int num)
	{
		if(hidePos == showPos)
		{
			hidePos = this.transform.localPosition.y;
			showPos = hidePos - 125f;
		}

		_showing = true;

		int currentVal = Singleton<SaveManager>.Instance.saveData.missionData[num].currentValue;
		int objective = Singleton<MissionManager>.Instance.mission[num].objective;

		// A reached objective shows the completed sprite and a full slider. Otherwise the slider
		// shows the fraction done, e.g. 3 of 10 gives 0.3 and the label 3/10.
		if (currentVal >= objective)
		{
			back.sprite = backCompleted;
			image.sprite = Singleton<MissionManager>.Instance.mission[num].image;
			descriptions.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description1) + " " + Singleton<MissionManager>.Instance.mission[num].objective + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description2);
			sliders.value = 1;
			backgroundSlider.color = completeBackgroundSlider;
			textSlider.text = objective + "/" + objective;
		}
		else
		{
			back.sprite = backIncompleted;
			image.sprite = Singleton<MissionManager>.Instance.mission[num].image;
			descriptions.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description1) + " " + Singleton<MissionManager>.Instance.mission[num].objective + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue(Singleton<MissionManager>.Instance.mission[num].description2);
			sliders.value = (float)currentVal / (float)objective;
			backgroundSlider.color = incompleteBackgroundSlider;
			textSlider.text = currentVal + "/" + objective;
		}

		// Cancelling first stops any hide tween still running on this object before the slide-down
		// starts.
		LeanTween.cancel(this.gameObject);
		LeanTween.moveLocalY(this.gameObject, showPos, 0.2f).setOnComplete(OnCompleteShow);
	}

	private void OnCompleteShow()
	{
		// Invoke finds HidePopup by its name as a string, so renaming that method would stop the
		// popup from hiding.
		Invoke("HidePopup", 3f);
	}

	public void HidePopup()
	{
		LeanTween.cancel(this.gameObject);
		LeanTween.moveLocalY(this.gameObject, hidePos, 0.2f).setOnComplete(OnHideCompleted);
	}

	/// <summary>
	/// Drops the mission just shown and clears _showing, then shows the next queued mission or
	/// deactivates the object.
	/// </summary>
	private void OnHideCompleted()
	{
		if (popupsList.Count > 0)
			popupsList.RemoveAt(0);

		_showing = false;

		if (popupsList.Count > 0)
			ShowPopup(popupsList[0]);
		else
			this.gameObject.SetActive(false);
	}
}
