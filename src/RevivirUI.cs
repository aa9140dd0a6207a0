/*
 * Shows the revive offer after a death. On enable it collapses the buttons, dims the screen in
 * step with the camera zoom, then pops in cancel plus either the paid revive button or the
 * watch-video button, chosen by whether the item was bought. A successful ad revives the player,
 * and Dismiss opens the boss or normal end-game screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevivirUI : MonoBehaviour
{
	public RectTransform fadeImage;

	public GameObject buttonVideo;
	public GameObject buttonRevive;
	public GameObject buttonCancel;

	public CameraZoom cameraZoom;

	#region Mono

	private void OnEnable()
	{
		// Buttons stay non-interactive at zero scale until EndFadeIn pops them in, so none can be
		// pressed mid-animation.
		buttonCancel.GetComponent<Button>().interactable = false;

		if (Singleton<SaveManager>.Instance.saveData.VisionaryItemBought)
		{
			if (buttonVideo)
            {
				buttonVideo.SetActive(false);
			}

			if (buttonRevive)
            {
				buttonRevive.SetActive(true);
			}

			if (buttonRevive)
            {
				buttonRevive.GetComponent<Button>().interactable = false;
			}

			if (buttonRevive)
            {
				buttonCancel.transform.localScale = buttonRevive.transform.localScale = new Vector3(0f, 0f, 1f);
			}
		}
		else
		{
			if (buttonVideo)
            {
				buttonVideo.SetActive(true);
			}

			if (buttonRevive)
            {
				buttonRevive.SetActive(false);
			}

			if (buttonVideo)
            {
				buttonVideo.GetComponent<Button>().interactable = false;
			}

			if (buttonVideo)
            {
				buttonCancel.transform.localScale = buttonVideo.transform.localScale = new Vector3(0f, 0f, 1f);
			}
		}

		// Dims to alpha 204/255 over cameraZoom.zoomTime, so the fade ends together with the zoom.
		LeanTween.alpha(fadeImage, 204 / 255.0f, cameraZoom.zoomTime)
			.setOnComplete(EndFadeIn);
	}

	private void EndFadeIn()
	{
		transform.GetChild(1).gameObject.SetActive(true);

		Vector3 gift_scale = new Vector3(1f, 1f, 1f);

		LeanTween.scale(buttonCancel, gift_scale, 0.2f)
			.setOnComplete(delegate ()
			{
				buttonCancel.GetComponent<Button>().interactable = true;
			});

		if (Singleton<SaveManager>.Instance.saveData.VisionaryItemBought)
		{
			LeanTween.scale(buttonRevive, gift_scale, 0.2f)
				.setOnComplete(delegate ()
				{
					buttonRevive.GetComponent<Button>().interactable = true;
				});
		}
		else
		{
			LeanTween.scale(buttonVideo, gift_scale, 0.2f)
				.setOnComplete(delegate ()
				{
					buttonVideo.GetComponent<Button>().interactable = true;
				});
		}
	}

	#endregion Mono

	public void Dismiss()
	{
		if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
		{
			SemiSingleton<InGameBossUI>.Instance.OpenEndGame();
		}
		else
		{
			SemiSingleton<InGameUI>.Instance.OpenEndGame();
		}
	}

	public void WatchAddForRevive()
	{
		// Both non-success callbacks point to an empty handler, so the panel stays open after a
		// failed ad.
		Singleton<AdManager>.Instance.ShowRewardBasedVideo(WatchAddForRevive_OK, WatchAddForRevive_FAIL, WatchAddForRevive_FAIL);
	}

	public void WatchAddForRevive_OK()
	{
		gameObject.SetActive(false);

		cameraZoom.Reset();

		// Marks the revive as used before restoring life and resuming play.
		SemiSingleton<GamePlayManager>.Instance.SetHasUsedRevive(true);
		SemiSingleton<PlayerManager>.Instance.ResetLife();
		Singleton<GameManager>.Instance.InvokeOnGame();
	}

	private void WatchAddForRevive_FAIL()
	{ }
}
