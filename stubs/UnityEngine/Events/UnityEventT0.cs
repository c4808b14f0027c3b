// Stand-in for the Unity engine: UnityEvent<T0>, an event with one argument (Slider, Toggle, InputField events).
using System;

namespace UnityEngine.Events
{
    /// <summary>A UnityEvent with one argument; abstract as in Unity 2019, used through subclasses.</summary>
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        internal override Type[] ArgumentTypes
        {
            get { return new[] { typeof(T0) }; }
        }

        /// <summary>Host: wires a persistent listener, as the scene would.</summary>
        public void AddPersistentListener(UnityAction<T0> call)
        {
            AddPersistentDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeListeners(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
        }
    }
}
