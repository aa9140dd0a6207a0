/*
 * Intro sequence: fades the text in, loads the game scene through Preloader, and half a second
 * later fades the overlay out, starts the game music and ambient sound, and reports a tutorial
 * start to Unity Analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class InitTutorial : MonoBehaviour {

	public CanvasGroup canvasGroup;
	public CanvasGroup text;

	// Use this for initialization
	void Start () {
		LeanTween.alphaCanvas(text, 1, 0.3f).setOnComplete(OnCompleteInitFade);
	}
	
	private void OnCompleteInitFade(){
		Singleton<Preloader>.Instance.LoadOneScene("02_Game");
		// Invoke finds InitFadeOut by name, so renaming that method breaks this call.
		Invoke("InitFadeOut", 0.5f);
	}

	private void InitFadeOut(){
		LeanTween.alphaCanvas(canvasGroup, 0, 0.8f).setOnComplete(OnCompleteFadeOut);
		Singleton<AudioManager>.Instance.PlaySong(EnumMusic.GameMusic);
		Singleton<AudioManager>.Instance.PlayAmbientSound();
		AnalyticsEvent.TutorialStart(null, null);
	}

	private void OnCompleteFadeOut(){
		canvasGroup.gameObject.SetActive(false);
	}
}
