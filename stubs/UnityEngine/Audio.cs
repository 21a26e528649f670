// Stand-in for the Unity engine: AudioSource and AudioClip (plays are recorded, no sound), plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        [NonSerialized] internal List<AudioClip> played = new List<AudioClip>();

        // Unity plays a play-on-awake source each time it becomes active.
        internal override void OnActivated() { if (playOnAwake && enabled) Play(); }

        public void Play() { Record(clip); }

        public void PlayOneShot(AudioClip clip) { Record(clip); }

        // A disabled or inactive source plays nothing, nor does a missing clip.
        private void Record(AudioClip c)
        {
            if (c == null) return;
            if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            played.Add(c);
        }
    }
}
