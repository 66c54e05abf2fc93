/*
 * Polls the SDK every frame for a ready rewarded ad and shows availableObject or noAvailableObject
 * to match. A click plays the ad when one is ready, otherwise it fires onNoAvailable. OnReward
 * fires from OnRewardAdCompleted.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


public class WatchAdWitchTwoStates_FlyReward : ZallalinComponent
{
    [Serializable]
    public class WatchAdButton : UnityEvent { }

    public bool adStateFlag;
    public GameObject availableObject;
    public GameObject noAvailableObject;
    /// <summary>
    /// Last applied state; the objects are toggled only when the polled value differs from it.
    /// </summary>
    public bool preAdStateFalg = true;

    public WatchAdButton onNoAvailable = new WatchAdButton();
    public WatchAdButton OnReward = new WatchAdButton();

    void Awake()
    {
        // Applies the default false state, showing the unavailable object until the first poll.
        SetAdState();
    }

    void Update()
    {
        CheckVidwoAdPreloadState();
    }


    [ContextMenu("CheckVidwoAdPreloadState")]
    public void CheckVidwoAdPreloadState()
    {
        adStateFlag = ZallalinSDK.Instance().IsRewardAdReady();
        if (preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }
    }
    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        if (availableObject != null)
        {
            availableObject.gameObject.SetActive(adStateFlag);
        }
        if (noAvailableObject != null)
        {
            noAvailableObject.gameObject.SetActive(!adStateFlag);
        }
        preAdStateFalg = adStateFlag;
    }

    public void OnClickWatchVideo()
    {
        if (adStateFlag)
        {
            ZallalinSDK.Instance().WatchRewardAd(this);
        }
        else
        {
            if (onNoAvailable != null)
            {
                onNoAvailable.Invoke();
            }
        }
    }

    public override void OnRewardAdCompleted()
    {
        // Re-polls first so the shown objects reflect whether another ad is ready.
        CheckVidwoAdPreloadState();
        if (OnReward != null)
        {
            OnReward.Invoke();
        }
    }
}
