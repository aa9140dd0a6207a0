/*
 * Plays a reward reveal each time the object is enabled: the background fades in, the icon grows
 * to iconScaleMax and shrinks back, then every element scales in. Each step starts from the
 * previous tween's completion callback, so the order comes from the nesting, not from timing. The
 * showParticles flag decides whether the reward sound plays and whether a particle burst appears
 * at the icon, which WaitForParticles hides again one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardStoreAnimation : MonoBehaviour
{
    public RectTransform background;
    public GameObject icon;
    public GameObject[] elements;

    public ParticleSystem rewardParticles;

    [Header("Open Animation")]
    public float fadeTime = 0.2f;
    public float iconScaleMax = 8f;
    public float iconAnimTime = 0.25f;
    public float iconBackTime = 0.2f;
    public float delayOnBack = -1f;
    public float elementsScaleTime = 0.2f;

    public EnumAudios rewardAudio = EnumAudios.A_UI_Reward;
    public LeanTweenType iconEaseType;
    public LeanTweenType elementsEaseType;
    /// <summary>
    /// Read when OpenAnimation starts and again inside its later callbacks, so changing it through
    /// SetShowParticles mid-animation affects only the steps still to come.
    /// </summary>
    public bool showParticles;

    private void OnEnable()
    {
        OpenAnimation();
    }

    private void OnDisable()
    {
        rewardParticles.gameObject.SetActive(false);
    }

    /// <summary>
    /// Anima el panel de informacion de la skin y sus elementos
    /// </summary>
    public void OpenAnimation()
    {
        if (showParticles)
        {
            Singleton<AudioPoolManager>.Instance.PlayAudio(rewardAudio);
        }

        // Background alpha, icon scale and element scales are reset to zero first so that a
        // re-enable replays from the hidden state.
        background.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        icon.transform.localScale = Vector3.zero;

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].transform.localScale = Vector3.zero;
        }

        LeanTween.alpha(background, 0.9098039f, fadeTime).setOnComplete(() =>
        {
            LeanTween.scale(icon.gameObject, new Vector3(iconScaleMax, iconScaleMax, iconScaleMax), iconAnimTime).setOnStart(() =>
            {
                if (showParticles)
                {
                    rewardParticles.gameObject.SetActive(true);
                    // The particles are moved to the icon's position when the grow tween starts,
                    // so the burst appears where the icon is.
                    rewardParticles.transform.position = icon.transform.position;
                    rewardParticles.Play();
                }
            }).setOnComplete(() =>
            {
                LeanTween.scale(icon.gameObject, Vector3.one, iconBackTime).setDelay(delayOnBack).setOnComplete(() =>
                {
                    for (int j = 0; j < elements.Length; j++)
                    {
                        LeanTween.scale(elements[j], Vector3.one, elementsScaleTime).setEase(elementsEaseType);
                    }

                    if (showParticles)
                    {
                        StartCoroutine(WaitForParticles());
                    }
                });
            });
        });
    }

    public IEnumerator WaitForParticles()
    {
        // If the particles were never shown, the coroutine ends at once without waiting.
        if (rewardParticles.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(1);

            rewardParticles.gameObject.SetActive(false);
        }
    }

    public void SetShowParticles(bool value)
    {
        showParticles = value;
    }
}
