// Stand-in for the Unity engine: RuntimeAnimatorController, the animator controller asset. The host
// describes it: states with a length and an optional follow-on state, and bool-driven transitions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            public float length;
            public string next;
        }

        internal sealed class Transition
        {
            public string boolParam;
            public bool value;
            public string toState;
            public string fromState;
        }

        internal readonly string defaultState;
        internal readonly Dictionary<string, State> states = new Dictionary<string, State>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public RuntimeAnimatorController(string defaultState)
        {
            this.defaultState = defaultState;
        }

        /// <summary>A state that plays `length` seconds (scaled time, times Animator.speed) and then, if
        /// `next` is given, moves on to `next`.</summary>
        public void AddState(string name, float length = 1f, string next = null)
        {
            states[name] = new State { length = length, next = next };
        }

        /// <summary>While bool `boolParam` has `value` (and the current state is `fromState`, or any state
        /// if null, and is not already `toState`), the animator moves to `toState`. Checked in the order added.</summary>
        public void AddTransition(string boolParam, bool value, string toState, string fromState = null)
        {
            transitions.Add(new Transition { boolParam = boolParam, value = value, toState = toState, fromState = fromState });
        }

        /// <summary>Length of a state; 1 for a state the controller does not describe.</summary>
        internal float LengthOf(string state)
        {
            State s;
            return state != null && states.TryGetValue(state, out s) ? s.length : 1f;
        }
    }
}
