// Stand-in for the Unity engine: UnityEvent and UnityAction, plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();   // runtime listeners are not copied

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        // Calls the listeners in the order they were added; a listener added or removed during the call waits for the next one.
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}
