/*
 * Runs a hero-naming screen. It shows the saved name and keeps the done button visible only while
 * the input field holds text. It also keeps a sir/lady choice, which UpdateUI paints onto the
 * portraits, lights and toggle button. Confirming copies the upper-cased name and the choice into
 * the save data. OnNameDone also writes the save to local storage and may open the camp, while
 * OnNameDoneTutorial only sets the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HeroNameUI : MonoBehaviour
{
    public TMP_InputField input;
    public GameObject btDone;

    public Image imgSir;
    public Image imgLady;
    public GameObject lightSir;
    public GameObject lightLady;
    public GameObject bntOther;

    /// <summary>
    /// Tint for the portrait that is not chosen. Each channel is divided by 255 to fit Color's 0–1
    /// range.
    /// </summary>
    private Color unselectedColor = new Color(24f /255f , 33f/ 255f, 42f/255f);

    /// <summary>
    /// True while the sir portrait is the chosen one. It is reloaded from the save data every time
    /// the object is enabled.
    /// </summary>
    private bool _selectedSir = true;

    void Start()
    {
        // Start runs once, so the saved name is copied into the field only on first activation. An
        // empty saved name keeps the done button hidden.
        if (Singleton<SaveManager>.Instance.saveData.HeroName != string.Empty)
        {
            input.text = Singleton<SaveManager>.Instance.saveData.HeroName;
            btDone.SetActive(true);
        }
        else
        {
            btDone.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Reading isSir on each enable means a choice that was toggled but never confirmed is
        // dropped when the screen is shown again.
        _selectedSir = Singleton<SaveManager>.Instance.saveData.isSir;
        UpdateUI();
    }

    public void OnValueChange()
    {
        // The done button is hidden whenever the field becomes empty.
        btDone.SetActive(input.text != string.Empty);
    }

    public void OnNameDoneTutorial()
    {
        // Upper-casing writes back into the field, so the player sees the stored form of the name.
        input.text = input.text.ToUpper();
        Singleton<SaveManager>.Instance.saveData.HeroName = input.text;
        Singleton<SaveManager>.Instance.saveData.isSir = _selectedSir;
    }

    public void OnNameDone()
    {
        // An empty name does nothing here: nothing is stored, nothing is saved and there is no
        // navigation.
        if (input.text != string.Empty)
        {
            input.text = input.text.ToUpper();
            Singleton<SaveManager>.Instance.saveData.HeroName = input.text;
            Singleton<SaveManager>.Instance.saveData.isSir = _selectedSir;
            
            if(SemiSingleton<UIMenuManager>.Instance.GetComingFromMyHero())
            {
                SemiSingleton<UIMenuManager>.Instance.OpenCamp();
            }
            Singleton<SaveManager>.Instance.SaveLocal();
        }
    }

    public void SetSirSelected(bool value)
    {
        _selectedSir = value;
        UpdateUI();
    }

    public void ChangeSelected()
    {
        _selectedSir = !_selectedSir;
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (_selectedSir)
        {
            imgSir.color = Color.white;
            imgLady.color = unselectedColor;
            lightSir.SetActive(true);
            lightLady.SetActive(false);
            // A negative x scale mirrors the toggle button horizontally. The else branch restores
            // it with scale 1.
            bntOther.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            imgSir.color = unselectedColor;
            imgLady.color = Color.white;
            lightSir.SetActive(false);
            lightLady.SetActive(true);
            bntOther.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
