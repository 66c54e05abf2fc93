/*
 * Drives the in-level HUD and panels for CarParkGameRule. Update rewrites the timer label from
 * gameRule.time every frame. The game rule calls in to show messages, goods counts, checkpoint
 * rewards and the pause, win and fail panels. On start, a black mask is destroyed after balcktime
 * seconds, and the saved control layout is applied after 2 seconds.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour {

    public CarParkGameRule gameRule;

    public Text gameTimeText;
    public Text goodText;
    public Text infoText;
    public Text infoText_GameOver;
    public GameObject pause;
    public GameObject win;
    public GameObject fail;
    public Text starBonue;
    public Text timeBonus;
    public Text totalBonus;
    public Text starInfo;
    public Text timeInfo;
    public Text bestTime;

    public Text cashAnimText;
    public GetRewardAnim cashAnim;

    public GameObject blackmask;

    public float balcktime = 2;

    void Start()
    {
        Destroy(blackmask, balcktime);
        Invoke("FreashCtrl", 2);
    }

    public Text guidePointNum;

    public void freshPointNum(int num)
    {
            guidePointNum.text = num.ToString();
    }

    public void OpenPause()
    {
        pause.SetActive(true);
        UITween.ShowTween("Pause");
    }

    /// <summary>
    /// Deactivates the panel 1 second later so the hide tween can play first.
    /// </summary>
    public void ClosePause()
    {
        FreashCtrl();
        UITween.HideTween("Pause");
        DOVirtual.DelayedCall(1, () =>
        {
            pause.SetActive(false);
        });
    }

    /// <summary>
    /// Makes OpenFail open the fail panel only once per scene.
    /// </summary>
    public bool isShowFail;
    public void OpenFail()
    {
        if (!isShowFail)
        {
            fail.SetActive(true);
            UITween.ShowTween("Fail");
            isShowFail = true;
        }
    }

    public GameObject[] ctrls;

    /// <summary>
    /// Applies the saved "CtrlType" to every CarControlUI found in the scene. CtrlChoose writes
    /// this key.
    /// </summary>
    public void FreashCtrl()
    {

        CarControlUI[] uis = FindObjectsOfType<CarControlUI>();

        for (int i = 0; i < uis.Length; i++)
        {
            uis[i].ChangeCtrl(PlayerPrefs.GetInt("CtrlType"));
        }
        

    
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");  
    }

    /// <summary>
    /// Formats seconds as minutes and seconds, e.g. 125.6 gives "02:05".
    /// </summary>
    public string GetTimeString(float mtime)
    {
        var minutes = (int)(mtime / 60);
        var seconds = (int)(mtime - (minutes * 60));



        return minutes.ToString("00") + ":" + seconds.ToString("00");

    }

    /// <summary>
    /// The total is the sum of both bonuses, for example 50 and 90 give "140".
    /// </summary>
    public void SetWinInfo(int starB,int timeB,string starsinfoB,string timeinfoB)
    {

        starBonue.text = string.Empty + starB;
        timeBonus.text = string.Empty + timeB;
        totalBonus.text = string.Empty + (starB + timeB);
        starInfo.text = starsinfoB;
        timeInfo.text = timeinfoB;

    }

    void Update()
    {

        FreashTime();
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        infoText_GameOver.text = info;
        UITween.ShowTween("ShowInfo");
    }

    public void FreashGoodData(string info)
    {
        goodText.text = info;
    }



	/// <summary>
	/// Same format as GetTimeString. A slightly negative time such as -0.01 shows "00:00".
	/// </summary>
	private void FreashTime()
    {
		var minutes = (int)(gameRule.time / 60);

		var seconds = (int)(gameRule.time - (minutes * 60));

        gameTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    /// <summary>
    /// The player's money is credited only after cashAnim.animTime has passed.
    /// </summary>
    public void ShowReward(int reward)
    {
        Debug.Log("Show Reward : " + reward + " --> Time " + Time.time, cashAnim.gameObject);
        cashAnimText.text = "+" + reward.ToString();
        cashAnim.PlayAnim();

        DOVirtual.DelayedCall(cashAnim.animTime, () =>
        {
            Main.Sington().GetUserData().money += reward;
        });
    }

}
