/*
 * Shows a store reward's icon, name and status, and closes back to the store menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardStoreUI : MonoBehaviour
{
    public Image imgIcon;
    public TextMeshProUGUI txtTitle;
    public TextMeshProUGUI txtStatus;
    public ScrollbarScript scrollBar;

    /// <summary>
    /// Cierra el panel de informacion de la ultima skin
    /// y vuelve al panel de la tienda
    /// </summary>
    public void CloseInfo()
    {
        SemiSingleton<UIMenuManager>.Instance.SetState(MenuState.Store);
        // Both the store UI and the scrollbar are flagged as returning from this panel before the
        // store canvas is reactivated.
        SemiSingleton<UIMenuManager>.Instance.cnvStore.GetComponent<StoreUI>().SetComingFromInfo(true);

        scrollBar.SetComingFromInfo(true);

        SemiSingleton<UIMenuManager>.Instance.cnvStore.SetActive(true);
        SemiSingleton<UIMenuManager>.Instance.cnvBackground.SetActive(false);


        gameObject.SetActive(false);
    }

    public void FillData(Sprite icon, string name, TextMeshProUGUI text)
    {
        imgIcon.overrideSprite = icon;
        txtTitle.text = name;
        txtStatus.text = text.text;
        // The title takes the colour of the passed status label, whose text is also copied.
        txtTitle.color = text.color;
    }
}
