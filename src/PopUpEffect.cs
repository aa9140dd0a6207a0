/*
 * Fades and lifts a TextMeshPro popup. On each enable it restarts a one-second countdown, tweens
 * the object up one unit over a second and schedules Deactivate after one second. Update sets
 * alpha to the fraction of time remaining, so 0.25 s left gives 0.25.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopUpEffect : MonoBehaviour
{
    #region PrivateVariables
    private bool _active;
    private const float _time = 1.0f;
    private float _currentTime;
    private TextMeshPro _text;
    #endregion
    #region NormalUnityMethods

    private void Awake()
    {
        _text = GetComponent<TextMeshPro>();
    }

    // Update is called once per frame
    private void Update()
    {
        _currentTime -= Time.deltaTime;
        _text.alpha = _currentTime / _time;
    }

    private void OnEnable()
    {
        _active = true;
        _currentTime = _time;
        _text.CrossFadeAlpha(0, _time, false);
        LeanTween.moveLocalY(gameObject, transform.localPosition.y + 1.0f, 1.0f);
        Invoke("Deactivate", 1.0f);
    }

    private void Deactivate()
    {
        _active = false;
        gameObject.SetActive(false);
    }
    #endregion
}
