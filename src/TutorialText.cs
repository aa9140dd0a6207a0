/*
 * Fades a group of texts and sprites in once the player has spent timeToShow seconds inside this
 * trigger, and back out when the player leaves. Update accumulates time only while _isActive is
 * set by the trigger callbacks, and FadeTo moves all alphas together. elapsedTime is never reset,
 * so after the first reveal any later entry fades in at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TutorialText : MonoBehaviour
{

    public TextMeshPro[] txt;
    public SpriteRenderer[] spriteRenders;
    private float elapsedTime = 0.0f;
    private bool _isActive;

    public float timeFade = 0.5f, timeToShow = 5f;

    void Start()
    {
        if(txt != null && txt.Length > 0)
        {
            for(int i = 0; i < txt.Length; i++)
            {
                txt[i].alpha = 0.0f;
            }
        }
        else
        {
            Debug.LogWarning("No text attached to script Tutorial text. Fill the array in inspector.");
        }

        // Sprites are tinted white at zero alpha so they start hidden like the texts.
        Color white = new Color(1f, 1f, 1f, 0f);
        if (spriteRenders != null && spriteRenders.Length > 0)
        {
            for (int i = 0; i < spriteRenders.Length; i++)
            {
                spriteRenders[i].color = white;
            }
        }
        else
        {
            Debug.LogWarning("No text attached to script Tutorial text. Fill the array in inspector.");
        }

        _isActive = false;
    }


    // Update is called once per frame
    void Update()
    {

        if(_isActive && elapsedTime < timeToShow)
        {
            elapsedTime += Time.deltaTime;
            // Accumulation stops once timeToShow is reached, so this branch fires the fade-in only
            // on the crossing frame.
            if (elapsedTime >= timeToShow)
            {
                StartCoroutine(FadeTo(1.0f));
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _isActive = true;
            if (elapsedTime >= timeToShow)
            {
                StartCoroutine(FadeTo(1.0f));
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _isActive = false;
            // The inactive check is needed because Unity refuses to start a coroutine on an
            // inactive GameObject.
            if (elapsedTime >= timeToShow && gameObject.activeInHierarchy)
            {
                StartCoroutine(FadeTo(0.0f));
            }
        }
    }

    private IEnumerator FadeTo(float destination)
    {
        float elapsedTime = 0.0f;
        // The rate comes from the first text's current alpha, so txt must be non-empty. For
        // example, fading from alpha 0 to 1 with timeFade 0.5 gives 2 per second, a step of 0.04
        // on 0.02 s frames.
        float speed = (destination - txt[0].alpha) / timeFade;

        Color white = new Color(1f, 1f, 1f, 1f);
        float step = 0.0f;

        while (elapsedTime < timeFade)
        {
            elapsedTime += Time.deltaTime;
            step = speed * Time.deltaTime;
            for (int i = 0; i < txt.Length; i++)
            {
                txt[i].alpha += step;
            }
            white.a = txt[0].alpha;
            for (int i = 0; i < spriteRenders.Length; i++)
            {
                spriteRenders[i].color = white;
            }

            yield return null;
        }

        // The last frame's step can overshoot or fall short, so every value is snapped to the
        // destination.
        for(int i = 0; i < txt.Length; i++)
        {
            txt[i].alpha = destination;
        }

        white.a = destination;
        for (int i = 0; i < spriteRenders.Length; i++)
        {
            spriteRenders[i].color = white;
        }

        yield return 0;
    }

    public void SetIsActive(bool value)
    {
        _isActive = value;
    }

}
