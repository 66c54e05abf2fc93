/*
 * Switches all child AudioSources on or off. One second after Start, it follows the MasterAudio
 * persisted mixer volume and turns the sources off when that volume is 0. It also answers the
 * CloseAudioSource and OpenAudioSource notifications.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundOpenClose : MonoBehaviour {
    public List<AudioSource> audioSource;
    public List<float> audioSourceValue;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "CloseAudioSource");
        NotificationCenter.DefaultCenter.AddObserver(this, "OpenAudioSource");
        SearchAudioSources();
            if (DarkTonic.MasterAudio.PersistentAudioSettings.MixerVolume == 0)
            {
                Invoke("CloseAudioSource", 1f);
            }
            else
            {
                Invoke("OpenAudioSource", 1f);
            }
    }

    public void SearchAudioSources()
    {
        AudioSource[] all = transform.GetComponentsInChildren<AudioSource>();
        audioSource.Clear();
        audioSource.AddRange(all);
    }

    [ContextMenu("CloseAudioSource")]
    public void CloseAudioSource()
    {
        // Searches again so that sources added since Start are also turned off. The open pass
        // reuses this list.
        SearchAudioSources();
        for (int i = 0; i < audioSource.Count; i++)
        {
            audioSource[i].enabled=false;
        }
    }

    [ContextMenu("OpenAudioSource")]
    public void OpenAudioSource()
    {
        for (int i = 0; i < audioSource.Count; i++)
        {
            // Skips entries whose objects were destroyed after the list was built.
            if (audioSource[i] != null)
            {
                audioSource[i].enabled = true;
            }
        }
    }
}
