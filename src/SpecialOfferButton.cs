/*
 * Starts the store purchase for key, with this component as the receiver. On success, the player
 * gets AddCoin coins and the special panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferButton : ZallalinComponent {

    public string key;
    public int AddCoin;
    public bool removeAd;

    public void ClickBuy()
    {
        ZallalinSDK.Instance().BillItem(this, key);
    }

    public override void BuySucceeded()
    {
        Main.Sington().GetUserData().money+=AddCoin;
        Debug.Log("BuyOK");
        UITween.HideTween("SpecialPanel");
    }

}
