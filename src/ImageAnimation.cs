/*
 * Loops a UI Image through spritesAnimation, spending animationTime on one pass over all the
 * sprites, and can be paused with SetIsActive. Each copy starts on a random frame, so several
 * copies don't animate in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour {

    public Sprite[] spritesAnimation;

    private Image _spriteRenderer;

    private float _timeAnimation;

    public float animationTime = 0.5f;
    private bool _isActive = true;

    private int _currentAnimationFrame;
    private int _totalFrames;

    private float _oneCicleTime;

    // Use this for initialization
    void Start () {
        _spriteRenderer = GetComponent<Image>();
        _totalFrames = spritesAnimation.Length;
        // Time per sprite: 0.5 s over 5 sprites is 0.1 s each. Needs at least one sprite.
        _oneCicleTime = animationTime / _totalFrames;
        _isActive = true;

        int rand = Random.Range(0, _totalFrames);
        _currentAnimationFrame = rand;
        _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];


    }

    // Update is called once per frame
    void Update()
    {
        if (!_isActive)
        {
            return;
        }

        // On the last index the next Update goes back to index 0 without waiting for the timer.
        if (_currentAnimationFrame < _totalFrames - 1)
        {
            _timeAnimation += Time.deltaTime;
            if (_timeAnimation >= _oneCicleTime)
            {
                _currentAnimationFrame++;
                _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];

                _timeAnimation = 0;
            }
        } else
        {
            _currentAnimationFrame = 0;
            _spriteRenderer.sprite = spritesAnimation[_currentAnimationFrame];
        }
    }

    public void SetIsActive(bool value)
    {
        _isActive = value;
    }
}
