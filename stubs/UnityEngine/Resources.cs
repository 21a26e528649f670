// Stand-in for the Unity engine: Resources.LoadAll over the Resources folder beside the program, plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();   // full file path -> asset

        // path names a folder (every asset in it and below) or an asset by its name without extension.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string full = Path.Combine(root, path.Replace('\\', '/'));
            IEnumerable<string> files;
            if (Directory.Exists(full)) files = Directory.GetFiles(full, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal);
            else if (Directory.Exists(Path.GetDirectoryName(full)))
                files = Directory.GetFiles(Path.GetDirectoryName(full)).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            else files = new string[0];
            List<Object> result = new List<Object>();
            foreach (string f in files)
            {
                Object asset = Load(f);
                if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) result.Add(asset);
            }
            return result.ToArray();
        }

        private static Object Load(string file)
        {
            if (loaded.TryGetValue(file, out Object cached)) return cached;
            Object asset = null;
            string name = Path.GetFileNameWithoutExtension(file);
            // Only .wav files (as an empty AudioClip) and .mixer files, read as plain text lines
            // naming groups and exposed parameters, give assets. Every other file is skipped,
            // unlike Unity, which loads any asset type it imported.
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": asset = new AudioClip { name = name }; break;
                case ".mixer":
                    AudioMixer mixer = new AudioMixer { name = name };
                    foreach (string raw in File.ReadAllLines(file))
                    {
                        string line = raw.Trim();
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        string[] parts = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length < 2) continue;
                        if (parts[0] == "group") mixer.AddGroup(parts[1].Trim());
                        else if (parts[0] == "exposed") mixer.exposed[parts[1].Trim()] = 0f;
                    }
                    asset = mixer;
                    break;
            }
            if (asset != null) loaded[file] = asset;
            return asset;
        }
    }
}
