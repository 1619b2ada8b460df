using LSTools;

/// <summary>
/// Base class for gameplay states.
/// </summary>
public abstract class AGameState : AState
{
    /// <summary>
    /// Each state collects its subscriptions here so leaving the state drops all of them at once.
    /// </summary>
    protected AEventBinder m_Binder = new AEventBinder();

    public AGameState( EGameStateID id )
    : base( (int) id )
    { }

    protected override void HandleLeave( AState nextState )
    {
        // Releases every binding made while this state was active, so handlers do not fire after
        // leaving.
        m_Binder.Unbind();
    }
}
