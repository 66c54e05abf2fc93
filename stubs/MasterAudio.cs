// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio), only the members the game calls.
// It is a silent sound device: it keeps what it was asked to play (the sound names in order, the
// playlist playing, whether playlists are stopped) for tests to read; stopping a sound and a random
// playlist clip do nothing. It outputs nothing, so PlaySound gives a result without an acting
// variation. The game has one playlist controller:
// StartPlaylist and ChangePlaylistByName set the playlist it plays, and its startPlaylistName reads
// that playlist back (a scene may set it), so a switch away and back restores the same playlist.
// PersistentAudioSettings keeps the two volumes in PlayerPrefs (null until the game sets a number).
// Host.Resetting clears what was played.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation : MonoBehaviour
    {
    }

    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation;
    }

    public static class MasterAudio
    {
        public static readonly List<string> PlayedSounds = new List<string>();
        public static string CurrentPlaylist;
        public static bool PlaylistsStopped;

        static MasterAudio()
        {
            Host.Resetting += () =>
            {
                PlayedSounds.Clear();
                CurrentPlaylist = null;
                PlaylistsStopped = false;
            };
        }

        public static PlaySoundResult PlaySound(string sType)
        {
            PlayedSounds.Add(sType);
            return new PlaySoundResult();
        }

        public static void StopAllOfSound(string sType)
        {
        }

        public static void StopAllPlaylists()
        {
            PlaylistsStopped = true;
        }

        public static void ChangePlaylistByName(string playlistName)
        {
            CurrentPlaylist = playlistName;
            PlaylistsStopped = false;
        }

        public static void TriggerRandomPlaylistClip()
        {
        }

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            ChangePlaylistByName(playlistName);
        }
    }

    public class PlaylistController
    {
        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound)
        {
            return new PlaylistController();
        }

        public string startPlaylistName
        {
            get { return MasterAudio.CurrentPlaylist; }
            set { MasterAudio.CurrentPlaylist = value; }
        }
    }

    public static class PersistentAudioSettings
    {
        public static float? MixerVolume
        {
            get { return Get("MixerVolume"); }
            set { Set("MixerVolume", value); }
        }

        public static float? MusicVolume
        {
            get { return Get("MusicVolume"); }
            set { Set("MusicVolume", value); }
        }

        static float? Get(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null;
        }

        static void Set(string key, float? value)
        {
            PlayerPrefs.SetFloat(key, value.Value);
        }
    }
}
