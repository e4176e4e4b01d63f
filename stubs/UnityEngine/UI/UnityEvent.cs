// Stand-in for Unity's UnityEngine.Events.UnityEvent family: not the engine, a plain replacement so the scripts run on .NET.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listener list shared by the UnityEvent forms. Invoke calls the listeners in the order they
    /// were added, over a copy, so a listener may add or remove listeners while it runs. RemoveListener
    /// removes every entry of that delegate (same target and method).
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();
        protected readonly List<Delegate> m_PersistentListeners = new List<Delegate>();

        protected void AddDelegate(Delegate i_Listener)
        {
            if (i_Listener != null)
            {
                m_Listeners.Add(i_Listener);
            }
        }

        protected void RemoveDelegate(Delegate i_Listener)
        {
            m_Listeners.RemoveAll(i_Item => i_Item.Equals(i_Listener));
        }

        protected Delegate[] Listeners()
        {
            return m_PersistentListeners.Concat(m_Listeners).ToArray();
        }

        /// <summary>Removes every listener added from code.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
    }

    /// <summary>An event without arguments.</summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction i_Call) { AddDelegate(i_Call); }
        public void RemoveListener(UnityAction i_Call) { RemoveDelegate(i_Call); }

        /// <summary>Stand-in only: a listener wired in the inspector (the scene's), kept by RemoveListener and RemoveAllListeners.</summary>
        public void AddPersistentListener(UnityAction i_Call) { m_PersistentListeners.Add(i_Call); }

        public void Invoke()
        {
            foreach (Delegate l_Listener in Listeners())
            {
                ((UnityAction)l_Listener)();
            }
        }
    }

    /// <summary>An event with one argument.</summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> i_Call) { AddDelegate(i_Call); }

        public void Invoke(T0 i_Arg0)
        {
            foreach (Delegate l_Listener in Listeners())
            {
                ((UnityAction<T0>)l_Listener)(i_Arg0);
            }
        }
    }

    /// <summary>An event with two arguments.</summary>
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> i_Call) { AddDelegate(i_Call); }

        public void Invoke(T0 i_Arg0, T1 i_Arg1)
        {
            foreach (Delegate l_Listener in Listeners())
            {
                ((UnityAction<T0, T1>)l_Listener)(i_Arg0, i_Arg1);
            }
        }
    }
}
