namespace LSTools
{
    /// <summary>
    /// Module driven by a state machine that is ticked every frame.
    /// </summary>
    public abstract class AFSMModule : AModule
    {
        public AState.StateMachine FSM { get; } = new AState.StateMachine();

        protected readonly AEventBinder m_Binder = new AEventBinder();

        /// <summary>
        /// Drops the bindings and leaves the current state.
        /// </summary>
        protected override void HandleUninitialization()
        {
            m_Binder.Unbind();
            FSM.Reset();
        }

        protected virtual void Update()
        {
            FSM.Update();
        }
    }
}
