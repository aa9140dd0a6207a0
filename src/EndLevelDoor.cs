/*
 * Exit door that finishes the level. While the player stands in its trigger, the H key, an upward
 * swipe or joystick button 3 sets the game state to LevelCompleted, stops the player and starts an
 * opening animation. A level door rotates its sprite while the shared fade image fades in. A boss
 * door spins its lock, slides four bars away one after another, then swings both halves open while
 * fading. Both paths call GamePlayManager.LevelCompleted from a tween callback, so the level only
 * completes after its animation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script de la puerta final del nivel:
/// - Animaciones de apertura.
/// - Muestra cartel de "pulsa H".
/// - Cambia de juego a victoria.
/// </summary>
public class EndLevelDoor : MonoBehaviour
{   
    [Header("Normal level door")]
    public GameObject sprDoor;

    [Header("Boss level door")]
    public GameObject doorLock;
    public GameObject doorBars;
    public GameObject doorRight;
    public GameObject doorLeft;
    public ParticleSystem ps_Smoke;
    
    [Header("General variables")]
    public TutorialText txtHelp;
    public GameObject sprHandUp;
    private Image fadeImage;

    [Header("Designer variables")]
    public bool isLvlDoor = true;
    public float timeAnimation = 1f;    //tiempo de la animacion de apertura o desenganche de puerta
    public float timeWaitAfterLockRotates = 0.5f;

    /// <summary>
    /// Set by the trigger callbacks so input counts only while the player is inside, and cleared
    /// when the door is used.
    /// </summary>
    private bool _isActive;

    void Start()
    {
        // Loops the hand hint moving towards local y 0.83.
        LeanTween.moveLocalY(sprHandUp, (0.83f), 1.2f).setEase(LeanTweenType.easeInOutQuad).setLoopType(LeanTweenType.linear);
    }

    // Update is called once per frame
    void Update()
    {
        if(_isActive == true)
        {
            //h
            if(Input.GetKeyDown(KeyCode.H) || SemiSingleton<TouchScreen>.Instance.IsSwipingUp() == true || Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                // Clearing the flag first stops later frames from restarting the animation while
                // the player is still in the trigger.
                _isActive = false;
                Singleton<GameManager>.Instance.SetState(State.LevelCompleted);
                SemiSingleton<PlayerManager>.Instance.StopRunning();

                if(isLvlDoor)
                {
                    AnimateLvlDoor();
                }
                else
                {
                    AnimateBossDoor();
                }
            }
        }
    }

    void AnimateLvlDoor()
    {
        this.gameObject.GetComponent<AudioSource>().Play();

        LeanTween.rotateY(sprDoor, -90f, timeAnimation);

        fadeImage = SemiSingleton<InGameUI>.Instance.fadeImage.GetComponent<Image>();

        fadeImage.gameObject.SetActive(true);

        // The fade begins at three quarters of the rotation. With timeAnimation 1 it starts at
        // 0.75 s and ends at 1.75 s, then EndLvlAnimation runs.
        LeanTween.alpha(fadeImage.rectTransform, 1f, timeAnimation).setDelay(timeAnimation * 0.75f).setOnComplete(EndLvlAnimation);
        
    }

    void EndLvlAnimation()
    {      
        // Returns the fade image to transparent and hides it so it starts clear the next time it
        // is shown, then hands off to LevelCompleted.
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0f);
        fadeImage.gameObject.SetActive(false);

        SemiSingleton<GamePlayManager>.Instance.LevelCompleted();
    }

    void AnimateBossDoor()
    {
        // Each tween lasts one step of timeAnimation / 6, and the lock spin lasts two steps. For
        // example, timeAnimation 1.2 gives 0.2 s steps.
        float timeStep = timeAnimation / 6; //nº animaciones * timeStep (precalculo)
        float timeDelayBars = (timeStep / 2) + timeWaitAfterLockRotates;

        this.gameObject.GetComponent<AudioSource>().Play();

        LeanTween.rotateAroundLocal(doorLock, Vector3.forward, -360f, timeStep * 2).setOnComplete(() => {
            
            // The smoke system is optional.
            if(ps_Smoke)
                ps_Smoke.Play();

            // Bar delays count from the end of the lock spin. With a step of 0.2 and
            // timeWaitAfterLockRotates 0.5, the four bars start after 0.5, 0.8, 1.0 and 1.2 s.
            LeanTween.moveLocalX(doorBars.transform.GetChild(0).gameObject, -3f, timeStep).setDelay(timeWaitAfterLockRotates);
            LeanTween.moveLocalY(doorBars.transform.GetChild(1).gameObject, 2.75f, timeStep).setDelay(timeDelayBars + timeStep);
            LeanTween.moveLocalX(doorBars.transform.GetChild(2).gameObject, 3f, timeStep).setDelay(timeDelayBars + (timeStep * 2));
            // Only the last bar's completion drives the rest: the fade image is reset to
            // transparent and shown, it fades in while both halves rotate open, and LevelCompleted
            // runs when the left half finishes.
            LeanTween.moveLocalY(doorBars.transform.GetChild(3).gameObject, -3.25f, timeStep).setDelay(timeDelayBars + (timeStep * 3)).setOnComplete(() => {               
                fadeImage = SemiSingleton<InGameUI>.Instance.fadeImage.GetComponent<Image>();

                fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0f);

                fadeImage.gameObject.SetActive(true);

                LeanTween.alpha(fadeImage.rectTransform, 1f, timeStep);

                LeanTween.rotateY(doorRight, 90f, timeStep);

                LeanTween.rotateY(doorLeft, -90f, timeStep).setOnComplete(() => {

                   SemiSingleton<GamePlayManager>.Instance.LevelCompleted();
                
                });
            });
        });
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.CompareTag("Player"))
        {
            _isActive = true;
        }    
    }

    /// <summary>
    /// Leaving the trigger stops input from opening the door.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other) 
    {
        if(other.CompareTag("Player"))
        {
            _isActive = false;
        }
    } 
}
