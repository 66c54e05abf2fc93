/*
 * Runs a repeating special offer cycle: a waiting phase with the offer hidden, then a showing
 * phase that displays the offer with a countdown. The phase flag and both deadlines are kept in
 * PlayerPrefs, so the cycle continues across sessions. Deadlines are counted as the day of the
 * year times 86400 plus the seconds into the day.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SpecialOfferTime : MonoBehaviour {

    private double _lastRemainTime;
    public  Text remainTime;
    public Text remainTime2;
    public  Text remainShowTime;
    public GameObject special;
    public float waitTime = 60 * 60;
    public float showTime = 30 * 60;

    private string lastRemainTime = "lastRemainTime";

    private double futureTime_24Hour = 0;

    private string futureTime_30min = "futureTime_30min";

    private string SpecialOfferShowFlag = "SpecialOfferShowFlag";

    void Start()
    {
        special.GetComponent<UITween>().SetHide();
        hideSpecialOffer();
        // On the very first run, the cycle starts in the waiting phase with its deadline waitTime
        // seconds ahead.
        if (PlayerPrefs.GetInt("fristStart_SpecialOffer", 0) == 0)
        {
            PlayerPrefs.SetInt("fristStart_SpecialOffer", 1);
            PlayerPrefs.SetInt(SpecialOfferShowFlag, 0);
            PlayerPrefs.SetString(lastRemainTime, ((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds+waitTime).ToString());
            PlayerPrefs.SetString(futureTime_30min, ((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds+showTime).ToString());
        }

        _lastRemainTime = double.Parse(PlayerPrefs.GetString(lastRemainTime));
    }

    void Update()
    {
        if (CanUpdateTime())
        {//剩余时间循环
            hideSpecialOffer();
            // Seconds left until the waiting deadline. The offer stays hidden while this counts
            // down.
            float endTime = (float)(_lastRemainTime-(((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds)));
            if (remainShowTime != null)
            {
                SetTime(remainShowTime, endTime);
            }
            if (endTime <= 0)
            {
                PlayerPrefs.SetInt(SpecialOfferShowFlag, 1);//转为准备特价模式
                // The new wait deadline includes the show time. With the defaults, after the 1800
                // s show ends, the next wait still lasts 3600 s.
                PlayerPrefs.SetString(lastRemainTime, ((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds + showTime+waitTime).ToString());//重置等待时间
                _lastRemainTime = double.Parse(PlayerPrefs.GetString(lastRemainTime));
                PlayerPrefs.SetString(futureTime_30min, ((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds + showTime).ToString());//重置特价等待时间
            }
        }
        else
        {
            showSpecialOffer();
            float endTime_30 = (float)(double.Parse(PlayerPrefs.GetString(futureTime_30min)) - (((DateTime.Now.DayOfYear) * 86400 + DateTime.Now.TimeOfDay.TotalSeconds)));
            SetTime(remainTime, endTime_30);
            SetTime(remainTime2, endTime_30);
            // Returns to the waiting phase; the wait deadline was already set when this phase
            // began.
            if (endTime_30 <= 0)
            {
                PlayerPrefs.SetInt(SpecialOfferShowFlag, 0);
                hideSpecialOffer();
            }
        }
    }

    public void OnShow()
    {
        special.GetComponent<UITween>().ShowAllThisName();
    }

    public void OnClose()
    {
        special.GetComponent<UITween>().HideAllThisName();
    }

    public bool CanUpdateTime()
    {
        // Flag 1 means the showing phase, so the waiting countdown is skipped.
        if (PlayerPrefs.GetInt(SpecialOfferShowFlag) == 1)
            return false;

        return true;
    }

    public void showSpecialOffer()
    {
        if (transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
    }
    public void hideSpecialOffer()
    {
        if (transform.localScale != Vector3.zero)
        {
            transform.localScale = Vector3.zero;
            // Closes the panel tweens only when the scale actually changes, not on every hidden
            // frame.
            OnClose();
        }
    }

    public void  SetTime(Text text, float time)
    {
        // Times under an hour show as mm:ss; for example, 125 s gives 02:05. Longer times show as
        // hh:mm:ss; for example, 5400 s gives 01:30:00.
        if (time < 60 * 60)
        {
            int minutes = (int)(time / 60);
            int seconds= (int)(time - minutes * 60);
            text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        else
        {
            TimeSpan ts = TimeSpan.FromSeconds(time);
            text.text = String.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
    }
}
