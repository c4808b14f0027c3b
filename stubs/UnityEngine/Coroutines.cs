// Stand-in for the Unity engine: Coroutine and the instructions a coroutine yields
// (null = next frame, WaitForSeconds in scaled time, WaitUntil, WaitForEndOfFrame, a nested IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; the Engine resumes it each frame as its current yield asks.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        // The routine with the nested IEnumerators it is waiting on above it.
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;

        // What it waits for.
        internal int m_ResumeFrame;            // null / WaitForSeconds: not before this frame
        internal double m_ResumeTime;          // WaitForSeconds: not before this scaled time
        internal bool m_AtEndOfFrame;          // WaitForEndOfFrame: in the end-of-frame pass of m_ResumeFrame

        internal Coroutine()
        {
        }
    }

    /// <summary>Waits `seconds` of scaled time (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield instruction the coroutine waits on while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits until the predicate is true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }
}
