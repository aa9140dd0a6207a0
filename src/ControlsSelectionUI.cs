using UnityEngine;

/// <summary>
/// Highlights the saved control scheme and lets the player pick another; the choice is written to
/// disk only by OpenBack.
/// </summary>
public class ControlsSelectionUI : MonoBehaviour
{
    //inspector
    public RectTransform selection;
    public RectTransform[] buttonsControls;
    public GameObject pnlInfoGamepad;
    //cache
    private int idSelected;


    private void OnEnable()
    {
        idSelected = SaveManager.Instance.saveData.controlsSelectedID;
        // The saved id indexes buttonsControls directly, so it must lie within that array.
        selection.anchoredPosition = buttonsControls[idSelected].anchoredPosition;
        selection.sizeDelta = buttonsControls[idSelected].sizeDelta;
    }

    public void SelectControls(int id)
    {
        if (id == idSelected) //ya ese controls seleccionado;
            return;

        idSelected = id;
        AudioPoolManager.Instance.PlayAudio(EnumAudios.A_UI_Click);
        // Ids 0 to 3 copy a preset layout into the save; higher ids bring back the layout last
        // applied in the editor, or keep the existing controlsData when none was applied yet.
        if (id <= 3)
        {           
            SaveManager.Instance.saveData.controlsData = GameManager.Instance.defaultControls.customControls[idSelected];
        }
        else if (SaveManager.Instance.saveData.customControlsData != null && SaveManager.Instance.saveData.customControlsData.scale != 0)
        {
            SaveManager.Instance.saveData.controlsData = SaveManager.Instance.saveData.customControlsData;
        }

        SaveManager.Instance.saveData.controlsSelectedID = idSelected;
        selection.anchoredPosition = buttonsControls[idSelected].anchoredPosition;
        selection.sizeDelta = buttonsControls[idSelected].sizeDelta;
    }

    public void EditCustomControls()
    {
        UIMenuManager.Instance.OpenCustomControls();
    }

    public void OpenBack()
    {
        // Saves before leaving so the chosen scheme persists.
        SaveManager.Instance.SaveLocal();
        UIMenuManager.Instance.OpenBack();
    }

    public void OpenInfoGamePad()
    {
        pnlInfoGamepad.SetActive(true);
    }
}
