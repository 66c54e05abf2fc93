using UnityEngine;

/// <summary>
/// Free mode state, kept in PlayerPrefs. The enums hold the values; GetSington gives the key names.
/// </summary>
public class ModeInfo
{
    public enum IsFreeMode { No, Yes }
    public enum HaveEnteredFreeMode { No, Yes }
    public enum FreeModeIsUnLock { No, Yes }

    static ModeKeys sington = new ModeKeys();

    public static ModeKeys GetSington()
    {
        return sington;
    }
}

/// <summary>
/// The PlayerPrefs key names of ModeInfo; a class can't hold a field and a nested type of one name.
/// </summary>
public class ModeKeys
{
    public string IsFreeMode = "IsFreeMode";
    public string HaveEnteredFreeMode = "HaveEnteredFreeMode";
    public string FreeModeIsUnLock = "FreeModeIsUnLock";

    public bool IsInFreeMode()
    {
        return PlayerPrefs.GetInt(IsFreeMode) == (int)ModeInfo.IsFreeMode.Yes;
    }

    // Only the purchase or the rewarded ad sets this key.
    public bool UnlockFreeMode()
    {
        return PlayerPrefs.GetInt(FreeModeIsUnLock) == (int)ModeInfo.FreeModeIsUnLock.Yes;
    }
}
