// Stand-in for the Unity engine: the Touch value and TouchPhase, plain working code so the game's scripts run on .NET.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Ended }
}
