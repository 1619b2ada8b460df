/*
 * Runs one level's play as a nested state machine. Each turn enters the select state, and its
 * finish passes a card and direction to the execute state. When execution ends, a completed level
 * goes to the victory state; a ball out of bounds or an empty hand goes through the forced-undo
 * state and back to selection; anything else starts the next turn. Requests from the top panel,
 * controller buttons and the victory state are re-raised through the public events for the owner
 * to act on, and the base leave handler unbinds m_Binder.
 */
using LSTools;
using Rewired;

/// <summary>
/// Drives the main gameplay loop, moving between state for selecting, executing, and victory.
/// </summary>
public class GameplayState : AGameState
{
    /// <summary>
    /// These are raised for the owner to handle; this state only forwards them and loads no level
    /// itself.
    /// </summary>
    public readonly AEvent OnRestartRequested = new AEvent();
    public readonly AEvent OnNextLevelRequested = new AEvent();
    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnNextWorldRequested = new AEvent();
    public readonly AEvent OnCreditsRequested = new AEvent();

    PlaySelectState m_SelectState;
    PlayExecuteState m_ExecuteState;
    PlayVictoryState m_VictoryState;
    PlayForceUndoState m_ForceUndoState;
    PlayMenuTransitionState m_MenuTransitionState;

    LevelManager m_LevelMgr;
    UITopPanel m_TopPanel;

    /// <summary>
    /// Holds the action of the move in progress: set when selection finishes, and cleared when
    /// execution finishes or the state is left.
    /// </summary>
    Card m_CurrentCard;
    EDirection m_CurrentDirection;

    public GameplayState()
    : base( EGameStateID.Gameplay )
    {
        m_SelectState = new PlaySelectState();
        FSM.AddState( m_SelectState );

        m_ExecuteState = new PlayExecuteState();
        FSM.AddState( m_ExecuteState );

        m_VictoryState = new PlayVictoryState();
        FSM.AddState( m_VictoryState );

        m_ForceUndoState = new PlayForceUndoState();
        FSM.AddState( m_ForceUndoState );

        m_MenuTransitionState = new PlayMenuTransitionState();
        FSM.AddState( m_MenuTransitionState );
    }

    /// <summary>
    /// Runs on every entry, including after a reload, so panel bindings and the level manager are
    /// fetched again after the previous leave unbound everything.
    /// </summary>
    protected override void HandleEnter( AState prevState )
    {
        InitializeUI();
        StartGame();
    }
    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave( AState nextState )
    {
        // The current action is cleared before the base leave unbinds the events bound through
        // m_Binder.
        m_CurrentCard = null;
        m_CurrentDirection = EDirection.None;

        base.HandleLeave( nextState );
    }

    void InitializeUI()
    {
        GolfManager gfMgr = GolfManager.Instance;

        if ( gfMgr != null )
        {
            GameUIManager gameUiMgr = gfMgr.Game.UI;

            if ( gameUiMgr != null )
            {
                m_TopPanel = gameUiMgr.TopPanel;

                if ( m_TopPanel != null )
                {
                    m_Binder.Bind( m_TopPanel.OnBackClicked, HandleLevelSelectRequested );
                    m_Binder.Bind( m_TopPanel.OnRestartClicked, HandleRestartRequested );
                }

                // Each time play starts, the top and hand panels are shown and the victory panel
                // is hidden.
                m_TopPanel.Show( instantly: false, inheritParent: true );
                gameUiMgr.HandPanel.Show( instantly: false, inheritParent: true );
                gameUiMgr.VictoryPanel.Hide( instantly: false, inheritParent: true );

            }
        }
    }

    /// <summary>
    /// Transitions to the forced undo animation.
    /// </summary>
    void EnterForceUndo()
    {
        // Bound just before the transition, so when the forced-undo animation finishes it leads to
        // the undo and a new turn.
        m_Binder.Bind( m_ForceUndoState.OnFinished, HandleForcedUndoRequested );
        FSM.TransitionTo( m_ForceUndoState );
    }

    void UndoLastMove()
    {
        // Does nothing on an empty stack, such as an undo request before any move. Otherwise Peek
        // reads the top entry before the level manager's undo runs, so the card of the undone move
        // is still known and can be handed back to the select state.
        if ( m_LevelMgr.CurrentUndoStack.Count > 0 )
        {
            UndoData undoData = m_LevelMgr.CurrentUndoStack.Peek();
            m_LevelMgr.UndoLastMove();

            m_SelectState.HandleCardClicked( undoData.Card, true );
        }
    }

    void UpdateInput()
    {
        // Input from Rewired custom controllers is ignored; otherwise restart and back are polled
        // from the player on every update.
        if ( InputManager.GetLastActiveControllerType() != ControllerType.Custom )
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateRestartInput( player );
            UpdateBackInput( player );
        }
    }

    void UpdateRestartInput( Player player )
    {
        if ( player != null )
        {
            // Either action raises the same restart request.
            if ( player.GetButtonDown( "act_Y" ) || player.GetButtonDown( "act_Restart" ) )
            {
                HandleRestartRequested();
            }
        }
    }
    void UpdateBackInput( Player player )
    {
        if ( player != null )
        {
            if ( player.GetButtonDown( "act_Start" ) )
            {
                HandleLevelSelectRequested();
            }
        }
    }

    void StartGame()
    {
        GolfManager gMgr = GolfManager.Instance;
        if (gMgr != null)
        {
            // The level manager is cached once per entry, and the turn handlers below read it from
            // this field.
            m_LevelMgr = gMgr.Game.LevelMgr;
        }
        StartTurn();
    }

    void StartTurn()
    {
        // listen for undo button click during selection
        m_Binder.Bind( m_SelectState.OnUndoRequested, UndoLastMove );
        // Bound at each turn start; the finish handler unbinds OnFinished, so the next turn can
        // bind it again.
        m_Binder.Bind<Card, EDirection>( m_SelectState.OnFinished, HandleSelectionFinished );
        FSM.TransitionTo( m_SelectState );
    }

    /// <summary>
    /// Kicks off the card movement execution phase.
    /// </summary>
    void HandleSelectionFinished( Card card, EDirection dir )
    {
        // Selection's finish is dropped, and execution's finish and undo are bound before the
        // transition, so the handlers are in place when the execute state starts.
        m_Binder.Unbind<Card, EDirection>( m_SelectState.OnFinished, HandleSelectionFinished );
        m_Binder.Bind( m_ExecuteState.OnFinished, HandleExecutionFinished );
        m_Binder.Bind( m_ExecuteState.OnUndoRequested, HandleExecutionUndoRequested );

        m_CurrentCard = card;
        m_CurrentDirection = dir;

        m_ExecuteState.SetAction( m_CurrentCard, m_CurrentDirection );
        FSM.TransitionTo( m_ExecuteState );
    }

    void HandleExecutionFinished()
    {
        m_Binder.Unbind( m_ExecuteState.OnFinished, HandleExecutionFinished );
        m_CurrentCard = null;

        // Victory takes priority, so a move that both completes the level and empties the hand
        // goes to victory rather than forced undo.
        if ( m_LevelMgr.CurrentLevel != null && m_LevelMgr.CurrentLevel.IsCompleted )
        {
            HandleVictory();
            return;
        }
        else if ( m_LevelMgr.CurrentLevel.Ball.IsOutOfBounds
                  || m_LevelMgr.CurrentCards.Count == 0 )
        {
            // Reached when the ball is out of bounds or no cards are left, for example after
            // playing the last card without completing the level; that move is then undone.
            EnterForceUndo();
            return;
        }

        // next selection
        StartTurn();
    }

    /// <summary>
    /// An undo during execution reverts the last move and starts a fresh selection turn directly,
    /// without the forced-undo animation.
    /// </summary>
    void HandleExecutionUndoRequested()
    {
        UndoLastMove();
        StartTurn();
    }

    /// <summary>
    /// Victory options are bound only here, so they act only after the level is completed.
    /// </summary>
    void HandleVictory()
    {
        m_Binder.Bind( m_VictoryState.OnNextLevelRequested, HandleNextLevelRequested );
        m_Binder.Bind<LevelData>( m_VictoryState.OnLevelRequested, HandleLevelRequested );
        m_Binder.Bind( m_VictoryState.OnLevelSelectRequested, HandleLevelSelectRequested );
        m_Binder.Bind( m_VictoryState.OnNextWorldRequested, HandleNextWorldRequested );
        m_Binder.Bind( m_VictoryState.OnCreditsRequested, HandleCreditsRequested );

        FSM.TransitionTo( m_VictoryState );
    }

    void HandleForcedUndoRequested()
    {
        // Unbound before acting, so this handler runs once for each entry into the forced-undo
        // state.
        m_Binder.Unbind( m_ForceUndoState.OnFinished, HandleForcedUndoRequested );

        UndoLastMove();
        StartTurn();
    }

    void HandleRestartRequested()
    {
        // A request is dropped while the nested FSM's current id is Restart; otherwise the restart
        // sound plays and the owner is asked to reload.
        if ( FSM.CurrentStateId != (int) EGameStateID.Restart )
        {
            GolfManager.PlaySFX( ESFXType.Restart );
            OnRestartRequested.Invoke();
        }
    }


    void HandleLevelSelectRequested()
    {
        GolfManager.PlaySFX( ESFXType.ButtonClick );

        // Leaving for the menu plays the menu transition state first; the owner is told only when
        // that state finishes.
        m_Binder.Bind( m_MenuTransitionState.OnFinished, HandleMenuTransitionFinished );
        FSM.TransitionTo( m_MenuTransitionState );
    }

    void HandleMenuTransitionFinished()
    {
        m_Binder.Unbind( m_MenuTransitionState.OnFinished, HandleMenuTransitionFinished );

        OnLevelSelectRequested.Invoke();
    }

    /// <summary>
    /// Victory-state requests are forwarded unchanged, including the chosen level data.
    /// </summary>
    void HandleLevelRequested( LevelData data )
    {
        OnLevelRequested.Invoke( data );
    }

    void HandleNextLevelRequested()
    {
        OnNextLevelRequested.Invoke();
    }

    void HandleNextWorldRequested()
    {
        OnNextWorldRequested.Invoke();
    }

    void HandleCreditsRequested()
    {
        OnCreditsRequested.Invoke();
    }
}
