using UnityEngine;

/// <summary>
/// The game's time scale: 0 freezes the level, 0.5 is the slow motion of a win or crash.
/// </summary>
public class TimeManager
{
    public static float scale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
