// Stand-in for the ads, billing and analytics services (not rebuilt): ZallalinSDK, its
// ZallalinComponent and RewardWatchAdButton, HeyzapAdsManager and GoogleAnalyticsV4. Nothing is
// shown or charged: interstitials, the priority and banners do nothing. Billing answers unpaid and
// restores nothing, and no rewarded ad is ready: only a test's own SetPaid(key) marks a key paid
// (then BillItem calls BuySucceeded on the component and CheckRestoreItem answers true) and
// SetRewardAdReady(true) makes an ad ready (then WatchRewardAd completes it at once:
// OnRewardAdCompleted, which for a RewardWatchAdButton runs its finishWatchAdAction). Analytics is
// absent: GoogleAnalyticsV4.getInstance() is null. Host.Resetting returns everything to unpaid and
// not ready.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZallalinSDK
{
    public enum InterstitialAdsType { InterstitialHeyzapAds, InterstitialHouseAd }

    static ZallalinSDK instance;

    static ZallalinSDK()
    {
        Host.Resetting += () => instance = null;
    }

    public static ZallalinSDK Instance()
    {
        if (instance == null) instance = new ZallalinSDK();
        return instance;
    }

    readonly HashSet<string> paidKeys = new HashSet<string>();
    bool rewardAdReady;

    // Test-only: the key counts as bought (BillItem succeeds, CheckRestoreItem restores it).
    public void SetPaid(string key) { paidKeys.Add(key); }

    // Test-only: whether a rewarded ad is ready to be watched.
    public void SetRewardAdReady(bool ready) { rewardAdReady = ready; }

    public void change_priority(int value) { }

    public void ShowInterstitialAds(InterstitialAdsType type) { }

    public void HideBannerAd() { }

    public void BillItem(ZallalinComponent component, string key)
    {
        if (paidKeys.Contains(key)) component.BuySucceeded();
    }

    public void WatchRewardAd(ZallalinComponent component)
    {
        if (rewardAdReady) component.OnRewardAdCompleted();
    }

    public bool IsRewardAdReady() { return rewardAdReady; }

    public bool CheckRestoreItem(string key) { return paidKeys.Contains(key); }
}

public class ZallalinComponent : MonoBehaviour
{
    public virtual void BuySucceeded()
    {
    }

    public virtual void OnRewardAdCompleted()
    {
    }
}

public class RewardWatchAdButton : ZallalinComponent
{
    public Action<RewardWatchAdButton> availableActionButton;
    public Action finishWatchAdAction;

    // The button's click: hands this button to whoever wired availableActionButton.
    public void OnClick()
    {
        if (availableActionButton != null) availableActionButton(this);
    }

    public override void OnRewardAdCompleted()
    {
        if (finishWatchAdAction != null) finishWatchAdAction();
    }
}

public class HeyzapAdsManager
{
    static HeyzapAdsManager instance;

    static HeyzapAdsManager()
    {
        Host.Resetting += () => instance = null;
    }

    public static HeyzapAdsManager Instance()
    {
        if (instance == null) instance = new HeyzapAdsManager();
        return instance;
    }

    public void ShowBannerAd() { }
}

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 getInstance() { return null; }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
    }
}
