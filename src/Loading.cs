using UnityEngine;

/// <summary>
/// Loads a scene, through the loading scene when one is named; the loading scene's Loading object then
/// loads the scene asked for.
/// </summary>
public class Loading : MonoBehaviour
{
    static string nextScene;

    public static void LoadScene(string scene, string loadingScene = null)
    {
        nextScene = scene;
        Application.LoadLevel(string.IsNullOrEmpty(loadingScene) ? scene : loadingScene);
    }

    void Start()
    {
        Application.LoadLevel(nextScene);
    }
}
