// Stand-in for the Unity engine: the Space enum (self axes), plain working code so the game's scripts run on .NET.
namespace UnityEngine
{
    public enum Space { Self }
}
