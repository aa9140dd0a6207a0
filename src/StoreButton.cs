using TMPro;
using UnityEngine;

/// <summary>
/// Holds references to a store entry's card, price texts and offer panel for other scripts to fill
/// in.
/// </summary>
public class StoreButton : MonoBehaviour
{
    public GameObject card;                         //The card of the button

    public GameObject icon;             //The icon of the button
    public GameObject rect;

    public TextMeshProUGUI price;                  //The price of the unlockable
    public TextMeshProUGUI gems;

    public GameObject acquiredBacks;                      //The icon of the card when the button have been pressed
    public GameObject acquiredTxts;                        //The price when the button have been pressed

    public StoreItem item;
    public GameObject pnlOffer;

    /// <summary>
    /// Stores the offer panel assigned from outside.
    /// </summary>
    public void SetPnlOffer(GameObject pnl)
    {
        pnlOffer = pnl;
    }

}
