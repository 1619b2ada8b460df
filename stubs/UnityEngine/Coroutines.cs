// Stand-in for Unity's UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitUntil and AsyncOperation,
// written for this project. MonoBehaviour.StartCoroutine creates a Coroutine; Engine.Frame() resumes it after Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>Waits until the predicate is true (checked once a frame after Update).</summary>
    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    /// <summary>A scene load; done when Engine.Frame() has built the scene.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_ResumeAt;
        internal int m_LastStepFrame = -1;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool IsReady()
        {
            try { return Waited(); }
            catch (Exception e) { Debug.LogException(e); Stop(); return false; }
        }

        bool Waited()
        {
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.s_Time + 1e-6 >= m_ResumeAt;
                case WaitUntil w: return w.m_Predicate();
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        /// <summary>Runs the iterators until the next wait or the end.</summary>
        internal void Step()
        {
            m_LastStepFrame = Time.frameCount;
            m_Wait = null;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) Finish();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner) { m_Stack.Push(inner); continue; }
                if (current is Coroutine c && c.m_Done) continue;
                if (current is WaitForSeconds s) m_ResumeAt = Time.s_Time + s.m_Seconds;
                m_Wait = current;
                return;
            }
        }

        /// <summary>Ends the coroutine; those waiting for it go on at once.</summary>
        void Finish()
        {
            Stop();
            foreach (Coroutine c in Engine.s_Coroutines.ToArray())
                if (!c.m_Done && c.m_Wait == this) c.Step();
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
        }
    }
}
