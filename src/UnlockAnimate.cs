using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shakes a locked item's panel: a quick swell and back to its shown scale.
/// </summary>
public class UnlockAnimate : MonoBehaviour
{
    public float shakeScale = 1.2f;
    public float shakeTime = 0.1f;

    public void shake()
    {
        DOTween.Sequence()
            .Append(transform.DOScale(Vector3.one * shakeScale, shakeTime))
            .Append(transform.DOScale(Vector3.one, shakeTime));
    }
}
