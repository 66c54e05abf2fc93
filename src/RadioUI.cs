using UnityEngine;

/// <summary>
/// The bus radio: playing or not.
/// </summary>
public class RadioUI : MonoBehaviour
{
    public bool isPlaying;

    public void StartPlay()
    {
        isPlaying = true;
    }

    public void StopPlay()
    {
        isPlaying = false;
    }
}
