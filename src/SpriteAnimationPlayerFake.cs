/*
 * Plays the player character's run or idle sprite loop, picking the boy or girl animation set from
 * the saved isSir flag. Run and Iddle swap the active array and recompute the frame timing. Update
 * steps through the array as a looping sprite animation and plays two random sounds from the
 * AudioRandomizer on frames 1 and 5.
 */
using UnityEngine;

public class SpriteAnimationPlayerFake : MonoBehaviour
{

    public PlayerAnimationsData boy;
    public PlayerAnimationsData girl;
    public PlayerAnimationsData selected;

    public Sprite[] action;
    public float animationTime = 0.5f;

    private SpriteRenderer _spriteRenderer;

    private float _timeAnimation;
    private int _currentAnimationFrame;
    private int _totalFrames;
    private float _oneCicleTime;

    private bool _isActive = true;

    AudioRandomizer audiorandomizer;

    void Start()
    {
        audiorandomizer = GetComponent<AudioRandomizer>();

        // The set must be chosen before Run, which reads selected.
        if (SaveManager.Instance.saveData.isSir)
        {
            selected = boy;
        }
        else
        {
            selected = girl;
        }

        _spriteRenderer = GetComponent<SpriteRenderer>();

        Run();

        _isActive = true;

        // The random start frame is drawn from the run array that Run set just above.
        int startFrame = Random.Range(0, _totalFrames);

        _currentAnimationFrame = startFrame;
        _spriteRenderer.sprite = action[_currentAnimationFrame];
    }

    void Update()
    {
        if (!_isActive)
            return;

        if (_currentAnimationFrame < _totalFrames - 1)
        {
            _timeAnimation += Time.deltaTime;

            if (_timeAnimation >= _oneCicleTime)
            {
                _currentAnimationFrame++;
                _spriteRenderer.sprite = action[_currentAnimationFrame];

                // Sound indexes 0 and 1 are both played on these frames, so a loop with at least
                // six frames gives two rounds of sounds per cycle.
                if (_currentAnimationFrame == 1 || _currentAnimationFrame == 5)
                {
                    audiorandomizer.PlayRandomSound(0);
                    audiorandomizer.PlayRandomSound(1);
                }

                _timeAnimation = 0;
            }
        }
        else
        {
            _currentAnimationFrame = 0;
            _spriteRenderer.sprite = action[_currentAnimationFrame];
        }
    }

    public void SetIsActive(bool value)
    {
        _isActive = value;
    }

    public void Run()
    {
        action = new Sprite[selected.runSprites.Length];
        action = selected.runSprites;

        ResetAnimation();
    }

    public void Iddle()
    {
        action = new Sprite[selected.idleSprites.Length];
        action = selected.idleSprites;

        ResetAnimation();
    }

    /// <summary>
    /// Only the frame count and per-frame time are updated, and the current frame and timer are
    /// kept.
    /// </summary>
    void ResetAnimation()
    {
        _totalFrames = action.Length;
        _oneCicleTime = animationTime / _totalFrames;
    }
}
