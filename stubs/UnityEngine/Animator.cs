// Stand-in for the Unity engine: Animator, a state machine over the states of its controller. Bools and
// Play pick the current state; its time grows each frame (Engine.Step). Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string currentState;
        private float elapsed;
        private int enteredFrame;

        /// <summary>Multiplies the time the states advance by.</summary>
        public float speed { get; set; } = 1f;

        /// <summary>Normal follows scaled time (stops while Time.timeScale is 0); UnscaledTime goes on
        /// regardless, as menus that animate while the game is paused are set up.</summary>
        public AnimatorUpdateMode updateMode { get; set; }

        /// <summary>Setting it starts over: the controller's default state, all bools false.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                Rebind();
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>Goes to the state now, unless it is already the current state.</summary>
        public void Play(string stateName)
        {
            if (currentState != stateName)
            {
                Enter(stateName);
            }
        }

        /// <summary>Goes to the state now at normalizedTime. The stand-in has one layer.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            elapsed = normalizedTime * LengthOf(stateName);
        }

        /// <summary>Ends the recorder's playback mode in Unity. The stand-in has no recorder, so the state
        /// machine carries on as before.</summary>
        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = LengthOf(currentState);
            return new AnimatorStateInfo(currentState, length > 0f ? elapsed / length : 1f);
        }

        /// <summary>One frame: the first transition whose bool matches moves to its state, then the state's
        /// time advances; a state that has played its length moves on to its next state, if it has one, but
        /// not in the frame it was entered, so that a state is seen however long the frame.</summary>
        internal override void EngineTick(float deltaTime)
        {
            if (controller != null)
            {
                foreach (RuntimeAnimatorController.Transition t in controller.transitions)
                {
                    if (GetBool(t.boolParam) == t.value
                        && (t.fromState == null || t.fromState == currentState)
                        && t.toState != currentState)
                    {
                        Enter(t.toState);
                        break;
                    }
                }
            }

            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : deltaTime;
            elapsed += dt * speed;

            RuntimeAnimatorController.State state;
            if (controller != null && currentState != null
                && controller.states.TryGetValue(currentState, out state)
                && state.next != null && elapsed >= state.length && enteredFrame != Time.frameCount)
            {
                Enter(state.next);
            }
        }

        // Copies made by Instantiate start fresh, as Unity's do: own bools, the default state.
        internal override void AfterInstantiateCopy(Component source)
        {
            Rebind();
        }

        private void Rebind()
        {
            bools = new Dictionary<string, bool>();
            currentState = controller != null ? controller.defaultState : null;
            elapsed = 0f;
        }

        private void Enter(string stateName)
        {
            currentState = stateName;
            elapsed = 0f;
            enteredFrame = Time.frameCount;
        }

        private float LengthOf(string stateName)
        {
            return controller != null ? controller.LengthOf(stateName) : 1f;
        }
    }
}
