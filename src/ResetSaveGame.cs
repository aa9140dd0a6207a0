/*
 * Confirm window that replaces the save with a new SaveData, writes it locally and unloads the
 * game scene.
 */
using UnityEngine;

public class ResetSaveGame : MonoBehaviour
{
    public ModalWindowUI window;

    public void OpenWindow()
    {
        window.gameObject.SetActive(true);

        // No cancel callback is passed.
        window.OpenWindow(ResetSave, null);
    }

    public void ResetSave()
    {
        Debug.Log("RESET");

        SaveManager.Instance.saveData = new SaveData();

        SaveManager.Instance.SaveLocal();

        Preloader.Instance.UnloadScene("02_Game");

        window.gameObject.SetActive(false);
    }

}
