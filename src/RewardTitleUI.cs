/*
 * Builds and animates the panel that announces the title earned at the player's current level. On
 * each enable, FillData writes the greeting and colours from the saved level, gender flag and
 * system language. OpenAnimation then plays the reward sound, fades in the background, scales in
 * the elements and makes the main image grow and shrink back. The last callback may start
 * WaitForParticles and keep it in _lastRoutine, and OnDisable stops that routine along with the
 * pending tweens so no callback runs on a hidden panel.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardTitleUI : MonoBehaviour
{
    public Image imgMain;
    public TextMeshProUGUI txtReached;
    public TextMeshProUGUI txtNameLevel;
    public RoyalTittleData titleData;
    public ScrollbarScript scrollBar;

    public RectTransform background;
    public GameObject[] elements;

    public ParticleSystem rewardParticles;

    /// <summary>
    /// Holds the particle-hiding coroutine started at the end of OpenAnimation so OnDisable can
    /// stop it.
    /// </summary>
    private Coroutine _lastRoutine;

    [Header("Open Animation")]
    public float fadeTime = 0.2f;
    public float delayOnIcon = 0.05f;
    public float imgScaleMax = 8f;
    public float imgAnimTime = 0.25f;
    public float iconBackTime = 0.2f;
    public float delayOnBack = -1f;
    public float elementsScaleTime = 0.2f;

    public EnumAudios rewardAudio = EnumAudios.A_UI_Reward;
    public LeanTweenType imgEaseType;
    public LeanTweenType elementsEaseType;
    public bool showParticles;

    private void OnEnable()
    {
        FillData();
        OpenAnimation();
    }

    private void OnDisable()
    {
        StopCoroutine(WaitForParticles());

        if (_lastRoutine != null)
            StopCoroutine(_lastRoutine);

        // Hiding the particles here also covers a panel closed before WaitForParticles has
        // finished its one-second wait.
        rewardParticles.gameObject.SetActive(false);

        LeanTween.cancel(background); 
        for (int i = 0; i < elements.Length; i++)
        {
            LeanTween.cancel(elements[i]);
        }
        LeanTween.cancel(imgMain.gameObject);
        LeanTween.cancel(background);
        LeanTween.cancel(background);
    }

    /// <summary>
    /// Cierra el panel de informacion del titulo
    /// y vuelve al panel de mejoras
    /// </summary>
    public void CloseInfo()
    {
        SemiSingleton<UIMenuManager>.Instance.SetState(MenuState.Upgrades);
        SemiSingleton<UIMenuManager>.Instance.cnvUpgrades.GetComponent<UpgradesUI>().SetComingFromInfo(true);

        scrollBar.SetComingFromInfo(true);

        SemiSingleton<UIMenuManager>.Instance.cnvUpgrades.SetActive(true);
        SemiSingleton<UIMenuManager>.Instance.cnvBackground.SetActive(false);

        gameObject.SetActive(false);
    }

    public void FillData()
    {
        // The index chosen from the level selects matching entries in colorText, colorBackGround
        // and tittle, so each of those arrays needs at least index + 1 entries.
        int index = titleData.GetIndexFromLvl(Singleton<SaveManager>.Instance.saveData.statsPermanents.level);
        Color32 tittleColor = titleData.colorText[index];
        Color32 tittleColor2 = titleData.colorBackGround[index];

        // Builds the RGB part of a rich-text colour tag with two uppercase hex digits per channel
        // and drops alpha: r=255, g=128, b=0 gives FF8000 and the tag <color=#FF8000>.
        string hexColor = tittleColor.r.ToString("X2") + tittleColor.g.ToString("X2") + tittleColor.b.ToString("X2");
        string title = string.Empty;

        if (Singleton<SaveManager>.Instance.saveData.isSir)
        {
            title = Singleton<LocalizationManager>.Instance.GetLocalizedValue(titleData.tittle[index]);

            // Spanish output opens with an inverted exclamation mark, while other languages get
            // only the closing one.
            if (Application.systemLanguage.ToString().Equals("Spanish"))
                txtNameLevel.text = "¡SIR " + Singleton<SaveManager>.Instance.saveData.HeroName + " <color=#" + hexColor + ">" + title + "</color>!";
            else
                txtNameLevel.text = "SIR " + Singleton<SaveManager>.Instance.saveData.HeroName + " <color=#" + hexColor + ">" + title + "</color>!";
        }
        else
        {
            if (Application.systemLanguage.ToString().Equals("Spanish"))
            {
                // Only for Spanish is a separate localization key with the _lady suffix looked up
                // for the title.
                title = Singleton<LocalizationManager>.Instance.GetLocalizedValue(titleData.tittle[index] + "_lady");

                txtNameLevel.text = "¡LADY " + Singleton<SaveManager>.Instance.saveData.HeroName + " <color=#" + hexColor + ">" + title + "</color>!";
            }
            else
            {
                title = Singleton<LocalizationManager>.Instance.GetLocalizedValue(titleData.tittle[index]);

                txtNameLevel.text = "LADY " + Singleton<SaveManager>.Instance.saveData.HeroName + " <color=#" + hexColor + ">" + title + "</color>!";
            }
        }


        imgMain.color = tittleColor2;
        // The localized text and the level number are joined without an added separator, so any
        // spacing must come from the localized value.
        txtReached.text = "" + Singleton<LocalizationManager>.Instance.GetLocalizedValue("reached_level") + Singleton<SaveManager>.Instance.saveData.statsPermanents.level;
    }


    /// <summary>
    /// Anima el panel de informacion del titulo de la recompensa y sus elementos
    /// </summary>
    public void OpenAnimation()
    {
        Singleton<AudioPoolManager>.Instance.PlayAudio(rewardAudio);

        background.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        imgMain.transform.localScale = Vector3.zero;

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].transform.localScale = Vector3.zero;
        }

        LeanTween.alpha(background, 0.9098039f, fadeTime).setOnComplete(() =>
        {
            for (int i = 0; i < elements.Length; i++)
            {
                // All elements start together after the same delayOnIcon, but only the last one
                // carries the callback that continues the sequence. With an empty elements array,
                // nothing after the fade runs and imgMain stays at zero scale.
                if (i < elements.Length - 1)
                {
                    LeanTween.scale(elements[i], Vector3.one, elementsScaleTime).setEase(elementsEaseType).setDelay(delayOnIcon);
                }
                else
                {
                    LeanTween.scale(elements[i], Vector3.one, elementsScaleTime).setEase(elementsEaseType).setDelay(delayOnIcon).setOnComplete(() =>
                    {
                        LeanTween.scale(imgMain.gameObject, new Vector3(imgScaleMax, imgScaleMax, imgScaleMax), imgAnimTime).setDelay(delayOnIcon).setOnStart(() =>
                        {
                            if (showParticles)
                            {
                                rewardParticles.gameObject.SetActive(true);
                                rewardParticles.transform.position = imgMain.transform.position;
                                rewardParticles.Play();
                            }
                        }).setOnComplete(() =>
                        {
                            LeanTween.scale(imgMain.gameObject, Vector3.one, iconBackTime).setDelay(delayOnBack).setOnComplete(() =>
                            {
                                if (showParticles)
                                {
                                    // Unity cannot start a coroutine on an inactive GameObject, so
                                    // the particle timer is skipped if the panel was closed during
                                    // the animation.
                                    if (gameObject.activeSelf)
                                    {
                                        _lastRoutine = StartCoroutine(WaitForParticles());
                                    }
                                }
                            });
                        });
                    });
                }
            }
        });
    }

    public IEnumerator WaitForParticles()
    {
        // If the particles were never shown, the coroutine ends at once.
        if (rewardParticles.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(1);

            rewardParticles.gameObject.SetActive(false);
        }
    }

}
