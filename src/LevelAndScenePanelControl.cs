/*
 * Shows and hides a panel, either by calling each tween in the uitween array or, when the array is
 * empty, by setting the transform scale to one or zero. isShow records the last requested state.
 * The static instance is only set in Start, so it reads null before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAndScenePanelControl : MonoBehaviour
{
    private static LevelAndScenePanelControl _instance = null;
    public static LevelAndScenePanelControl instance
    {
        get
        {
            return LevelAndScenePanelControl._instance;
        }
    }

    public bool isShow = false;
    public milaTor.Widget.UITween[] uitween;
    
    void Start () 
    {
        LevelAndScenePanelControl._instance = this;
        isShow = false;
    }

    [ContextMenu("Show")]
    public void Show()
    {
        isShow = true;
        if (uitween.Length > 0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Show();    
            }

            // The LevelFreeMode tween is only updated when the panel has tweens, and free mode is
            // never checked otherwise.
            if (ModeInfo.GetSington().IsInFreeMode())
            {
                UITween.ShowTween("LevelFreeMode");
            }
            else
            {
                UITween.HideTween("LevelFreeMode");
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        isShow = false;

        if (uitween.Length > 0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Hide();
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }
}
