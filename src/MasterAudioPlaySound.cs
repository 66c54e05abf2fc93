/*
 * Plays the MasterAudio sound group named in audioGroupName whenever PlaySound is called.
 */
using UnityEngine;
using DarkTonic;

public class MasterAudioPlaySound : MonoBehaviour
{
    public string audioGroupName;
    public void PlaySound()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound(audioGroupName);
    }
}
