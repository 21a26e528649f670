// Stand-in for the Unity engine: the Space enum (world or self axes), plain working code so the game's scripts run on .NET.
namespace UnityEngine
{
    public enum Space { World, Self }
}
