/*
 * Pops the main panel in from pnlScaleInit scale and zero alpha each time this object is enabled,
 * and hides it again on disable.
 */
using UnityEngine;

/// <summary>
/// Animates the Save game Menu
/// </summary>
public class SaveGameUI : MonoBehaviour {
    public GameObject pnlMain;

    bool _init;

    #region animation variables
    public float pnlScaleInit = 5.0f;
	public float pnlAnimTime = 0.2f;
	public LeanTweenType pnlEase = LeanTweenType.easeOutBack;
    #endregion

    void Start () {
		pnlMain.gameObject.SetActive(false);

		AnimateOpen();

        _init = true;
	}

	/// <summary>
	/// OnEnable runs before Start on the first activation, so it leaves the first open to Start and
	/// avoids animating twice.
	/// </summary>
	void OnEnable() {
        if (_init)
            AnimateOpen();
    }

    /// <summary>
    /// Cancelling and hiding here makes the next open start from the hidden state.
    /// </summary>
    void OnDisable() {
        LeanTween.cancel(pnlMain.gameObject);
        pnlMain.gameObject.SetActive(false);
    }

    /// <summary>
    /// Animates the open.
    /// </summary>
	public void AnimateOpen() {
		pnlMain.transform.localScale = new Vector3(pnlScaleInit, pnlScaleInit, pnlScaleInit);
		pnlMain.GetComponent<CanvasGroup>().alpha = 0f;

	    pnlMain.gameObject.SetActive(true);
	    LeanTween.scale(pnlMain.gameObject, Vector3.one, pnlAnimTime).setEase(pnlEase);
	    LeanTween.alphaCanvas(pnlMain.GetComponent<CanvasGroup>(), 1, pnlAnimTime);
	}
}
