/*
 * Pulses the object: after timeBetweenScales it eases up to scaleTo over timeToScale, and its
 * completion tweens it back to normal scale. The first tween is set to loop.
 */
using UnityEngine;

/// <summary>
/// Animates the Scale of a gameobject on a loop
/// </summary>
public class ScaleLoopAnimation : MonoBehaviour {
    public float scaleTo = 1.1f;
    public float timeToScale = 0.2f;
    public float timeBetweenScales = 2f;
    public LeanTweenType scaleEase = LeanTweenType.easeSpring;
    
    void OnEnable() {
        StartAnimation();
    }

    void OnDisable() {
        StopAnimation();
    }

    void StartAnimation() {
        Vector3 scaleInit = Vector3.one;
        LeanTween.scale(gameObject, new Vector3(scaleTo, scaleTo, scaleTo), timeToScale).setDelay(timeBetweenScales).setEase(scaleEase)
                .setLoopDelayed().setOnComplete(() => {
                    LeanTween.scale(gameObject, scaleInit, timeToScale);
                });
    }

    void StopAnimation() {
        LeanTween.cancel(gameObject);
        // Restores normal scale so that disabling mid-pulse does not leave the object enlarged.
        transform.localScale = Vector3.one;
    }

}
