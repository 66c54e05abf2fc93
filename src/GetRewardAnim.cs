using UnityEngine;
using DG.Tweening;

/// <summary>
/// The reward pop-up: shown and scaled up from nothing over animTime, in unscaled time.
/// </summary>
public class GetRewardAnim : MonoBehaviour
{
    public float animTime = 1;

    public void PlayAnim()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, animTime).SetUpdate(true);
    }
}
