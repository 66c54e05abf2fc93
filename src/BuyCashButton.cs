using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One coin pack of the shop: Shop fills its key, price and coins; a paid purchase adds the coins.
/// </summary>
public class BuyCashButton : ZallalinComponent
{
    public string key;
    public float price;
    public int AddCoin;
    public Image icon;
    public Image hotImage;
    public Text priceText;
    public Text coinText;

    public void FillInfo()
    {
        priceText.text = "$" + price;
        coinText.text = string.Empty + AddCoin;
    }

    public void OnClick()
    {
        ZallalinSDK.Instance().BillItem(this, key);
    }

    public override void BuySucceeded()
    {
        Main.Sington().GetUserData().money += AddCoin;
    }
}
