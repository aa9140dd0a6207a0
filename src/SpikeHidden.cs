/*
 * Runs a hidden spike trap. A collider tagged Player entering or staying in the trigger starts the
 * opening sequence, and leaving starts the closing one; both are skipped while InventoryManager's
 * GetAsLightAsAFeatherActive is true. Update plays one sequence at a time, opening first. Each
 * sequence waits its delay, then steps through spritesAnimation on the first child, which holds
 * the Spike and its Collider2D.
 */
using UnityEngine;

public class SpikeHidden : MonoBehaviour
{
    #region InspectorVariables
    [Header("Game designer variables")]
    public float timeToActivate = 1f;
    public float timeToDeactivate = 1f;
    public float animationOpenTime = 0.2f;
    public float animationCloseTime = 0.5f;
    [Header("Programmer variables")]
    public Sprite[] spritesAnimation;
    #endregion
    #region PrivateVariables
    private GameObject _spikeActive;
    private SpriteRenderer _spriteRenderer;
    private Spike _spikeScript;


    private bool _opening;
    private bool _opened;
    private bool _closing;

    /// <summary>
    /// _waitingTime doubles as a phase marker: 0 means the current sequence has not started, and
    /// each sequence resets it to 0 when done.
    /// </summary>
    private float _waitingTime;
    private float _timeAnimation;
    private int _totalFrames;
    private int _currentAnimationFrame;
    private float _oneCicleTime;

    SpriteReplacer replacer;
    public EnumAudios openingSound;
    #endregion

    void Start()
    {
        // The first child is the visible spike; opening shows it and the end of closing hides it.
        _spikeActive = transform.GetChild(0).gameObject;
        _spriteRenderer = _spikeActive.GetComponent<SpriteRenderer>();
        _spikeScript = _spikeActive.GetComponent<Spike>();

        // A SpriteReplacer, if present and returning non-null, swaps in its sprites before any
        // animation runs.
        SpriteReplacer spriteReplacer = GetComponent<SpriteReplacer>();

        if (spriteReplacer)
        {
            Sprite[] replacedSprites = spriteReplacer.ChangeAnimation();
            if (replacedSprites != null)
            {
                spritesAnimation = replacedSprites;
            }
        }
    }

    private void OnEnable()
    {
        if (replacer)
        {
            spritesAnimation = replacer.ChangeAnimation();
        }
    }

    private void Update()
    {
        // Opening takes precedence. An exit during opening leaves _closing set, and closing begins
        // only after the spike has fully opened.
        if (_opening) OpenAnimation();
        else if (_closing) CloseAnimation();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_opened && collision.gameObject.CompareTag("Player"))
        {
            if (SemiSingleton<InventoryManager>.Instance.GetAsLightAsAFeatherActive())
            {
                return;
            }
            _opening = true;
        }       
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (SemiSingleton<InventoryManager>.Instance.GetAsLightAsAFeatherActive())
            {
                return;
            }
            _closing = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // This repeats the enter check, so a player still inside when closing finishes reopens the
        // spike.
        if (!_opened && collision.gameObject.CompareTag("Player"))
        {
            if (SemiSingleton<InventoryManager>.Instance.GetAsLightAsAFeatherActive())
            {
                return;
            }
            _opening = true;
        } 
    }

    private void OpenAnimation()
    {
        if (_waitingTime == 0f)
        {
            _spikeActive.SetActive(true);
            _currentAnimationFrame = 0;
            _timeAnimation = 0f;
            _totalFrames = spritesAnimation.Length;
            _oneCicleTime = animationOpenTime / _totalFrames;
        }
        
        if(_waitingTime < timeToActivate)
        {
            _waitingTime += Time.deltaTime;
        }
        else if (_currentAnimationFrame < _totalFrames - 1)
        {
            _timeAnimation += Time.deltaTime;
            if (_timeAnimation >= _oneCicleTime)
            {
                // Opening shows frame 1 after one step, doubles the step, then jumps straight to
                // the last frame and enables the collider. With 4 sprites and animationOpenTime
                // 0.2, frame 1 appears 0.05 s after the delay and the last frame 0.1 s later. The
                // opening sound plays only if it is not already playing.
                if (_currentAnimationFrame > 0)
                {
                    _currentAnimationFrame = _totalFrames - 1;
                    _spikeActive.GetComponent<Collider2D>().enabled = true;
                    if (!Singleton<AudioPoolManager>.Instance.IsAudioPlaying(openingSound))
                    {

                        Singleton<AudioPoolManager>.Instance.PlayAudio(openingSound);
                    }
                }
                else
                {
                    _currentAnimationFrame++;
                    _oneCicleTime *= 2;
                }             

                _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];
                _timeAnimation = 0f;
            }
        }
        else
        {
            _waitingTime = 0f;
            _opening = false;
            _opened = true;
        }

    }

    private void CloseAnimation()
    {
        if (_waitingTime == 0f)
        {
            _timeAnimation = 0f;
            _totalFrames = spritesAnimation.Length;
            // Closing starts from the last frame and steps down one frame per animationCloseTime
            // divided by the sprite count.
            _currentAnimationFrame = _totalFrames - 1;
            _oneCicleTime = animationCloseTime / _totalFrames;

        }

        if (_waitingTime < timeToDeactivate)
        {
            _waitingTime += Time.deltaTime;
        }
        else if (_currentAnimationFrame > 0)
        {
            _timeAnimation += Time.deltaTime;
            if (_timeAnimation >= _oneCicleTime)
            {
                _currentAnimationFrame--;

                _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];
                _timeAnimation = 0f;
            }
            // The collider switches off once the frame drops below half the sprite count,
            // integer-divided; with 4 sprites that happens on reaching frame 1.
            if (_currentAnimationFrame < _totalFrames / 2 && _spikeActive.GetComponent<Collider2D>().enabled)
            {
                _spikeActive.GetComponent<Collider2D>().enabled = false;
            }
        }
        else
        {
            // At frame 0 the spike is hidden and _opened clears, so the trigger callbacks can open
            // it again.
            _spikeActive.SetActive(false);
            _closing = false;
            _opened = false;
            _waitingTime = 0f;
        }

    }
}
