/*
 * Mirrors the SDK's rewarded-ad readiness into two GameObjects, one shown when an ad is ready and
 * the other when none is. Update polls readiness every frame, but SetAdState touches the objects
 * only when the value differs from the last one applied. A click either plays an ad with this
 * component as its target or invokes onNoAvailable. On completion it re-checks readiness and then
 * invokes OnReward.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 看广告得到奖励的按钮.
/// </summary>
public class WatchAdButtonWithTwoStates : ZallalinComponent
{
    [System.Serializable]
    public class WatchAdButton : UnityEvent { }


    #region 变量

    /// <summary>
    /// Ad状态标志.
    /// </summary>
    public bool adStateFlag = false;

    /// <summary>
    /// Ad可用时出现的对象.
    /// </summary>
    public GameObject availableObject;

    /// <summary>
    /// Ad不可用时出现的对象.
    /// </summary>
    public GameObject noAvailableObject;


    /// <summary>
    /// 上一次的状态.
    /// </summary>
    public bool preAdStateFalg = true;



    #endregion



    public WatchAdButton onNoAvailable = new WatchAdButton();//没广告可看调动这里.

    public WatchAdButton OnReward = new WatchAdButton();//可以看广告调动这里.

    private void Awake()
    {
        // Awake applies the serialized adStateFlag before any SDK check and stores it in
        // preAdStateFalg, so the first Update refreshes only if the SDK disagrees.
        SetAdState();
    }


    private void Update()
    {
        CheckVidwoAdPreloadState();
    }


    /// <summary>
    /// 检测视频广告是否已加载，状态变化时刷新.
    /// </summary>
    [ContextMenu("CheckVidwoAdPreloadState")]
    public void CheckVidwoAdPreloadState()
    {
        adStateFlag = ZallalinSDK.Instance().IsRewardAdReady();
        // Comparing with the last applied value means SetActive runs only on a change, not every
        // frame.
        if (preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }
    }


    /// <summary>
    /// 设置状态.
    /// </summary>
    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        // Either object may be left unassigned; the null checks let the other one still toggle.
        if (availableObject != null)
        {
            availableObject.gameObject.SetActive(adStateFlag);
        }
        if (noAvailableObject != null)
        {
            noAvailableObject.gameObject.SetActive(!adStateFlag);
        }
        // Recording the applied value is what stops CheckVidwoAdPreloadState from refreshing again
        // on the next frame.
        preAdStateFalg = adStateFlag;
    }


    /// <summary>
    /// ---点击视频广告按钮----.
    /// </summary>
    public void OnClickWatchVideo()
    {
        // Uses the flag from the latest check, which Update refreshes every frame.
        if (adStateFlag)
        {
            ZallalinSDK.Instance().WatchRewardAd(this);
        }
        else
        {
            if (onNoAvailable != null) onNoAvailable.Invoke();
        }
    }




    public override void OnRewardAdCompleted()
    {
        // Readiness is re-checked before listeners run, so the objects already show whether
        // another ad is ready.
        CheckVidwoAdPreloadState();

        if (OnReward != null)
        {
            OnReward.Invoke();
        }
    }



    public void NoAd()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "No Ad Available \nPLEASE CHECK YOUR INTERNET CONECTION", string.Empty, true, string.Empty);
    }

}
