/*
 * Drives the sprite material's _Hit shader value after a hit. The value is held at 1 for
 * timeFreeze seconds, then faded linearly to 0 over timeEffect seconds.
 */
using UnityEngine;

public class ShaderHitController : MonoBehaviour
{
    public float timeEffect;
    public float timeFreeze;

    private Material _material;
    private bool _active;
    private float _currentTime;
    private int _hitId;

    void Start()
    {
        _currentTime = (timeEffect + timeFreeze);
        _material = this.GetComponent<SpriteRenderer>().material;

        _hitId = Shader.PropertyToID("_Hit");
    }

    void Update()
    {
        if (_active)
        {
            _currentTime -= Time.deltaTime;

            if (_currentTime <= 0)
            {
                _active = false;
                _currentTime = (timeEffect + timeFreeze);
                _material.SetFloat(_hitId, 0);
            }
            else if (_currentTime <= timeEffect)
            {
                // Example with timeEffect 0.2 and timeFreeze 0.1: the countdown starts at 0.3 and
                // stays above 0.2 for the freeze, and with 0.1 remaining it sets _Hit to 0.5.
                _material.SetFloat(_hitId, (_currentTime / timeEffect));
            }
        }
    }

    public void ActivateHitEffect()
    {
        // A repeat hit restarts the countdown.
        _active = true;
        _currentTime = (timeEffect + timeFreeze);
        _material.SetFloat(_hitId, 1);
    }

    public void ResetToNormal()
    {
        _active = false;
        _material.SetFloat(_hitId, 0);
    }
}
