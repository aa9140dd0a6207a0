using UnityEngine;

public class Potion : Collectable
{   
    public GameObject flashImage;
    private SpriteRenderer _spriteRender;

    [Range(0.5f, 10)]
    public float timeNormalColor = 1f;  //tiempo de un color a otro
    [Range(0.1f, 4)]
    public float timeFlash = 0.3f;  //tiempo de un color a otro
    [Range(0f, 1f)]
    public float flashAplha = 0.8f;  //alpha del flash

    /// <summary>
    /// After base setup, the flash image loops fading in, with a delay before each repeat.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        LeanTween.alpha(flashImage, 1f, timeFlash).setDelay(timeNormalColor + (timeFlash * 2)).setLoopDelayed().setOnComplete(() => {
            LeanTween.alpha(flashImage, 0f, timeFlash);
        });
    }

    private void OnDisable() {
        // Cancels the looping tween so it does not keep running on a pooled, inactive object.
        LeanTween.cancel(flashImage);
    }
}
