// Stand-in for the Unity engine: the host's layer names (Unity's built-in ones plus those the project defines), plain working code so the game's scripts run on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
        };

        // Names a user layer (8..31), as the project's tag manager does; LayerMask.GetMask looks it up.
        public static void DefineLayer(string name, int layer) => layers[name] = layer;
    }
}
