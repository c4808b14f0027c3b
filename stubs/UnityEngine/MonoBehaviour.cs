// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts (messages, coroutines, print).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the Engine.
        internal bool m_Awoken;
        internal bool m_Live;      // OnEnable has run and OnDisable has not since
        internal bool m_Started;

        /// <summary>Writes the message to standard output, as Debug.Log does.</summary>
        public static void print(object message)
        {
            System.Console.Out.WriteLine(message);
        }

        /// <summary>Runs the routine at once up to its first yield, then each frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the parameterless IEnumerator method of that name (any access level).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = null;
            for (System.Type t = GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                System.Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, co => co.m_Routine == routine);
        }

        /// <summary>Stops the coroutines that were started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, co => co.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, co => true);
        }
    }
}
