using UnityEngine;

public class FadeStart : MonoBehaviour
{
    public float destination;
    public float time;


    // Start is called before the first frame update
    void Start()
    {
        // When the fade finishes, the parent object is deactivated, not this one.
        LeanTween.alpha(this.GetComponent<RectTransform>(), destination, time).setOnComplete(() => {
            this.transform.parent.gameObject.SetActive(false);
        });
    }

}
