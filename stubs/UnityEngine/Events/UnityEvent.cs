// Stand-in for the Unity engine: UnityEvent, an event without arguments (Button.onClick).
using System;

namespace UnityEngine.Events
{
    /// <summary>A UnityEvent without arguments.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private static readonly object[] s_NoArguments = new object[0];

        internal override Type[] ArgumentTypes
        {
            get { return Type.EmptyTypes; }
        }

        public void AddListener(UnityAction call)
        {
            AddRuntimeListener(call);
        }

        /// <summary>Host: wires a persistent listener, as the scene would.</summary>
        public void AddPersistentListener(UnityAction call)
        {
            AddPersistentDelegate(call);
        }

        public void Invoke()
        {
            InvokeListeners(s_NoArguments, d => ((UnityAction)d)());
        }
    }
}
