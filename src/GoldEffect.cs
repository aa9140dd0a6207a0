/*
 * Shows a floating label with the gold just picked up, such as "8 gold" with the word localized.
 * StartEffect raises the label with a LeanTween; Update then waits timeWaiting seconds and fades
 * it, moving on from posYdestination towards posYFade while alpha drops to 0, and finally restores
 * the original position and hides the object. Gold that arrives before the label vanishes is added
 * to the shown total, restarts the wait and triggers a short scale pulse.
 */
using UnityEngine;
using TMPro;

public class GoldEffect : MonoBehaviour {

    public float posYdestination;
    public float timeToMoveToDestination;
    public float timeWaiting;
    public float timeFade;
    public float posYFade;

    public float sizeBeat;
    public float timeBeat;

    private TextMeshPro txt;

    private enum GoldEfectState {
        starting,
        waiting,
        fading,
        none
    }

    /// <summary>
    /// none means idle, so the next StartEffect starts over from posOriginal.
    /// </summary>
    private GoldEfectState state = GoldEfectState.none;

    private Vector3 posOriginal;

    private float timeElapsed;

    private int _pickUpGold;

    private float speedMovement;
    private float speedAlpha;

    private bool isDoingBeat = false;

    private void Start() {
        posOriginal = gameObject.transform.localPosition;
        state = GoldEfectState.none;
        txt = GetComponent<TextMeshPro>();

        // Both speeds are per second over the fade: with posYdestination 1, posYFade 2 and
        // timeFade 0.5, speedMovement is 2 and speedAlpha is 2, so at 0.25 s the label is at y 1.5
        // with alpha 0.5.
        speedMovement = (posYFade - posYdestination)  / timeFade;
        speedAlpha = 1 / timeFade;

        // Update only runs while the object is active, and StartEffect doesn't activate it.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		if(state == GoldEfectState.waiting) {
            timeElapsed += Time.deltaTime;
            if(timeElapsed >= timeWaiting) {
                state = GoldEfectState.fading;
                timeElapsed = 0;
            }
        } else if (state == GoldEfectState.fading) {
            timeElapsed += Time.deltaTime;
            transform.localPosition = new Vector3(posOriginal.x, posYdestination + speedMovement * timeElapsed, posOriginal.z);
            txt.alpha = 1 - speedAlpha * timeElapsed;
          
            if(timeElapsed >= timeFade) {
                timeElapsed = 0;
                state = GoldEfectState.none;
                transform.localPosition = posOriginal;
                txt.alpha = 1;
                gameObject.SetActive(false);
            }
        }
	}

    public void StartEffect(int pickUpGold) {
        if(state == GoldEfectState.none) {
            _pickUpGold = pickUpGold;

            txt.text = _pickUpGold + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue("gold");

            state = GoldEfectState.starting;

            // The wait only begins once the rise has finished.
            LeanTween.moveLocalY(gameObject, posYdestination, timeToMoveToDestination).setEaseOutExpo().setOnComplete(() => { state = GoldEfectState.waiting; });
        } else if (state == GoldEfectState.starting || state == GoldEfectState.waiting) {
            _pickUpGold += pickUpGold;
            txt.text = _pickUpGold + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue("gold");
            // Restarts the wait so the larger total stays on screen for a full timeWaiting.
            timeElapsed = 0;

            DoBeat();
        } else if (state == GoldEfectState.fading) {
            _pickUpGold += pickUpGold;
            txt.text = _pickUpGold + " " + Singleton<LocalizationManager>.Instance.GetLocalizedValue("gold");

            timeElapsed = 0;
            // A fade in progress is undone: the label jumps back to its risen spot at full opacity
            // and waits again.
            transform.localPosition = new Vector3(posOriginal.x, posYdestination, posOriginal.z);
            txt.alpha = 1;
            state = GoldEfectState.waiting;

            DoBeat();
        }
    }

    private void DoBeat() {
        // A pulse already running is not restarted, so scale tweens never overlap; one pulse takes
        // 2 × timeBeat.
        if (!isDoingBeat) {
            isDoingBeat = true;
            LeanTween.scale(gameObject, new Vector3(sizeBeat, sizeBeat, 1), timeBeat).setOnComplete(() => {;
                LeanTween.scale(gameObject, new Vector3(1, 1, 1), timeBeat).setOnComplete(() => {
                    isDoingBeat = false;
                });
            });
        }
    }
}
