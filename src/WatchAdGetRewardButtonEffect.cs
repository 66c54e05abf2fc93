using System;
using UnityEngine;

/// <summary>
/// Makes a rewarded-ad button pulse: while IsAnimate its scale swings up and down around one, in
/// unscaled time so it also pulses while the game is paused.
/// </summary>
public class WatchAdGetRewardButtonEffect : MonoBehaviour
{
    public bool IsAnimate = true;
    public float amount = 0.1f;
    public float speed = 6f;

    private float time;

    void Update()
    {
        if (!IsAnimate)
        {
            return;
        }
        time += Time.unscaledDeltaTime;
        float scale = 1f + amount * (float)Math.Sin(time * speed);
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
