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
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": asset = new AudioClip { name = name, length = WavLength(file) }; break;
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

        // Seconds of sound: the data chunk's size over the byte rate of the fmt chunk; 0 if the header is not plain RIFF/WAVE.
        private static float WavLength(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return 0f;
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (size < 0) break;
                if (id == "fmt " && i + 16 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") return byteRate > 0 ? (float)Math.Min(size, b.Length - i - 8) / byteRate : 0f;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }
    }
}
