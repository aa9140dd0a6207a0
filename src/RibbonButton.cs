/*
 * Loops a ribbon slide and a text pulse on a button while it is enabled, and resets both when it
 * is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RibbonButton : MonoBehaviour
{
    public GameObject btRibbon;
    public GameObject btText;

    private Vector3 posRibbonStart;
    private Vector3 posRibbonEnd;
    private bool _isActive;
    public float _delay = 4f;
    public float _time = 0.3f;

    private void OnEnable()
    {
        StartAnimation();
    }

    private void OnDisable()
    {
        StopAnimation();
    }

    public void StartAnimation()
    {
        posRibbonStart = btRibbon.transform.localPosition;
        // The end point mirrors the start through the parent's origin with z set to zero: a start
        // of (-20, 5, 3) gives (20, -5, 0).
        posRibbonEnd = new Vector3(-posRibbonStart.x, -posRibbonStart.y, 0);

        if (btRibbon != null && btText != null)
        {
            // The _isActive guard keeps repeated calls from stacking tweens on the same objects,
            // and StopAnimation clears it so the next enable can start again.
            if (!_isActive)
            {
                _isActive = true;
                
                Vector3 sizeText = new Vector3(1.1f, 1.1f, 1f);
                Vector3 posTextInit = new Vector3(1f, 1f, 1f);

                LeanTween.moveLocal(btRibbon, posRibbonEnd, _time).setDelay(_delay).setLoopDelayed().setOnComplete(() =>
                {
                    btRibbon.transform.localPosition = posRibbonStart;
                });

                LeanTween.scale(btText, sizeText, _time).setDelay(_delay).setLoopDelayed().setOnComplete(() =>
                {
                    LeanTween.scale(btText, posTextInit, _time);
                });
            }
        }
    }

    public void StopAnimation()
    {
        LeanTween.cancel(btRibbon);

        if (btText != null)
            LeanTween.cancel(btText);

        // Restores the position recorded at the last StartAnimation and the unit text scale,
        // undoing any tween stopped midway.
        btRibbon.transform.localPosition = posRibbonStart;
        if (btText != null)
            btText.transform.localScale = new Vector3(1f, 1f, 1f);

        _isActive = false;
    }
}
