using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The flying gift's dialog: a tip shows its text with an OK button; an offer shows a watch button
/// that asks for a rewarded ad. A completed ad runs the reward action; with no ad ready the no-ad
/// action runs.
/// </summary>
public class DialogPanel_FlyReward : ZallalinComponent
{
    public Text info;
    public GameObject panel;
    public GameObject okButton;
    public GameObject watchButton;

    private Action yesAction;
    private Action rewardAction;
    private Action noAdAction;
    private Action closeAction;

    public void ShowInfo(string text, Action onYes, bool isTip, Action onReward, Action onNoAd, Action onClose)
    {
        info.text = text;
        yesAction = onYes;
        rewardAction = onReward;
        noAdAction = onNoAd;
        closeAction = onClose;
        okButton.SetActive(isTip);
        watchButton.SetActive(!isTip);
        panel.SetActive(true);
    }

    // The panel hides before the action runs, so an action may show the dialog again.
    private void HideAndRun(Action action)
    {
        panel.SetActive(false);
        if (action != null)
        {
            action();
        }
    }

    public void OnOk()
    {
        HideAndRun(yesAction);
    }

    public void OnClose()
    {
        HideAndRun(closeAction);
    }

    public void OnWatch()
    {
        if (ZallalinSDK.Instance().IsRewardAdReady())
        {
            ZallalinSDK.Instance().WatchRewardAd(this);
        }
        else
        {
            HideAndRun(noAdAction);
        }
    }

    public override void OnRewardAdCompleted()
    {
        HideAndRun(rewardAction);
    }
}
