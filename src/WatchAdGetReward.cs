/*
 * Runs a rewarded-ad button with a cooldown: after watchTimes accepted completions it blocks
 * further ads for waitTime seconds and shows a countdown. The count, the CanWatch flag and the
 * deadline live in PlayerPrefs under keys prefixed with keyWord, so a cooldown survives a restart.
 * Start restores that state. Update polls the SDK's readiness, counts down and refreshes the
 * buttons. OnRewardAdCompleted records the deadline and the count. Of the watch, no-ad and wait
 * buttons, exactly one condition holds at a time.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 看广告获取奖励.
/// </summary>
public class WatchAdGetReward : ZallalinComponent 
{
    #region 变量


    [Header("观看广告的按钮.")]
    public Button watchAdButton;
    [Header("等待广告的按钮.")]
    public Button waitAdButton;
    [Header("没广告的按钮.")]
    public Button noAdButton;

    [Header("看多少次隔十分钟.")]
    public int watchTimes = 3;

    [Header("隔多少秒.")]
    public float waitTime = 600;


    [Header("剩余时间的文本对象.")]
    public Text text;



    private bool nowAdState;//当前广告状态.
    private bool wait = false;//广告状态.
    /// <summary>
    /// Deadline in the same seconds scale that NowSeconds returns.
    /// </summary>
    private double lastTime = 0;

    /// <summary>
    /// Half-second guard against repeated completion calls, counted down in unscaled time in
    /// Update.
    /// </summary>
    private float keepTime;


    public GameObject noad_dialog;
    #endregion


    /// <summary>
    /// Prefix for every PlayerPrefs key here, so instances sharing a keyWord share their count and
    /// cooldown.
    /// </summary>
    public string keyWord = string.Empty;


    [System.Serializable]
    public class WatchAdEvent : UnityEngine.Events.UnityEvent { }
    public WatchAdEvent OnReward = new WatchAdEvent();


    public bool autoAddWatchAdButtonEffect = true;

    private void Start()
    {
        //给广告按钮添加效果

        if (autoAddWatchAdButtonEffect)
        {
            if (watchAdButton != null)
            {
                watchAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>();
            }
            if (waitAdButton != null)
            {
                // The wait and no-ad buttons get the effect with IsAnimate turned off.
                waitAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate = false;
            }
            if (noAdButton != null)
            {
                noAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate = false;
            }
        }
        //添加监听
        watchAdButton.onClick.AddListener(OnWatchVideo);
        nowAdState = ZallalinSDK.Instance().IsRewardAdReady();

        // CanWatch defaults to 1 when missing, so a first run starts without waiting. A value of 0
        // means a cooldown was started, and its deadline is read from LastReTime.
        if (PlayerPrefs.GetInt(keyWord + "CanWatch", 1) == 1)
        {
            wait = false;
        }
        else
        {
            lastTime = double.Parse(PlayerPrefs.GetString(keyWord + "LastReTime"));
            wait = true;
        }

        FreshButtonState();
    }

    private void Update()
    {
        nowAdState = ZallalinSDK.Instance().IsRewardAdReady();
        //不断检测视频广告是否已经加载
        if (wait)
        {
            // Remaining cooldown in seconds. Example: 125.7 gives minutes = 2 and seconds = 5, so
            // the text shows "02:05".
            float time = (float)(lastTime - NowSeconds());
            int minutes = (int)(time / 60);
            int seconds = (int)(time - (minutes * 60));
            if (text != null)
            {
                text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            }

            // Once the deadline passes, storing CanWatch 1 keeps a restart from restoring the
            // cooldown. A small negative time such as -0.3 gives minutes 0 and seconds 0, so the
            // text is left at "00:00".
            if (time <= 0)
            {
                wait = false;
                PlayerPrefs.SetInt(keyWord + "CanWatch", 1);
            }

        }
        FreshButtonState();
        if (keepTime > 0)
        {
            keepTime -= Time.unscaledDeltaTime;
        }
    }


    /// <summary>
    /// 当前时间的秒数.
    /// </summary>
    private static double NowSeconds()
    {
        // Local clock time in seconds from DateTime.MinValue; only differences between two such
        // values are used.
        return (System.DateTime.Now - System.DateTime.MinValue).TotalSeconds;
    }


    /// <summary>
    /// 刷新按钮状态.
    /// </summary>
    [ContextMenu("FreshButtonState")]
    private void FreshButtonState()
    {
        // Exactly one of the three conditions is true on any frame, so exactly one assigned button
        // is active.
        ToggleButton(watchAdButton, nowAdState && wait == false);//广告就绪了而且不是等待状态的时候刷新这个按钮为激活状态，其他被关闭.
        ToggleButton(noAdButton, nowAdState == false && wait == false);//广告没就绪而且不是等待状态的时候刷新这个按钮为激活状态，其他被关闭.
        ToggleButton(waitAdButton, wait);
    }




    public void ToggleButton(Button target, bool flag)
    {
        if (target != null)
        {
            // Checking activeSelf first avoids calling SetActive every frame, since
            // FreshButtonState runs from Update.
            if (target.gameObject.activeSelf != flag)
            {
                target.gameObject.SetActive(flag);
            }
        }
    }


    public void OnWatchVideo()
    {
        ZallalinSDK.Instance().WatchRewardAd(this);
    }

    public override void OnRewardAdCompleted()
    {
        Debug.Log(gameObject.name + "OnRewardAdCompleted");
        if (keepTime > 0) return;
        keepTime = 0.5f;

        // The deadline is written on every accepted completion but only matters once CanWatch
        // becomes 0. With watchTimes 3, the first two completions leave wait false. The third
        // reaches 3, stores CanWatch 0, resets the counter to 0 and starts waiting until now plus
        // waitTime.
        PlayerPrefs.SetString(keyWord + "LastReTime", (NowSeconds() + waitTime).ToString());
        PlayerPrefs.SetInt(keyWord + "CanWatchTimes", PlayerPrefs.GetInt(keyWord + "CanWatchTimes", 0) + 1);

        if (PlayerPrefs.GetInt(keyWord + "CanWatchTimes", 0) >= watchTimes)
        {
            PlayerPrefs.SetInt(keyWord + "CanWatch", 0);
            PlayerPrefs.SetInt(keyWord + "CanWatchTimes", 0);
            wait = true;
        }
        else
        {
            wait = false;
        }

        nowAdState = ZallalinSDK.Instance().IsRewardAdReady();
        // Reads back the deadline just written, so Update's countdown uses it.
        lastTime = double.Parse(PlayerPrefs.GetString(keyWord + "LastReTime"));


        FreshButtonState();

        if (OnReward != null) OnReward.Invoke();
    }



    public void OnNoAD()
    {
        // noad_dialog must be assigned before this is called.
        noad_dialog.gameObject.SetActive(true);
    }
}
