/*
 * Binds a UI Toggle to one saved setting: music, sound or battery saver, chosen by the first of
 * the three flags that is set. The on and off images follow the toggle's state. On Start the saved
 * value is loaded into the toggle. Each change writes the new value to save data, applies it to
 * audio or the frame rate, swaps the images and saves locally.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteSwap : MonoBehaviour
{
    public GameObject imgOn;
    public GameObject imgOff;

    public bool isMusic;
    public bool isSound;
    public bool isBatterySaver;

    private Toggle targetToggle;

    void Start()
    {
        // get toggle
        targetToggle = GetComponent<Toggle>();
        // Turn off smoothing and just pop the images
        targetToggle.toggleTransition = Toggle.ToggleTransition.None;
        // Create our listener for the toggle change events
        targetToggle.onValueChanged.AddListener(OnTargetToggleValueChanged);
        // The listener is added before Init. If the loaded value differs from the toggle's current
        // state, setting isOn fires the listener, which stores that same value and saves. If no
        // flag is set, the toggle keeps its state and only the images are synced.
        Init();
    }

    void Init()
    {
        if (isMusic)
            targetToggle.isOn = SaveManager.Instance.saveData.MusicOn;
        else if (isSound)
            targetToggle.isOn = SaveManager.Instance.saveData.SoundOn;
        else if (isBatterySaver)
            targetToggle.isOn = SaveManager.Instance.saveData.BatterySaverOn;

        if(targetToggle.isOn)
        {
            imgOff.SetActive(false);
            imgOn.SetActive(true);
        }
        else
        {
            imgOff.SetActive(true);
            imgOn.SetActive(false);
        }
    }

    // Listener from on toggle change
    void OnTargetToggleValueChanged(bool newValue)
    {
        if(isMusic)
        {
            SaveManager.Instance.saveData.MusicOn = newValue;
            AudioManager.Instance.MusicChange(newValue, true);
        }
        else if(isSound)
        {
            SaveManager.Instance.saveData.SoundOn = newValue;
            AudioManager.Instance.SoundChange(newValue);
        }
        else if(isBatterySaver)
        {
            SaveManager.Instance.saveData.BatterySaverOn = newValue;
            // Battery saver caps the target frame rate at 30; otherwise it is set to 60.
            if (newValue)
                Application.targetFrameRate = 30;
            else
                Application.targetFrameRate = 60;
        }

        // turn on/off mute image object
        if (newValue)
        {
            imgOff.SetActive(false);
            imgOn.SetActive(true);
        }
        else
        {
            imgOff.SetActive(true);
            imgOn.SetActive(false);
        }
        
        // save config
        SaveManager.Instance.SaveLocal();
    }
}
