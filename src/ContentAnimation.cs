using UnityEngine;

/// <summary>
/// Slides this object up from hidePosition to its layout position when enabled; Deactivate slides
/// it back out and then disables the parent.
/// </summary>
public class ContentAnimation : MonoBehaviour
{
    public Vector3 hidePosition = new Vector3(0, -1080, 0);
    public float time = 0.2f;

    //CACHE
    private bool _init;
    private Vector3 normalPosition;

    void Init()
    {
        _init = true;
        // The layout position is captured before the object is moved away, so it must be read
        // first.
        normalPosition = this.gameObject.transform.localPosition;
        // Scales the hide offset by a 16:9 reference aspect over the current aspect. On a 4:3
        // screen, 1.7778 / 1.3333 × -1080 gives -1440. This runs once, before the first move, so
        // the first open starts from the scaled offset.
        float y = (1.7777778f / (Screen.width / (float)Screen.height)) * hidePosition.y; // < Calculo para Responsive layout
        hidePosition.y = y;
        this.gameObject.transform.localPosition = hidePosition;
    }

    void OnEnable()
    {
        if (!_init)
            Init();
        OpenAnimation();
    }


    public void Deactivate()
    {
        CloseAnimation();
    }

    void OpenAnimation()
    {
        iTween.MoveTo(this.gameObject, normalPosition, time, true, 0, 0, iTween.EaseType.easeOutCubic);
    }

    void CloseAnimation()
    {
        iTween.MoveTo(this.gameObject, hidePosition, time, "EndCloseAnimation", true, 0, iTween.EaseType.easeOutCubic, this.gameObject);
    }

    void EndCloseAnimation()
    {
        // Disables the parent, not this object, so OnEnable runs again and replays the slide in
        // when the parent is shown next.
        if (this.gameObject.transform.parent.gameObject.activeInHierarchy)
            this.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
