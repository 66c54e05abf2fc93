using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Scales a named panel in and out. The static calls act on every live tween of that name; tweens run in
/// unscaled time, so panels still move while the game is frozen.
/// </summary>
public class UITween : MonoBehaviour
{
    public string tweenName;
    public float tweenTime = 0.3f;
    public bool isShow;

    static List<UITween> tweens = new List<UITween>();

    void Awake()
    {
        tweens.Add(this);
    }

    public void Show()
    {
        isShow = true;
        transform.DOScale(Vector3.one, tweenTime).SetUpdate(true);
    }

    public void Hide()
    {
        isShow = false;
        transform.DOScale(Vector3.zero, tweenTime).SetUpdate(true);
    }

    public void SetHide()
    {
        isShow = false;
        transform.localScale = Vector3.zero;
    }

    public void ShowAllThisName()
    {
        ShowTween(tweenName);
    }

    public void HideAllThisName()
    {
        HideTween(tweenName);
    }

    public static void ShowTween(string name)
    {
        foreach (UITween tween in Named(name))
        {
            tween.Show();
        }
    }

    public static void HideTween(string name)
    {
        foreach (UITween tween in Named(name))
        {
            tween.Hide();
        }
    }

    public static void SetTweenHide(string name)
    {
        foreach (UITween tween in Named(name))
        {
            tween.SetHide();
        }
    }

    static List<UITween> Named(string name)
    {
        tweens.RemoveAll(tween => tween == null);
        return tweens.FindAll(tween => tween.tweenName == name);
    }
}

namespace milaTor.Widget
{
    /// <summary>
    /// The game's own tween, under the name its widget files use.
    /// </summary>
    public class UITween : global::UITween
    {
    }
}
