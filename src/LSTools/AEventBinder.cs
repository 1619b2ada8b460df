/*
 * Records each binding as its event, its handler and a closure that undoes it, and binds the
 * handler to the event only when the pair is new. Unbind with a pair finds its record, drops it
 * and runs its closure. Unbind with no arguments drops all records first, then runs each closure
 * in the order the bindings were made.
 */
using System;
using System.Collections.Generic;

namespace LSTools
{
    /// <summary>
    /// Keeps the bindings an owner makes so they can be dropped one by one or all at once. Binding
    /// the same event and handler again keeps the one binding already made.
    /// </summary>
    public class AEventBinder
    {
        /// <summary>
        /// Event is held as object so the three event types share one list; only the Unbind closure
        /// knows the event's real type.
        /// </summary>
        private struct Binding
        {
            public object Event;
            public Delegate Handler;
            public Action Unbind;
        }

        private readonly List<Binding> m_Bindings = new List<Binding>();

        #region Bind

        public void Bind(AEvent evt, Action handler)
        {
            // Add decides first, so binding Foo to the same event twice leaves Foo bound once, and
            // one Unbind removes it.
            if (Add(evt, handler, () => evt.Unbind(handler)))
            {
                evt.Bind(handler);
            }
        }

        public void Bind<T>(AEvent<T> evt, Action<T> handler)
        {
            if (Add(evt, handler, () => evt.Unbind(handler)))
            {
                evt.Bind(handler);
            }
        }

        public void Bind<T1, T2>(AEvent<T1, T2> evt, Action<T1, T2> handler)
        {
            if (Add(evt, handler, () => evt.Unbind(handler)))
            {
                evt.Bind(handler);
            }
        }

        #endregion Bind

        #region Unbind

        public void Unbind(AEvent evt, Action handler)
        {
            Remove(evt, handler);
        }

        public void Unbind<T>(AEvent<T> evt, Action<T> handler)
        {
            Remove(evt, handler);
        }

        public void Unbind<T1, T2>(AEvent<T1, T2> evt, Action<T1, T2> handler)
        {
            Remove(evt, handler);
        }

        /// <summary>
        /// Drops every binding made through this binder.
        /// </summary>
        public void Unbind()
        {
            // The list is copied and cleared before any closure runs, so a closure that binds or
            // unbinds through this binder cannot disturb the loop.
            Binding[] bindings = m_Bindings.ToArray();
            m_Bindings.Clear();

            foreach (Binding binding in bindings)
            {
                binding.Unbind();
            }
        }

        #endregion Unbind

        #region Private Methods

        private int IndexOf(object evt, Delegate handler)
        {
            // Events match by reference and handlers by delegate equality, so two conversions of
            // the same method on the same object count as one.
            return m_Bindings.FindIndex(b => b.Event == evt && b.Handler.Equals(handler));
        }

        /// <summary>
        /// Returns false when the pair is already bound.
        /// </summary>
        private bool Add(object evt, Delegate handler, Action unbind)
        {
            if (IndexOf(evt, handler) >= 0)
            {
                return false;
            }

            m_Bindings.Add(new Binding { Event = evt, Handler = handler, Unbind = unbind });
            return true;
        }

        private void Remove(object evt, Delegate handler)
        {
            int index = IndexOf(evt, handler);
            if (index >= 0)
            {
                Binding binding = m_Bindings[index];
                // The record is removed before its closure runs; a pair that was never bound does
                // nothing.
                m_Bindings.RemoveAt(index);
                binding.Unbind();
            }
        }

        #endregion Private Methods
    }
}
