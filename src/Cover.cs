/*
 * Title screen. It restores the audio toggles from saved volumes, connects a reward-ad button, and
 * starts level 1, the garage or free mode. Free mode is unlocked either by a purchase or by
 * watching a reward ad. Both routes set the same PlayerPrefs key and refresh the free-mode button
 * art.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;


public class Cover : ZallalinComponent {

    
    public Toggle music;
    public Toggle sound;

    bool isSettingOpen;

    void Start () {

        // The reward-ad button is optional. When present, it gets the callbacks that start an ad
        // and unlock free mode.
        if (watchadUnlock != null)
        {
            watchadUnlock.availableActionButton = OnClickWatchVideo;
            watchadUnlock.finishWatchAdAction = SuccessWatchADs;
        }

        UITween.ShowTween("Cover");

        // Toggles are only switched off when the saved volume is exactly 0. Otherwise they keep
        // their scene state.
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }

        if(PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }


        // Called only for its side effects. The result is discarded.
        Main.Sington();

        setFreeModeBtn();
    }


    public void OnSound(bool ison)
    {
        if(ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0;
        }
    }

    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0;
        }
    }

    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }



    public void OnHelp()
    {
        ChangeScene.StartChange("Help",2);
    }



    /// <summary>
    /// A missing "FristTime" key reads as 0, so the first run goes straight to level 1 in the
    /// ingame scene. Later runs go to the Garage. Both paths record normal (non-free) mode.
    /// </summary>
    public void OnPlayer()
    {

        if(PlayerPrefs.GetInt("FristTime") == 0)
        {
            Main.Sington().GetUserData().nowlevel = 1;
            Loading.LoadScene("ingame", "Loading");
            PlayerPrefs.SetInt("FristTime", 1);
            Main.Sington().isfirstgame = false;
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
            Main.Sington().isfirstgame = false;
        }

        PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, (int)ModeInfo.IsFreeMode.No);
    }

    /// <summary>
    /// When free mode is unlocked, this enters the Garage in free mode and records that free mode
    /// was entered. Otherwise it shows the unlock panel.
    /// </summary>
    public void OnFreeMode()
    {
        if (ModeInfo.GetSington().UnlockFreeMode())
        {
            Loading.LoadScene("Garage", "Loading");
            PlayerPrefs.SetInt(ModeInfo.GetSington().IsFreeMode, (int)ModeInfo.IsFreeMode.Yes);
            PlayerPrefs.SetInt(ModeInfo.GetSington().HaveEnteredFreeMode, (int)ModeInfo.HaveEnteredFreeMode.Yes);
        }
        else
        {
            UITween.ShowTween("FreeModePanel");
        }
    }

    public string freeModePrice = "$3.99";
    public string freeModeKey = "FreeModeKey_6";

    public GameObject nomalFreemodeImage;
    public GameObject noNormalFreemodeImage;

    /// <summary>
    /// freeModeKey identifies the item to buy. On success, the BuySucceeded override unlocks free
    /// mode.
    /// </summary>
    public void OnRealMoneyBuy()
    {
        ZallalinSDK.Instance().BillItem(this, freeModeKey);
    }

    public override void BuySucceeded()
    {
        PlayerPrefs.SetInt(ModeInfo.GetSington().FreeModeIsUnLock, (int)ModeInfo.FreeModeIsUnLock.Yes);
        HideFreePanel();

        setFreeModeBtn();
    }

    public RewardWatchAdButton watchadUnlock;

    public void OnClickWatchVideo(RewardWatchAdButton targetButton)
    {
        ZallalinSDK.Instance().WatchRewardAd(targetButton);
    }

    public void SuccessWatchADs()
    {
        PlayerPrefs.SetInt(ModeInfo.GetSington().FreeModeIsUnLock, (int)ModeInfo.FreeModeIsUnLock.Yes);
        HideFreePanel();

        setFreeModeBtn();
    }

    /// <summary>
    /// Shows the normal button art only when the unlock key holds Yes.
    /// </summary>
    public void setFreeModeBtn()
    {
        if (PlayerPrefs.GetInt(ModeInfo.GetSington().FreeModeIsUnLock) == (int)ModeInfo.FreeModeIsUnLock.Yes)
        {
            nomalFreemodeImage.SetActive(true);
            noNormalFreemodeImage.SetActive(false);
        }
        else
        {
            nomalFreemodeImage.SetActive(false);
            noNormalFreemodeImage.SetActive(true);
        }
    }

    public void HideFreePanel()
    {
        UITween.HideTween("FreeModePanel");
    }


}
