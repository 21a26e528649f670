// Stand-in for the Unity engine: the host's inputs and read-backs for UI, audio, animation, camera and particles, plain working code so the game's scripts run on .NET.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        public static float screenWidth = 1920f, screenHeight = 1080f;   // screen size for Camera.aspect and ScreenPointToRay
        public static float particleRange = 100f;                        // how far a played particle system's forward ray reaches

        // A click reaches onClick only on a live, active, enabled and interactable button. Returns whether it did.
        public static bool Click(Button b)
        {
            if (!b || !b.gameObject.activeInHierarchy || !b.enabled || !b.interactable) return false;
            b.onClick.Invoke();
            return true;
        }

        // Every clip the source played (Play and PlayOneShot), in order.
        public static IReadOnlyList<AudioClip> Played(AudioSource s) { return s.played; }

        // Every trigger set on the animator, in order.
        public static IReadOnlyList<string> Triggers(Animator a) { return a.triggers; }
    }
}
