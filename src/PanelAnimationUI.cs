/*
 * Pops a panel in when it is enabled and shrinks it out on CloseWindow, both over 0.15 seconds
 * with back easing, optionally fading a background image. Start hides the content and clears the
 * background alpha when startScaledIn is set. On the first enable OnEnable runs before Start, so
 * it calls Start itself. CloseWindow deactivates the object and invokes endCallBacks only after
 * the shrink completes. With ignoreTimeScale set, every tween runs while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelAnimationUI : MonoBehaviour
{
    public GameObject content;
    public RectTransform background;
    public bool ignoreTimeScale = false;
    public UnityEvent endCallBacks;

    private bool _init;

    public bool startScaledIn = true;

    // Use this for initialization
    void Start()
    {
        if (startScaledIn)
        {
            content.transform.localScale = new Vector3(0, 0, 0);
            if (background != null)
            {
                var bgImage = background.GetComponent<Image>();
                var imageColor = bgImage.color;
                imageColor.a = 0;
                bgImage.color = imageColor;
            }
        }

        _init = true;
    }

    void OnEnable()
    {
        if (!_init) Start();

        if (ignoreTimeScale)
        {
            LeanTween.scale(content, new Vector3(1, 1, 1), 0.15f).setEaseOutBack().setIgnoreTimeScale(true);
            // The background fades to 0.8 alpha, not fully opaque.
            if (background != null) LeanTween.alpha(background, 0.8f, 0.15f).setIgnoreTimeScale(true);
        }

        else
        {
            LeanTween.scale(content, new Vector3(1, 1, 1), 0.15f).setEaseOutBack();
            if (background != null) LeanTween.alpha(background, 0.8f, 0.15f);
        }
    }

    public void CloseWindow()
    {
        if (ignoreTimeScale)
        {
            if (background != null) LeanTween.alpha(background, 0.0f, 0.15f).setIgnoreTimeScale(true);
            LeanTween.scale(content, new Vector3(0, 0, 0), 0.15f).setEaseInBack().setIgnoreTimeScale(true).setOnComplete(()=>
            {
                gameObject.SetActive(false);
                if (endCallBacks != null) endCallBacks.Invoke();
            });
        }

        else
        {
            if (background != null) LeanTween.alpha(background, 0.0f, 0.15f);
            LeanTween.scale(content, new Vector3(0, 0, 0), 0.15f).setEaseInBack().setOnComplete(() =>
            {
                gameObject.SetActive(false);
                if (endCallBacks != null) endCallBacks.Invoke();
            });
        }
    }
}
