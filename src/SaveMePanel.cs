using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Save Me offer after leaving the road: counts down in seconds, in unscaled time since the
/// game may be slowed or frozen. Its Save Me button saves the bus; when the time runs out the
/// crash goes on. Either way the panel closes.
/// </summary>
public class SaveMePanel : MonoBehaviour
{
    public Text countText;
    public float waitTime;
    bool waiting;
    Action saveMe;
    Action timedOut;

    public void SetWaitSaveMe(int ms, Action saveMe, Action timedOut)
    {
        waitTime = ms / 1000f;
        this.saveMe = saveMe;
        this.timedOut = timedOut;
        waiting = true;
        FreashCount();
    }

    void Update()
    {
        if (!waiting)
        {
            return;
        }
        waitTime -= Time.unscaledDeltaTime;
        FreashCount();
        if (waitTime <= 0)
        {
            Close();
            timedOut();
        }
    }

    void FreashCount()
    {
        countText.text = ((int)Math.Ceiling(waitTime)).ToString();
    }

    public void OnSaveMe()
    {
        Close();
        saveMe();
    }

    void Close()
    {
        waiting = false;
        GetComponent<BRAVONIA.UI.SaveMePanelW>().DestroyWidget();
    }
}
