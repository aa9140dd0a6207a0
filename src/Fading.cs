/*
 * Draws fadingTexture tinted by fadingColor over the whole screen, moving its alpha each GUI call
 * in the direction set by BeginFade and clamped to 0..1; nothing is drawn before BeginFade is
 * called.
 */
using UnityEngine;

public class Fading : MonoBehaviour {

    public Texture2D fadingTexture;
    public Color fadingColor;

    private bool _fade;
    public float fadeSpeed = 0.8f;
    private int _drawDepth = -1000;
    private float _alpha = 1.0f;
    private int _fadeDir = -1;

    void Start() {
        _fade = false;
    }

    void OnGUI() {
        if (_fade) {
            _alpha += _fadeDir * fadeSpeed * Time.deltaTime;
            _alpha = Mathf.Clamp01(_alpha);

            GUI.color = new Color(fadingColor.r, fadingColor.g, fadingColor.b, _alpha);
            GUI.depth = _drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadingTexture);
        }
    }

    /// <summary>
    /// At fadeSpeed 0.8, a full fade takes about 1.25 seconds.
    /// </summary>
    public float BeginFade(int direction) {
        _fade = true;
        _fadeDir = direction;
        return (fadeSpeed);
    }
}
