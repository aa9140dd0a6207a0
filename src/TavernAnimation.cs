/*
 * Animates a UI button. Each time it is enabled it slides in horizontally. A press plays a click
 * sound and squashes it, and a release springs it back. Both pointer handlers act only while the
 * Button is interactable. When the grandparent has a ScrollbarScript, the press animation is
 * skipped, and the release runs only if no scroll is in progress. OnDisable cancels tweens and
 * restores unit scale.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TavernAnimation : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    [Header("Open animation")]

    public float moveFromX = 50;
    public float entryTime = 0.2f;
    public LeanTweenType easeEntry = LeanTweenType.easeSpring;

    [Header("Click animation")]

    public float onClickScale = 0.1f;
    public float onClickScaleY = 0.3f;
    public float onClickScaleTime = 0.05f;

    public float onReleaseScale = 0.1f;
    public float onReleaseScaleY = 0.3f;
    public float onReleaseScaleTime = 0.2f;

    public float onReleaseAuraTime = 0.2f;
    public float onReleaseAuraScaleInit = 1;
    public float onReleaseAuraScale = 0.2f;

    public LeanTweenType easeType = LeanTweenType.easeInOutSine;
    public EnumAudios clickAudio = EnumAudios.A_UI_Click;

    /// <summary>
    /// Rest position recorded once in Start. Every slide-in ends here.
    /// </summary>
    Vector3 _startPosition;
    bool _init;

    void Start()
    {
        _startPosition = transform.localPosition;
        OpenAnimation();
        _init = true;
    }

    void OnEnable()
    {
        if (_init)
            OpenAnimation();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        gameObject.transform.localScale = Vector3.one;
    }

    public void OpenAnimation()
    {
        // With the default moveFromX of 50 and a rest x of 0, the button starts at x = 50 and
        // tweens to 0 over 0.2 s.
        transform.localPosition = new Vector3(_startPosition.x + moveFromX, _startPosition.y, _startPosition.z);
        LeanTween.moveLocalX(gameObject, _startPosition.x, entryTime).setEase(easeEntry);
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            // The null checks confirm a grandparent exists before its component is read.
            if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<ScrollbarScript>() != null)
            {
                return;
            }
            else
            {
                OnClick();
            }
        }
    }
    public virtual void OnPointerUp(PointerEventData ped)
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<ScrollbarScript>() != null)
            {
                // Inside a scroll list, the release only plays when the touch was not a scroll
                // drag.
                if (!transform.parent.parent.GetComponent<ScrollbarScript>().GetIsScrolling())
                {
                    OnRelease();
                }
            }
            else
            {
                OnRelease();
            }
        }
    }

    public void OnClick()
    {
        AudioPoolManager.Instance.PlayAudio(clickAudio);
        // Scale is reset to one so repeated presses shrink from the same base. With the defaults,
        // the target is (0.9, 0.7, 1) over 0.05 s.
        gameObject.transform.localScale = Vector3.one;
        LeanTween.scale(gameObject, new Vector3(gameObject.transform.localScale.x - onClickScale, gameObject.transform.localScale.y - onClickScaleY, gameObject.transform.localScale.z), onClickScaleTime);
    }
    public void OnRelease()
    {
        // Stops the press tween wherever it is, then jumps to an overshoot above that scale. If
        // the press had finished, the defaults bring it back to (1, 1, 1).
        LeanTween.cancel(gameObject);
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + onReleaseScale, gameObject.transform.localScale.y + onReleaseScaleY, 1);
        LeanTween.scale(gameObject, Vector3.one, onReleaseScaleTime);
    }

    public void ClickTavernFromMainMenu()
    {
        // Sends the custom event "open_tavern_menu" through Unity Analytics.
        Analytics.CustomEvent("open_tavern_menu");
    }
}
