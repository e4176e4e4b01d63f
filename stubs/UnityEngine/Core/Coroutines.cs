// Stand-in for Unity's coroutines and yield instructions: not the engine, a plain replacement so the scripts run on .NET.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the values a coroutine yields to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits for seconds of game time, counted from the yield.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float i_Seconds)
        {
            m_Seconds = i_Seconds;
        }
    }

    /// <summary>A wait that is checked once a frame while keepWaiting is true.</summary>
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

        public void Reset()
        {
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly System.Func<bool> m_Predicate;

        public WaitWhile(System.Func<bool> i_Predicate)
        {
            m_Predicate = i_Predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    /// <summary>
    /// A running coroutine. Yielding an IEnumerator runs it nested; yielding a Coroutine waits for it.
    /// It stops when its object is deactivated or destroyed.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase
        {
            Fixed,
            Frame,
            EndOfFrame
        }

        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private int m_Frame;
        private double m_WakeTime;
        private Coroutine m_Waiter;

        internal Coroutine(MonoBehaviour i_Owner, IEnumerator i_Routine)
        {
            m_Owner = i_Owner;
            m_Stack.Push(i_Routine);
        }

        internal bool IsReady(Phase i_Phase)
        {
            if (m_Owner.m_Dying || !m_Owner.gameObject.activeInHierarchy)
            {
                m_Done = true;
                return false;
            }

            bool later = Engine.FrameCount > m_Frame;
            switch (m_Wait)
            {
                case WaitForSeconds _:
                    return i_Phase == Phase.Frame && later && Time.s_Time >= m_WakeTime - 1e-6;
                case Coroutine other:
                    return i_Phase == Phase.Frame && other.m_Done;
                default:
                    return i_Phase == Phase.Frame && later;
            }
        }

        /// <summary>Runs the routine up to its next wait.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.Report(e);
                    m_Done = true;
                    break;
                }

                if (m_Done)
                {
                    break;
                }

                if (!more)
                {
                    m_Stack.Pop();
                    m_Done = m_Stack.Count == 0;
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }

                if (yielded is Coroutine other)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }

                    other.m_Waiter = this;
                }

                m_Wait = yielded;
                m_Frame = Engine.FrameCount;
                if (yielded is WaitForSeconds seconds)
                {
                    m_WakeTime = Time.s_Time + seconds.m_Seconds;
                }

                return;
            }

            if (m_Waiter != null && ReferenceEquals(m_Waiter.m_Wait, this) && !m_Waiter.m_Done)
            {
                m_Waiter.Step();
            }
        }
    }
}
