/*
 * Lets the player choose a language, moving a highlight rectangle onto the pressed button and
 * writing the choice into the save data. OnEnable reads the stored language, with "None" treated
 * as index 0. SelectControls changes the data only in memory, and Close saves it with SaveLocal
 * and returns to the previous menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionUI : MonoBehaviour
{
    public RectTransform selection;
    /// <summary>
    /// Button order must match the index mapping below: 0 English, 1 Spanish, 2 Russian.
    /// </summary>
    public RectTransform[] buttonsControls;
    int idSelected;
    string languageSelected;

    private void OnEnable()
    {
        languageSelected = SaveManager.Instance.saveData.language;
        if (languageSelected.Equals("None"))
        {
            idSelected = 0;
        }
        else
        {
            idSelected = GetIdLanguage(languageSelected);
        }

        // Both position and size are copied so the highlight fits buttons of different widths.
        selection.anchoredPosition = buttonsControls[idSelected].anchoredPosition;
        selection.sizeDelta = buttonsControls[idSelected].sizeDelta;
    }

    public void SelectControls(int id)
    {

        // Clicking the current button again returns early, so no click sound plays.
        if (id == idSelected)
        {
            return;
        }
        idSelected = id;

        languageSelected = GetLangFromId(idSelected);
        Debug.Log("Select controls: " + id + " //" + idSelected);

        AudioPoolManager.Instance.PlayAudio(EnumAudios.A_UI_Click);
        SaveManager.Instance.saveData.language = languageSelected;

        selection.anchoredPosition = buttonsControls[idSelected].anchoredPosition;
        selection.sizeDelta = buttonsControls[idSelected].sizeDelta;
    }

    public void Close()
    {

        SaveManager.Instance.SaveLocal();
        UIMenuManager.Instance.OpenBack();
    }

    /// <summary>
    /// Any unrecognised name falls through to 0, the same index as English.
    /// </summary>
    int GetIdLanguage(string lang)
    {
        int result = 0;
        switch (lang)
        {
            case "English":
                result = 0;
                break;
            case "Spanish":
                result = 1;
                break;
            case "Russian":
                result = 2;
                break;
        }

        return result;
    }

    string GetLangFromId(int id)
    {
        // Any id outside 0–2 yields "English".
        string result = "English";
        switch (id)
        {
            case 0:
                result = "English";
                break;
            case 1:
                result = "Spanish";
                break;
            case 2:
                result = "Russian";
                break;
        }

        return result;
    }
   

}
