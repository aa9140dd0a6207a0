/*
 * Loops a sprite array on the attached SpriteRenderer, starting at a random frame. Each frame
 * lasts animationTime divided by the frame count.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{

    public Sprite[] spritesAnimation;
    public float animationTime = 0.5f;

    private SpriteRenderer _spriteRenderer;

    private float _timeAnimation;
    private int _currentAnimationFrame;
    private int _totalFrames;
    private float _oneCicleTime;

    private bool _isActive = true;

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();

        _totalFrames = spritesAnimation.Length;
        // With animationTime 0.5 and 5 sprites, each frame is shown for 0.1 seconds. The frame
        // count is read only here, so the array should be set before Start.
        _oneCicleTime = animationTime / _totalFrames;
        _isActive = true;

        int startFrame = Random.Range(0, _totalFrames);

        _currentAnimationFrame = startFrame;
        _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];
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
                _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];

                _timeAnimation = 0;
            }
        }
        else
        {
            // On the last index, the next Update goes back to frame 0 without waiting for the
            // frame time, and the timer is not reset.
            _currentAnimationFrame = 0;
            _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];
        }
    }

    public void SetIsActive(bool value)
    {
        _isActive = value;
    }
}
