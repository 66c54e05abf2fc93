/*
 * Runs a repeating flying-gift event. A countdown in Update triggers StartShow, which swaps to
 * gift music, shows the gift and sends it along a randomly picked spline. While isShowing is set
 * the countdown pauses. ShowOver, reached through Close or a successful ad, hides the gift,
 * restores the saved music and restarts the countdown. Clicking the gift opens a dialog with
 * OnWatchAdSucceed and OnNoAD as its outcomes.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy;

public class FlyRewardControl : MonoBehaviour
{
    private string gameBGMusic;

    [Header("")]
    public DialogPanel_FlyReward dialogPanel_FlyReward;
    [SerializeField]
    private FlyFollowSpline _flyFollowSpline;
    public FlyFollowSpline flyFollowSpline
    {
        get
        {
            // Falls back lazily to the first FlyFollowSpline among the children when none was
            // assigned.
            CheckFlyFollowSpline();
            return _flyFollowSpline;
        }
    }
    public GameObject flyingGift;

    [Header("---出现时间间隔（单位：秒）")]
    public float intervalTime = 120;
    [Header("---当前剩余时间（单位：秒）")]
    public float nowTime = 120;
    [Header("---Gift背景音乐列表（随机）")]
    public List<string> giftBGMusics = new List<string>() { "GIFT" };
    [Header("---飞行曲线列表列表（随机）")]
    public List<CurvySplineBase> pathList = new List<CurvySplineBase>();
    // Use this for initialization
    void Start()
    {
        Init();
    }

    void CheckFlyFollowSpline()
    {
        if (_flyFollowSpline == null)
        {
            _flyFollowSpline = GetComponentInChildren<FlyFollowSpline>();
        }
    }
    public void Init()
    {
        // Drops unassigned paths; i-- re-checks the index that the next element has shifted into.
        for (int i = 0; i < pathList.Count; i++)
        {
            if (pathList[i] == null)
            {
                pathList.RemoveAt(i);
                i--;
            }
        }
        CheckFlyFollowSpline();
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
    }

    private bool isShowing;

    public void Update()
    {
        if (isShowing)
        {
            return;
        }
        // nowTime stays at or below zero until StartShow sets isShowing, so the show starts once
        // per interval.
        if (nowTime <= 0)
        {
            StartShow();
        }
        else
        {
            nowTime -= Time.deltaTime;
        }
    }

    public void StartShow()
    {
        ChangeToGiftStateMusic();
        flyingGift.gameObject.SetActive(true);
        isShowing = true;
        // Spline must be set before ReStart, because the restarted move reads it.
        flyFollowSpline.Spline = RandomGiftPath();
        flyFollowSpline.ReStart();
        GoogleAnalyticsLogEvent("Fly Git StartShow", Application.loadedLevelName, string.Empty, 0);
        Debug.Log(gameObject.name + " StartShow " + flyFollowSpline.Spline.gameObject.name + " --> Time " + Time.time, gameObject);
    }
    public CurvySplineBase RandomGiftPath()
    {
        if (pathList.Count == 0)
        {
            Debug.LogError("Empty Gift path", gameObject);
            // With no paths, the current spline is reused.
            return flyFollowSpline.Spline;
        }
        // The integer upper bound is exclusive, so 3 paths give 0..299, and after the modulo each
        // index is hit by 100 of those values.
        int index = Random.Range(0, pathList.Count * 100) % pathList.Count;
        return pathList[index];
    }

    public void ShowOver()
    {
        Debug.Log(gameObject.name + " ShowOver --> Time " + Time.time, gameObject);
        flyingGift.gameObject.SetActive(false);
        nowTime = intervalTime;
        isShowing = false;
        ChangeToNormalMusic();
    }
    public UnityEngine.Events.UnityEvent watchAdSucceedEvents = new UnityEngine.Events.UnityEvent();
    public void OnWatchAdSucceed()
    {
        if (watchAdSucceedEvents != null)
        {
            watchAdSucceedEvents.Invoke();
        }
        Close();
        GoogleAnalyticsLogEvent("Fly Git OnWatchAdSucceed", Application.loadedLevelName, string.Empty, 0);
    }
    public void Close()
    {
        ShowOver();
    }

    public void OnClickGift()
    {
        dialogPanel_FlyReward.ShowInfo("Get a gift by watching a short video!", null, false, OnWatchAdSucceed, OnNoAD, null);
        GoogleAnalyticsLogEvent("Fly Git On Click Gift", Application.loadedLevelName, string.Empty, 0);
    }

    public void OnNoAD()
    {
        dialogPanel_FlyReward.ShowInfo("No Ad Available!\n PLEASE CHECK YOUR INTERNET CONNECTION", null, true, null, null, null);
    }

    public void ChangeToGiftStateMusic()
    {
        // Saves the current playlist name so ChangeToNormalMusic can restore it.
        gameBGMusic = DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController", true).startPlaylistName;
        string currentBg = RandomGiftBgMusic();
        DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", currentBg);
    }
    public string RandomGiftBgMusic()
    {
        List<string> bgMusics = new List<string>();
        bgMusics.AddRange(giftBGMusics);
        // Removes the current game music so the gift music differs from it. For a list of {"GIFT"}
        // with "GIFT" already playing, nothing is left and the game music is kept.
        bgMusics.Remove(gameBGMusic);
        if (bgMusics.Count == 0)
        {
            return gameBGMusic;
        }
        int index = Random.Range(0, bgMusics.Count * 100) % bgMusics.Count;
        return bgMusics[index];
    }
    public void ChangeToNormalMusic()
    {
        DarkTonic.MasterAudio.MasterAudio.StartPlaylist("PlaylistController", gameBGMusic);
        // Cleared so a stale name is neither excluded nor restored next time.
        gameBGMusic = string.Empty;
    }
    public static void GoogleAnalyticsLogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // Logging is skipped when no analytics instance exists.
        if (GoogleAnalyticsV4.getInstance() != null)
        {
            GoogleAnalyticsV4.getInstance().LogEvent(eventCategory, eventAction, eventLabel, value);
        }
    }
}
