/*
 * Yes/no dialog that holds one callback per button. The full OpenWindow overload sets title,
 * details, button labels and callbacks, and the short overload replaces only the callbacks,
 * keeping the current texts. OpenYes and OpenNo call their callback if one is set, then
 * CloseWindow clears both callbacks and deactivates the window, so each open can fire at most one
 * callback. OpenWindow does not activate the GameObject itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ModalWindowUI : MonoBehaviour
{
    public TextMeshProUGUI txtTittle;
    public TextMeshProUGUI txtDetails;
    public Button btYes;
    public Button btNo;

    UnityEngine.Events.UnityAction callBack_Yes;
    UnityEngine.Events.UnityAction callBack_No;

    public void OpenWindow(string tittle,string details,string yes,string no,UnityEngine.Events.UnityAction yesCallback,UnityEngine.Events.UnityAction noCallback)
    {
        txtTittle.text=tittle;
        txtDetails.text=details;
        // Each button label is the first TextMeshProUGUI found under that button.
        btYes.GetComponentInChildren<TextMeshProUGUI>().text=yes;
        btNo.GetComponentInChildren<TextMeshProUGUI>().text=no;
        callBack_Yes=yesCallback;
        callBack_No=noCallback;
    }
    public void OpenWindow(UnityEngine.Events.UnityAction yesCallback,UnityEngine.Events.UnityAction noCallback)
    {
        callBack_Yes=yesCallback;
        callBack_No=noCallback;
    }
    public void OpenYes()
    {
        if (callBack_Yes!=null)
        {
            callBack_Yes();
        }
        CloseWindow();
    }
    public void OpenNo()
    {
        if (callBack_No!=null)
        {
            callBack_No();
        }
        CloseWindow();
    }
    
    void CloseWindow()
    {
        // Clearing both callbacks stops an earlier dialog's handler from running if the window is
        // reused with the short overload and a null argument.
        callBack_Yes=null;
        callBack_No=null;
        this.gameObject.SetActive(false);
    }
}
