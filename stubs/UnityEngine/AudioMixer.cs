// Stand-in for the Unity engine: AudioMixer, its groups and snapshots (values kept, no sound), plain working code so the game's scripts run on .NET.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        public Dictionary<string, float> exposed = new Dictionary<string, float>();   // exposed parameter -> value
        public AudioMixerSnapshot currentSnapshot;

        public AudioMixerGroup AddGroup(string name)
        {
            AudioMixerGroup g = new AudioMixerGroup { name = name };
            groups.Add(g);
            return g;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }

        // Groups whose name contains the sub path (case-insensitive), as Unity matches group paths.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.Where(g => g.name.IndexOf(subPath ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }
    }

    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
