using System.Collections.Generic;

namespace LSTools
{
    /// <summary>
    /// A state of a state machine, identified by an int id. Each state owns a child machine for
    /// its own sub-states, ticked from HandleUpdate.
    /// </summary>
    public abstract class AState
    {
        public int Id { get; }
        public StateMachine FSM { get; } = new StateMachine();

        protected AState(int id)
        {
            Id = id;
        }

        protected virtual void HandleEnter(AState prevState)
        { }

        protected virtual void HandleUpdate()
        {
            FSM.Update();
        }

        protected virtual void HandleLeave(AState nextState)
        { }

        /// <summary>
        /// Holds states and the current one. The next state is made current before it is entered,
        /// so a transition or reset started from its HandleEnter is the one that stays. A state that
        /// is left also leaves the current state of its own machine.
        /// </summary>
        public class StateMachine
        {
            private readonly List<AState> m_States = new List<AState>();
            private AState m_CurrentState;

            /// <summary>
            /// -1 while no state is current.
            /// </summary>
            public int CurrentStateId => m_CurrentState != null ? m_CurrentState.Id : -1;

            public AState GetCurrentState()
            {
                return m_CurrentState;
            }

            public void AddState(AState state)
            {
                m_States.Add(state);
            }

            /// <summary>
            /// Leaves the current state and enters the given one, even if it is already current.
            /// </summary>
            public void TransitionTo(AState state)
            {
                AState prevState = m_CurrentState;
                if (prevState != null)
                {
                    prevState.HandleLeave(state);
                    prevState.FSM.Reset();
                }

                m_CurrentState = state;
                state.HandleEnter(prevState);
            }

            /// <summary>
            /// Leaves the current state, leaving none current.
            /// </summary>
            public void Reset()
            {
                AState prevState = m_CurrentState;
                m_CurrentState = null;

                if (prevState != null)
                {
                    prevState.HandleLeave(null);
                    prevState.FSM.Reset();
                }
            }

            public void Update()
            {
                if (m_CurrentState != null)
                {
                    m_CurrentState.HandleUpdate();
                }
            }
        }
    }
}
