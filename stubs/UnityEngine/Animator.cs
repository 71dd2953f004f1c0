// Stand-in for the Unity engine (no renderer): Animator and AnimatorController (states with tags and lengths, transitions on parameters, animation events sent with SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The stand-in's own form of an animator controller, shared by reference (not cloned).
    public class AnimatorController
    {
        internal class State
        {
            public string name, tag;
            public float length;
            public readonly List<(float time, string function, object argument)> events = new List<(float, string, object)>();
        }

        internal readonly List<State> states = new List<State>();
        internal readonly List<(string from, string to, string parameter, bool value)> transitions = new List<(string, string, string, bool)>();

        // The first state added is the default one.
        public void AddState(string name, string tag = "", float length = 1f) => states.Add(new State { name = name, tag = tag, length = length });

        // From a named state or from any state (null), when the bool parameter equals value or
        // when the trigger parameter was set (and is then consumed).
        public void AddTransition(string from, string to, string parameter, bool value) => transitions.Add((from, to, parameter, value));

        // At normalizedTime of the state, SendMessage(function, argument) to the animator's object.
        public void AddEvent(string state, float normalizedTime, string function, object argument = null) => Get(state).events.Add((normalizedTime, function, argument));

        internal State Get(string name) => states.Find(s => s.name == name) ?? throw new ArgumentException("The animator controller has no state " + name);
    }

    public struct AnimatorStateInfo
    {
        readonly string tag;

        internal AnimatorStateInfo(string tag, float normalizedTime)
        {
            this.tag = tag;
            this.normalizedTime = normalizedTime;
        }

        // Time in the state (scaled) over its length.
        public float normalizedTime { get; }

        public bool IsTag(string tag) => this.tag == tag;
    }

    public class Animator : Behaviour
    {
        public AnimatorController controller;

        [NonSerialized] AnimatorController.State state;
        [NonSerialized] float time;
        [NonSerialized] bool entered;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();

        // The stand-in's own: the current state's name ("" without a controller).
        public string CurrentStateName => Current?.name ?? "";

        AnimatorController.State Current
        {
            get
            {
                if (controller == null || controller.states.Count == 0)
                {
                    return null;
                }
                if (state == null || !controller.states.Contains(state))
                {
                    Enter(controller.states[0]);
                }
                return state;
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorController.State s = Current;
            return s == null ? default : new AnimatorStateInfo(s.tag, time / Mathf.Max(s.length, 1e-6f));
        }

        void Enter(AnimatorController.State s)
        {
            state = s;
            time = 0;
            entered = true;
        }

        // Runs each frame after the coroutines: time goes on, events that are passed fire, then
        // the first transition whose condition holds is taken.
        internal void Advance(float dt)
        {
            AnimatorController.State s = Current;
            if (s == null)
            {
                return;
            }
            float length = Mathf.Max(s.length, 1e-6f);
            float before = entered ? -1e-6f : time / length;
            entered = false;
            time += dt;
            float after = time / length;
            foreach (var e in s.events.ToArray())
            {
                if (Mathf.FloorToInt(after - e.time) > Mathf.FloorToInt(before - e.time))
                {
                    gameObject.SendMessage(e.function, e.argument);
                }
            }
            if (state != s)
            {
                return;
            }
            foreach (var t in controller.transitions)
            {
                if ((t.from == null || t.from == s.name) && t.to != s.name && Holds(t.parameter, t.value))
                {
                    triggers.Remove(t.parameter);
                    Enter(controller.Get(t.to));
                    return;
                }
            }
        }

        bool Holds(string parameter, bool value) => triggers.Contains(parameter) ? value : (bools.TryGetValue(parameter, out bool b) && b) == value;
    }
}
