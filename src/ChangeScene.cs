using UnityEngine;

/// <summary>
/// Changes scene and remembers the one it left, so a screen such as the shop can go back.
/// </summary>
public class ChangeScene
{
    public static string lastSceneName;

    public static void StartChange(string scene, float fadeTime)
    {
        lastSceneName = Application.loadedLevelName;
        Application.LoadLevel(scene);
    }
}
