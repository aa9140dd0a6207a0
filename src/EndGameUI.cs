/*
 * Plays the end-of-run sequence. The overlay fades to 0.8 alpha over 1 s, then the revive canvas
 * of the active in-game UI (boss or normal) is closed. The title and image pop in, wait timeToWait
 * seconds, and shrink, after which run stats open on that same UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndGameUI : MonoBehaviour
{
    public GameObject mainTittle;
    public GameObject mainImage;
    public RectTransform fadeImage;
    public float timeToWait = 3.0f;

    // Start is called before the first frame update
    void Start()
    {
        mainTittle.transform.localScale = new Vector3(0f, 0f, 0f);
        mainImage.transform.localScale = new Vector3(0f, 0f, 0f);

        LeanTween.alpha(fadeImage, 0.8f, 1f).setOnComplete(EndFadeIn);
    }

    private void EndFadeIn()
    {
        if (GamePlayManager.Instance.isBoosLvl)
        {
            if (InGameBossUI.Instance.cnvRevivir.activeInHierarchy)
            {
                InGameBossUI.Instance.cnvRevivir.SetActive(false);
            }
        }
        else
        {
            if (InGameUI.Instance.cnvRevivir.activeInHierarchy)
            {
                InGameUI.Instance.cnvRevivir.SetActive(false);
            }
        }

        LeanTween.scale(mainTittle, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeInOutBack);
        LeanTween.scale(mainImage, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeInOutBack);

        StartCoroutine(WaitForTime());
    }

    IEnumerator WaitForTime()
    {
        // A realtime wait counts seconds even when Time.timeScale is changed or zero.
        yield return new WaitForSecondsRealtime(timeToWait);

        LeanTween.scale(mainImage, new Vector3(0f, 0f, 0f), 0.2f).setEase(LeanTweenType.easeInOutBack);
        // Both shrinks last 0.2 s, but only the title's completion opens the run stats.
        LeanTween.scale(mainTittle, new Vector3(0f, 0f, 0f), 0.2f).setEase(LeanTweenType.easeInOutBack).setOnComplete(ShowCompulsoryAd);
    }

    void ShowCompulsoryAd()
    {
        // Goes straight to the success path. CompulsoryAd_FAIL has the same body.
        CompulsoryAd_OK();
    }

    void CompulsoryAd_OK()
    {
        if (GamePlayManager.Instance.isBoosLvl)
        {
            InGameBossUI.Instance.OpenRunStats();    
        }
        else
        {
            InGameUI.Instance.OpenRunStats();
        }
    }

    void CompulsoryAd_FAIL()
    {
        if (GamePlayManager.Instance.isBoosLvl)
        {
            InGameBossUI.Instance.OpenRunStats();
        }
        else
        {
            InGameUI.Instance.OpenRunStats();
        }
    }
}
