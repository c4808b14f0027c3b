// Stand-in for the Unity engine: UnityEventBase, the persistent and runtime listener lists of a UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Base of the UnityEvents. Persistent listeners are what a scene or prefab wires (kept by
    /// RemoveAllListeners and by Instantiate); runtime listeners come from AddListener. Invoke
    /// calls the persistent listeners, then the runtime ones, on a snapshot taken at the start.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        // A persistent listener: a method on a UnityEngine.Object (re-pointed to the copy when the
        // target is inside an instantiated hierarchy) with fixed arguments or none (then the
        // event's own arguments), or a delegate not bound to an Object, kept as it is.
        private sealed class PersistentCall
        {
            public Object target;
            public MethodInfo method;
            public object[] arguments;
            public Delegate call;
        }

        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private List<Delegate> m_RuntimeCalls = new List<Delegate>();

        /// <summary>The argument types the event passes to its listeners.</summary>
        internal abstract Type[] ArgumentTypes { get; }

        /// <summary>Removes the runtime listeners; the persistent ones stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            m_RuntimeCalls.Clear();
        }

        /// <summary>
        /// Host: wires a persistent listener as a scene would, the public method `methodName` of
        /// `target`. With fixed arguments, the method whose parameters take them; without, the
        /// method taking the event's arguments, else a parameterless one.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, params object[] fixedArgs)
        {
            if (fixedArgs == null)
                fixedArgs = new object[] { null };
            MethodInfo[] candidates = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName).ToArray();
            MethodInfo method;
            object[] arguments;
            if (fixedArgs.Length > 0)
            {
                method = candidates.FirstOrDefault(m => Accepts(m.GetParameters(), fixedArgs));
                arguments = fixedArgs;
            }
            else
            {
                method = candidates.FirstOrDefault(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(ArgumentTypes));
                arguments = null;
                if (method == null)
                {
                    method = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                    arguments = Array.Empty<object>();
                }
            }
            if (method == null)
                throw new ArgumentException("No public method " + target.GetType().Name + "." + methodName + " fits these arguments.");
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        /// <summary>Adds a persistent listener given as a delegate (see AddPersistentListener of the subclasses).</summary>
        protected void AddPersistentDelegate(Delegate call)
        {
            foreach (Delegate single in call.GetInvocationList())
            {
                if (single.Target is Object target)
                    m_PersistentCalls.Add(new PersistentCall { target = target, method = single.Method });
                else
                    m_PersistentCalls.Add(new PersistentCall { call = single });
            }
        }

        protected void AddRuntimeListener(Delegate call)
        {
            m_RuntimeCalls.Add(call);
        }

        /// <summary>
        /// Calls the persistent then the runtime listeners as they were when the call began.
        /// A listener whose target Object was destroyed is skipped, as in Unity.
        /// </summary>
        protected void InvokeListeners(object[] args, Action<Delegate> invokeDelegate)
        {
            PersistentCall[] persistent = m_PersistentCalls.ToArray();
            Delegate[] runtime = m_RuntimeCalls.ToArray();
            foreach (PersistentCall p in persistent)
            {
                if (p.call != null)
                {
                    if (TargetAlive(p.call.Target))
                        invokeDelegate(p.call);
                }
                else if (p.target != null)
                {
                    p.method.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, p.arguments ?? args, null);
                }
            }
            foreach (Delegate call in runtime)
            {
                if (TargetAlive(call.Target))
                    invokeDelegate(call);
            }
        }

        private static bool TargetAlive(object target)
        {
            Object unityObject = target as Object;
            return ReferenceEquals(unityObject, null) || unityObject != null;
        }

        /// <summary>
        /// For Instantiate: a new event of the same type with the persistent listeners only; their
        /// targets and Object arguments go through `remap` (the copy for an object inside the copied
        /// hierarchy, else the object itself). Runtime listeners are not copied.
        /// </summary>
        internal UnityEventBase CloneForInstantiate(Func<Object, Object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall p in m_PersistentCalls)
            {
                copy.m_PersistentCalls.Add(new PersistentCall
                {
                    target = ReferenceEquals(p.target, null) ? null : remap(p.target),
                    method = p.method,
                    arguments = p.arguments?.Select(a => a is Object o ? remap(o) : a).ToArray(),
                    call = p.call,
                });
            }
            return copy;
        }
    }
}
