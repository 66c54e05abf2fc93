/*
 * Picks a screen resolution on Awake when autoSet is on, following setType. One mode lowers the
 * device resolution toward the design size while keeping the device's aspect ratio. The other mode
 * sizes the window to the design aspect ratio from the current height.
 */
using UnityEngine;

public class SetScreen : MonoBehaviour
{
    public enum SetScreenType
    {
        DontSet,//什么都不设置
        SetMobileResolutionScale,//设置手机分辨率
        SetDesignResolutionScale//设置设计分辨率
    };
    int scaleWidth;
    int scaleHeight;
    // Screen Size the game was designed at
    public int designedWidth = 1280;
    public int designedHight = 768;
    public SetScreenType setType = SetScreenType.SetMobileResolutionScale;
    public bool autoSet = true;

    void Awake()
    {
        if (autoSet)
            Set();
    }

    public void Set()
    {
        if (setType == SetScreenType.SetDesignResolutionScale)
        {
            //设计分辨率
            SetDesignResolutionScale();
        }
        else if (setType == SetScreenType.SetMobileResolutionScale)
        {
            //最佳分辨率
            SetMobileResolutionScale();
        }
        else
        {
            Debug.Log("Don't Set Screen Resolution!");
        }
    }

    /// <summary>
    ///  可以达到的最佳的分辨率： 
    ///  虽然你可以通过Screen.SetResolution设置任何一个分辨率尺寸，但在关闭游戏窗口并重启后就失效了(显示为Screen Selector中设定的分辨率)，
    ///  通过方法设定的分辨率只有在游戏运行时才有效果。 
    /// </summary>
    public void SetMobileResolutionScale()
    {
        // The computed size is cached in scaleWidth and scaleHeight, so the aspect math runs only
        // on the first call.
        if (scaleWidth == 0 && scaleHeight == 0)
        {
            // 获取本机的分辨率
            int screenWidth = Screen.currentResolution.width;
            int screenHeight = Screen.currentResolution.height;
            // 获取设计的分辨率
            int width = designedWidth;
            int height = designedHight;

            float designScale = (float)width / height;
            float currentScale = (float)screenWidth / screenHeight;

            // Wider screens keep the design height and stretch the width. For example, 1920x1080
            // against 1280x768 gives a width of floor(768*1.778) = 1365. Taller screens keep the
            // width instead, and equal aspects keep the design size.
            if (designScale < currentScale)
            {
                width = Mathf.FloorToInt(height * currentScale);
            }
            else if (designScale > currentScale)
            {
                height = Mathf.FloorToInt(width / currentScale);
            }

            // The size is used only when it is smaller than the native width. 1365/1920 is about
            // 0.71, so it is kept; a screen at or below the design width leaves the resolution
            // untouched.
            float scale = (float)width / screenWidth;

            // 获取一个可以的分辨率
            if (scale < 1f)
            {
                scaleWidth = width;
                scaleHeight = height;
            }
        }

        if (scaleWidth > 0 && scaleHeight > 0)
        {
            // Flips the width's parity by one before switching to full screen; for example, 1365
            // becomes 1364.
            if (scaleWidth % 2 == 0)
                scaleWidth++;
            else
                scaleWidth--;
            Debug.Log("SetMobileResolutionScale:" + scaleWidth + ":" + scaleHeight);
            Screen.SetResolution(scaleWidth, scaleHeight, true);
        }
    }

    /// <summary>
    /// 设计的分辨率UI不会变形， 但是想等比例缩放一个图片就比较麻烦
    /// </summary>
    public void SetDesignResolutionScale()
    {
        // Uses the literal 1280:768 ratio, so a screen 1080 pixels high gives a window 1800 pixels
        // wide.
        float width = (Screen.height * 1280f / 768f);
        Screen.SetResolution((int)width, Screen.height, false);

        if (Screen.width > designedWidth)
            Screen.SetResolution(designedWidth, designedHight, true);
    }
    void OnApplicationPause(bool paused)
    {
    }

}
