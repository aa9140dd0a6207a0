/*
 * Steps a player through an ordered array of tutorial sections, one on screen at a time. Start
 * fades the InGame type in first, and then OnEnable shows the current section through
 * UpdateTutorial. UpdateTutorial hides the previous section, fills in localized text and sizes the
 * text container. OnClickNext moves the index forward, but only after the click delay counted in
 * Update has run out. The InGame type hands over to myHeroCanvas at step 2 and picks up again
 * through OnHeroDone, and after the last section EndTutorial records completion in the save data
 * and hides the object.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class TutorialManager : MonoBehaviour
{
    public TutorialType type;
    public TutorialSection[] sections;
    [Space]
    public CanvasGroup fadeGroup;
    public GameObject scrollBlock;
    /// <summary>
    /// Seconds a click must wait after the previous accepted one. Update adds Time.deltaTime to
    /// _currentTime until it passes this value, then sets _canClick. _canClick starts false, so
    /// even the first click waits.
    /// </summary>
    public float timeUntilCanClick;
    float _currentTime;
    bool _canClick;
    bool _fadeFinish;
    /// <summary>
    /// Index into sections of the page on screen. It only grows, and reaching sections.Length ends
    /// the tutorial.
    /// </summary>
    int _currentTutorial;
    public GameObject myHeroCanvas;
    public GameObject upgradeCanvas;
    /// <summary>
    /// Time.timeSinceLevelLoad at the last analytics step, so each step can report how long the one
    /// before it took to arrive.
    /// </summary>
    float timeStep;
    

    void Start()
    {
        // Only the InGame type fades in before it accepts clicks. OnEnable runs before Start, so
        // its first page waits for OnFadeFinish instead of showing at once.
        if (type == TutorialType.InGame)
        {
            LeanTween.alphaCanvas(fadeGroup, 1f, 1f).setOnComplete(OnFadeFinish);
        }
        else
        {
            _fadeFinish = true;
        }
        timeStep=Time.timeSinceLevelLoad;
    }

    private void Update()
    {
        if (!_canClick)
        {
            _currentTime += Time.deltaTime;
            if (_currentTime > timeUntilCanClick)
            {
                _currentTime = 0;
                _canClick = true;
            }
        }
    }

    void OnEnable()
    {
        // The current page is shown whenever the tutorial is: its first page when it opens (the
        // InGame one waits for its fade), and the hero step when OnHeroDone brings it back.
        if (type != TutorialType.InGame || _fadeFinish)
            UpdateTutorial();
    }

    void OnFadeFinish()
    {
        _fadeFinish = true;
        sections[0].tutorialSection.transform.GetChild(0).gameObject.SetActive(true);
        UpdateTutorial();
    }

    public void OnClickNext()
    {
        // Two conditions must hold: the fade has ended and the delay has run out. Each accepted
        // click turns the delay on again.
        if (_canClick && _fadeFinish)
        {
            _canClick = false;
            _currentTutorial++;
            if (_currentTutorial >= sections.Length)
            {
                EndTutorial();
            }
            else
            {
                if(type == TutorialType.InGame)
                {
                    // At index 2 the tutorial hides itself and shows myHeroCanvas. The page for
                    // step 2 is drawn only when OnHeroDone re-enables this object and OnEnable
                    // fires.
                    if(_currentTutorial == 2)
                    {
                        gameObject.SetActive(false);
                        myHeroCanvas.SetActive(true);
                    }else if(_currentTutorial == 3)
                    {
                        // At index 3 upgradeCanvas is opened as well, before the page is drawn.
                        upgradeCanvas.SetActive(true);
                        UpdateTutorial();
                    }
                    else
                    {
                        UpdateTutorial();
                    }
                }
                else
                    UpdateTutorial();
            }
        }
    }

    public void OnHeroDone()
    {
        myHeroCanvas.SetActive(false);
        gameObject.SetActive(true);
    }

    void DeactivateTutorial()
    {
        
    }

    void UpdateTutorial()
    {
        // Index 0 has no previous page. Otherwise the page and block just before the current one
        // are hidden, which relies on steps moving forward by exactly one.
        if (_currentTutorial > 0)
        {
            sections[_currentTutorial - 1].tutorialSection.SetActive(false);
            sections[_currentTutorial - 1].block.SetActive(false);
        }
        if (type == TutorialType.InGame)
        {
            Debug.Log("Update tutorial");
            // Seconds since the last step. For example, if Start runs at 4.0 s and the first page
            // shows after the 1 s fade at about 5.0 s, step 0 reports a time of about 1.0.
            float a=Time.timeSinceLevelLoad-timeStep;
            AnalyticsEvent.TutorialStep(_currentTutorial,null,new Dictionary<string, object>(){
                {"time",a}
            });
            timeStep = Time.timeSinceLevelLoad;
            if(_currentTutorial==2)
            {
                // Page 2 appends "Sir " or "Lady ", chosen by isSir, followed by HeroName, all
                // inside italic tags after the localized text.
                string sex =
                    Singleton<SaveManager>.Instance.saveData.isSir ? "<i>Sir " : "<i>Lady ";
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue(
                        sections[_currentTutorial].textKey) + sex + 
                        Singleton<SaveManager>.Instance.saveData.HeroName + "</i>";
            }else{
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue(
                        sections[_currentTutorial].textKey);
            }
            
            if(scrollBlock!=null)
            {
                // The scroll blocker is shown only on page 6 and hidden on every other InGame
                // page.
                if (_currentTutorial == 6)
                {
                    scrollBlock.SetActive(true);
                }
                else
                {
                    scrollBlock.SetActive(false);
                }
            }
        }
        else if (type == TutorialType.Camp)
        {
            // The first page of the Camp and SecondSpell types places the title and name between
            // two fixed localized halves instead of using the section's own textKey.
            if (_currentTutorial == 0)
            {
                string sex =
                    Singleton<SaveManager>.Instance.saveData.isSir ? "<i>Sir " : "<i>Lady ";
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue("tutorial_camp_0_A") + sex + 
                        Singleton<SaveManager>.Instance.saveData.HeroName + "</i>" +
                         Singleton<LocalizationManager>.Instance.GetLocalizedValue("tutorial_camp_0_B");
            }else{
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue(
                        sections[_currentTutorial].textKey);
            }
        }
        else if (type == TutorialType.SecondSpell)
        {
            if (_currentTutorial == 0)
            {
                string sex =
                    Singleton<SaveManager>.Instance.saveData.isSir ? "<i>Sir " : "<i>Lady ";
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue("tutorial_second_0_A") + sex + 
                        Singleton<SaveManager>.Instance.saveData.HeroName + "</i>" +
                         Singleton<LocalizationManager>.Instance.GetLocalizedValue("tutorial_second_0_B");
            }else{
                sections[_currentTutorial].textObject.text =
                    Singleton<LocalizationManager>.Instance.GetLocalizedValue(
                        sections[_currentTutorial].textKey);
            }
        }
        else
        {
            sections[_currentTutorial].textObject.text =
                Singleton<LocalizationManager>.Instance.GetLocalizedValue(
                    sections[_currentTutorial].textKey);
        }
        // Whatever the type, the current page and its block are shown, and the text container is
        // resized to the section's containerSize.
        sections[_currentTutorial].block.SetActive(true);
        sections[_currentTutorial].tutorialSection.SetActive(true);

        sections[_currentTutorial].textContainerRectTransform.sizeDelta =
            new Vector2(sections[_currentTutorial].containerSize.x,
                sections[_currentTutorial].containerSize.y);
    }

    void EndTutorial()
    {
        // Each listed type sets its own completion flag, saves and hides the tutorial. A type with
        // no case here does none of this and stays visible.
        switch (type)
        {
            case TutorialType.Camp:
                Singleton<SaveManager>.Instance.saveData.TutorialCamp = true;
                Singleton<SaveManager>.Instance.SaveLocal();
                gameObject.SetActive(false);
                break;
            case TutorialType.InGame:
                Singleton<SaveManager>.Instance.saveData.TutorialInGame = true;
                Singleton<SaveManager>.Instance.SaveLocal();
                gameObject.SetActive(false);
                break;
            case TutorialType.SelectPower:
                Singleton<SaveManager>.Instance.saveData.TutorialSelectPower = true;
                Singleton<SaveManager>.Instance.SaveLocal();
                gameObject.SetActive(false);
                break;
            case TutorialType.SecondSpell:
                Singleton<SaveManager>.Instance.saveData.TutorialSecondSpell = true;
                Singleton<SaveManager>.Instance.SaveLocal();
                gameObject.SetActive(false);
                break;
        }
    }
}
