using System;

namespace LSTools
{
    /// <summary>
    /// Event without arguments. Handlers run in the order they were bound; one bound twice runs
    /// twice (AEventBinder is what drops repeated bindings).
    /// </summary>
    public class AEvent
    {
        private Action m_Handlers;

        public void Bind(Action handler)
        {
            m_Handlers += handler;
        }

        public void Unbind(Action handler)
        {
            m_Handlers -= handler;
        }

        /// <summary>
        /// Handlers unbound while the event runs still get this call; ones bound meanwhile wait for
        /// the next.
        /// </summary>
        public void Invoke()
        {
            m_Handlers?.Invoke();
        }
    }

    /// <summary>
    /// Event with one argument.
    /// </summary>
    public class AEvent<T>
    {
        private Action<T> m_Handlers;

        public void Bind(Action<T> handler)
        {
            m_Handlers += handler;
        }

        public void Unbind(Action<T> handler)
        {
            m_Handlers -= handler;
        }

        public void Invoke(T arg)
        {
            m_Handlers?.Invoke(arg);
        }
    }

    /// <summary>
    /// Event with two arguments.
    /// </summary>
    public class AEvent<T1, T2>
    {
        private Action<T1, T2> m_Handlers;

        public void Bind(Action<T1, T2> handler)
        {
            m_Handlers += handler;
        }

        public void Unbind(Action<T1, T2> handler)
        {
            m_Handlers -= handler;
        }

        public void Invoke(T1 arg1, T2 arg2)
        {
            m_Handlers?.Invoke(arg1, arg2);
        }
    }
}
