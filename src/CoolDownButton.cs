/*
 * Shows a cooldown after StartCoolDown by filling an image from 0 to 1 over the given time, then
 * hides the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownButton : MonoBehaviour
{
    public Image imgFill;

    private float _elapsedTime;
    private bool _isInCoolDown;
    private float _timeCoolDown = 0.5f;
    // Update is called once per frame
    void Update()
    {
        if (_isInCoolDown)
        {
            _elapsedTime += Time.deltaTime;
            // The fill grows linearly; e.g. 0.25 s into a 0.5 s cooldown gives 0.5.
            imgFill.fillAmount = _elapsedTime / _timeCoolDown;

            if (_elapsedTime >= _timeCoolDown)
            {
                _isInCoolDown = false;
                imgFill.gameObject.SetActive(false);
            }
        }
    }

    public void StartCoolDown(float time)
    {
        _timeCoolDown = time;
        _elapsedTime = 0f;
        imgFill.fillAmount = 0f;
        imgFill.gameObject.SetActive(true);
        _isInCoolDown = true;
    }
}
