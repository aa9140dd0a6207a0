/*
 * Tracks a timed invulnerability window and flashes the sprite while it lasts. MakeInvulnerable
 * sets the flag and the duration, then starts the flash coroutine. Update counts the timer up only
 * in the Game state and clears the flag at the duration, which is what GetIsInvulnerable reports.
 */
using System.Collections;
using UnityEngine;

public class InvulnerableAnimation : MonoBehaviour
{
    #region InspectorVariables
    [Tooltip("Tiempo de un parpadeo")]
    public float timeOneFlash = 0.25f;
    #endregion
    #region PrivateVariables
    private float _timerMAXInvulnerable;
    private float _timerInvulnerable;
    private bool _isInvulnerable;

    private SpriteRenderer _spriteRender;
    private Color _normalColor;
    #endregion

    #region NormalUnityMethods
    void Start()
    {
        _spriteRender = GetComponent<SpriteRenderer>();
        // The original color is captured once here and restored after every flash sequence.
        _normalColor= _spriteRender.color;
    }


    private void OnEnable()
    {
        _isInvulnerable = false;
        _timerInvulnerable = 0;
    }
    void Update()
    {
        // Outside the Game state the window does not advance; the flash coroutine is timed
        // separately.
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
        {
            return;
        }
        if (_isInvulnerable)
        {
            _timerInvulnerable += Time.deltaTime;
            if(_timerInvulnerable >= _timerMAXInvulnerable)
            {
                _timerInvulnerable = 0;
                _isInvulnerable = false;
            }
        }
    }
    #endregion
    #region PublicMethods


    public void MakeInvulnerable()
    {
        _isInvulnerable = true;
        _timerMAXInvulnerable = SemiSingleton<PlayerManager>.Instance.statsTemp.invulnerabilityTime;
        StartCoroutine(AnimationInvulnerable());
    }

    public void MakeInvulnerable(float time)
    {
        _isInvulnerable = true;
        _timerMAXInvulnerable = time;
        StartCoroutine(AnimationInvulnerable());
    }


    IEnumerator AnimationInvulnerable()
    {
        // The flash count rounds up. A 1.0 s window with 0.25 s flashes gives 4 steps, with alpha
        // going 0.1, 0.8, 0.1, 0.8, 0.1 before the original color returns.
        int stepsFlash = Mathf.CeilToInt(_timerMAXInvulnerable / timeOneFlash);
        Color animationAlpha = _normalColor;
        animationAlpha.a = 0.1f;
        _spriteRender.color = animationAlpha;

        for (int i = 0; i < stepsFlash; i++)
        {
            yield return new WaitForSeconds(timeOneFlash);
            if(animationAlpha.a == 0.8f)
            {
                animationAlpha.a = 0.1f;
            }
            else
            {
                animationAlpha.a = 0.8f;
            }
            _spriteRender.color = animationAlpha;
        }
        _spriteRender.color = _normalColor;
        yield return null;
    }
    public bool GetIsInvulnerable()
    {
        return _isInvulnerable;
    }

    #endregion
}
