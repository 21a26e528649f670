// Stand-in for the Unity engine: Animator and its controller assets (parameters, clip events per trigger), plain working code so the game's scripts run on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A controller asset the host builds. Per trigger it may name the animation-event functions its clip calls.
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        public void AddEvent(string trigger, string function)
        {
            if (!events.TryGetValue(trigger, out List<string> list)) events[trigger] = list = new List<string>();
            list.Add(function);
        }

        internal virtual List<string> EventsFor(string trigger)
        {
            return events.TryGetValue(trigger, out List<string> list) ? list : null;
        }
    }

    // Swaps clips of a base controller; without its own events for a trigger it uses its base controller's.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        internal override List<string> EventsFor(string trigger)
        {
            return base.EventsFor(trigger) ?? runtimeAnimatorController?.EventsFor(trigger);
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        [NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] internal List<string> triggers = new List<string>();   // every trigger set, in order (host read-back)
        [NonSerialized] private List<(string function, int frame)> pending = new List<(string, int)>();

        private static readonly List<Animator> withPending = new List<Animator>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        // Damped: moves the current value toward value, reaching about 63% of the gap after dampTime.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            floats[name] = dampTime <= 0f ? value : current + (value - current) * (1f - MathF.Exp(-deltaTime / dampTime));
        }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        // The clip the trigger starts calls its event functions on this object's scripts one frame later.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            List<string> functions = runtimeAnimatorController?.EventsFor(name);
            if (functions == null || functions.Count == 0) return;
            foreach (string f in functions) pending.Add((f, Time.frameCount));
            if (!withPending.Contains(this)) withPending.Add(this);
        }

        // Ends playback-recorder mode; the stand-in records no playback, so there is nothing to leave.
        public void StopPlayback() { }

        internal static void StepAll()
        {
            foreach (Animator a in withPending.ToArray())
            {
                if (!a || !a.gameObject) { withPending.Remove(a); continue; }
                // A disabled or deactivated animator stops its clip, so its events never come.
                if (!a.enabled || !a.gameObject.activeInHierarchy) { a.pending.Clear(); withPending.Remove(a); continue; }
                List<string> due = new List<string>();
                a.pending.RemoveAll(p => { bool d = p.frame < Time.frameCount; if (d) due.Add(p.function); return d; });
                if (a.pending.Count == 0) withPending.Remove(a);
                foreach (string f in due) if (a) a.gameObject.SendToScripts(f, null);
            }
        }
    }
}
