/*
 * Ends the tutorial when the player reaches this trigger. It hides the player, stops music and
 * ambient sound, shows the tutorial canvas and switches the game to the menu state. Meanwhile a
 * hand sprite bobs up and down on a looping tween.
 */
using UnityEngine;

public class EndTutorial : MonoBehaviour
{
    public GameObject cnvTutorial;
    public GameObject sprHandDown;
    // Start is called before the first frame update
    void Start()
    {
        LeanTween.moveLocalY(sprHandDown, -2.36f, 1.2f).setEase(LeanTweenType.easeInOutQuad).setLoopType(LeanTweenType.linear);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Disabling the collider keeps the sequence from running twice.
            GetComponent<BoxCollider2D>().enabled = false;
            other.gameObject.SetActive(false);
            if (!SocialManager.Instance.blockConnection)
            {
                AchievementManager.Instance.SetAndCheckNowIsMyTurnValue(true);
            }
            AudioManager.Instance.StopSong();
            AudioManager.Instance.StopAmbientSound();
            cnvTutorial.SetActive(true);
            GameManager.Instance.SetState(State.Menu);
        }
    }
}
