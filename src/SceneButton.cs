/*
 * Drives one scene-selection card. It fills the card's icon, prices and name from a scene record
 * looked up by key, then shows or hides the lock, buy and ad widgets by unlock state. A scene can
 * be unlocked with coins, a real-money purchase callback or a finished rewarded ad. Each path
 * marks the record unlocked, makes it the user's current scene, reloads the card and posts
 * "FreashSceneChoose", which every card observes so each can re-check its outline. LoadData must
 * run before the click and refresh handlers, which read data.
 */
using DarkTonic.MasterAudio;
using eeGames.Widget;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneButton : ZallalinComponent
{
    public Text sceneName;
    public Image m_name;
    public Sprite[] nameSprite;
    public Text needCoin;
    public Text needMoney;
    public Image view;
    public Image lockImage;
    public Image outLine;
    public GameObject buyButton;
    public GameObject buyButton2;
    public GDESceneDataData data;
    public RewardWatchAdButton WatchADsReward;

    public SelectType1 levelSelct;
    public int mapNumber;  


    public Text taptoenter; 

    private void Awake()
    {
        // Observing this name makes FreashSceneChoose run on this card whenever any card posts it,
        // including itself.
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashSceneChoose");
        if (WatchADsReward != null)
        {
            // The ad button calls UnlockScene once the reward is earned, and routes its click
            // through OnClickWatchVideo to the SDK.
            WatchADsReward.finishWatchAdAction = UnlockScene;
            WatchADsReward.availableActionButton = OnClickWatchVideo;
        }    
    }

    private void UnlockScene()
    {
        data.isunlcok = true;
        Main.Sington().GetUserData().nowScene = data.Key;
        LoadData(data.Key);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");
    }

    private void OnClickWatchVideo(RewardWatchAdButton target)
    {
        ZallalinSDK.Instance().WatchRewardAd(target);
    }

    public void LoadData(string key)
    {
        // Fills data from the game data by key; every line below reads its fields.
        Main.Sington().GetGameDate().TryGetCustom<string, object, GDESceneDataData>(key, out data);
        view.sprite = Resources.Load<Sprite>("Icon/" + data.viewImage);
        needCoin.text = "" + data.money;
        needMoney.text = "" + data.usd;
        sceneName.text = data.sceneShowName.ToUpper();

        // Unlocked cards hide the lock, both buy buttons and the ad button; the "tap to enter"
        // hint appears only in free mode.
        if (data.isunlcok)
        {
            lockImage.gameObject.SetActive(false);

            buyButton.SetActive(false);
            buyButton2.SetActive(false);
            WatchADsReward.gameObject.SetActive(false);
            if(ModeInfo.GetSington().IsInFreeMode())
            {
                taptoenter.text = "tap to enter";
            }
            else
            {
                taptoenter.text = "";
            }
        }
        else
        {
            lockImage.gameObject.SetActive(true);
            // Locked cards always show the ad button, and hide the buyButton2 purchase button when
            // the record is ad-only; buyButton is left as it was.
            bool onlyAd = data.Onlywatchad;
            WatchADsReward.gameObject.SetActive(true);
            buyButton2.SetActive(!onlyAd);
            taptoenter.text = "";
        }
    }

    private void FreashSceneChoose()
    {
        // data stays null until LoadData runs, so a notification arriving earlier is ignored.
        if (data == null)
        {
            return;
        }
        if (Main.Sington().GetUserData().nowScene == data.Key)
        {
            outLine.gameObject.SetActive(true);
            if (data.isunlcok)
            {
                // Only the selected, unlocked card moves the level selector to its page.
                levelSelct.nowPage = mapNumber;
            }
        }
        else
        {
            outLine.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (data.isunlcok)
        {
            Main.Sington().GetUserData().nowScene = data.Key;
            // Free mode jumps straight into the "ingame" scene at this scene's free-mode level;
            // otherwise selection is re-broadcast so outlines and pages update.
            if (ModeInfo.GetSington().IsInFreeMode() == true)
            {
                Main.Sington().GetUserData().nowlevel = data.FreeModelevel;

                Loading.LoadScene("ingame", "Loading");
            }
            else
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");
            }
        }
    }

    public void OnBuy()
    {
        BuyYes();
    }

    public void OnBuyByRealMoney()
    {
        Debug.Log(data.paykey);
        ZallalinSDK.Instance().BillItem(this, data.paykey);
    }

    /// <summary>
    /// Billing success callback: it performs the unlock steps here and then runs UnlockScene, which
    /// performs the same sequence again.
    /// </summary>
    public override void BuySucceeded()
    {
        data.isunlcok = true;
        Main.Sington().GetUserData().nowScene = data.Key;
        LoadData(data.Key);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");
        UnlockScene();
    }

    private void BuyYes()
    {
        // With 500 money and a price of 300, 200 remains and the scene unlocks; with 200 money an
        // info window offers the shop instead.
        if (Main.Sington().GetUserData().money >= data.money)
        {
            Main.Sington().GetUserData().money -= data.money;
            data.isunlcok = true;
            Main.Sington().GetUserData().nowScene = data.Key;
            LoadData(data.Key);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
            NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");

        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop");
        }
    }

    /// <summary>
    /// Opens the shop widget; its name matches the "GoShop" string passed to the info window above.
    /// </summary>
    private void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false, false);
    }
}
