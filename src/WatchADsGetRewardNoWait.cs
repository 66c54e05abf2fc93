/*
 * Runs a rewarded-ad button pair, showing the watch button while the SDK reports an ad ready and
 * the no-ad button otherwise. Start sets the first state and Update re-checks it every frame. A
 * click passes this component to the SDK's WatchRewardAd. OnRewardAdCompleted switches to the
 * no-ad button and invokes OnReward, with a half-second guard that drops repeated completions.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchADsGetRewardNoWait : ZallalinComponent
{
    #region 变量


    [Header("观看广告的按钮.")]
    public Button watchAdButton;
    [Header("没广告的按钮.")]
    public Button noAdButton;//判断没广告用.

    private bool nowAdState;//当前广告状态.

    private float keepTime;



    #endregion

    public string keyWord = string.Empty;

    [System.Serializable]
    public class WatchAdEvent : UnityEngine.Events.UnityEvent { }
    public WatchAdEvent OnReward = new WatchAdEvent();

    private void Start()
    {
        //给广告按钮添加效果
        watchAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>();
        // The no-ad button gets the same effect with IsAnimate turned off, so only the watch
        // button is set to animate.
        noAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate = false;
        //添加监听
        watchAdButton.onClick.AddListener(OnWatchVideo);
        // Setting visibility here means the right button shows before the first Update runs.
        nowAdState = ZallalinSDK.Instance().IsRewardAdReady();
        if (nowAdState)
        {
            watchAdButton.gameObject.SetActive(true);
            noAdButton.gameObject.SetActive(false);
        }
        else
        {
            watchAdButton.gameObject.SetActive(false);
            noAdButton.gameObject.SetActive(true);
        }
    }

    private void Update()
    {
      
        //不断检测视频广告是否已经加载
        if (ZallalinSDK.Instance().IsRewardAdReady())
        {
            // Polled every frame, so the buttons follow the SDK's readiness without any event.
            nowAdState = true;
            watchAdButton.gameObject.SetActive(true);
            noAdButton.gameObject.SetActive(false);
        }
        else
        {
            watchAdButton.gameObject.SetActive(false);
            noAdButton.gameObject.SetActive(true);
        }


        // Counts down in unscaled time, so the guard still expires while timeScale is 0.
        if (keepTime > 0)
        {
            keepTime -= Time.unscaledDeltaTime;
        }
    }



    public void OnWatchVideo()
    {
        // Passes this component as the target of the rewarded ad.
        ZallalinSDK.Instance().WatchRewardAd(this);
    }

    public override void OnRewardAdCompleted()
    {
        // A second completion within 0.5 seconds of an accepted one returns here without
        // rewarding, so OnReward fires at most once per half second.
        if (keepTime > 0) return;
        keepTime = 0.5f;
        //设置状态
        nowAdState = false;
        // Switches to the no-ad state at once; the next Update shows the watch button again if the
        // SDK reports another ad ready.
        watchAdButton.gameObject.SetActive(false);
        noAdButton.gameObject.SetActive(true);
        if (OnReward != null) OnReward.Invoke();
    }

    public void NoAd()
    {
        // NoAd is not added as a listener in Start; when called, it shows a connection message
        // through InfoWindowsCtrl.
        InfoWindowsCtrl.AddInfo(gameObject, "Please check your internet connection", string.Empty, true, string.Empty) ;
    }
}
