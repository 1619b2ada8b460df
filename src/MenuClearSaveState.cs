/*
 * Shows a yes/no panel for clearing the save and turns the answer into OnYesRequested or
 * OnNoRequested for the owner. Answers come from the panel buttons, controller A or B, or the
 * Escape key. Polled input is read only from the second update after entering onward.
 */
using LSTools;
using Rewired;
using UnityEngine;

/// <summary>
/// State for the menu where you confirm clearing the save.
/// </summary>
public class MenuClearSaveState : AGameState
{
    /// <summary>
    /// False on entry and set true after the first update, so a button still reported as pressed
    /// down in the entering frame cannot answer the prompt.
    /// </summary>
    bool m_OneFrameInputWaitFinished;

    UIYesNoPanel m_Panel;

    public readonly AEvent OnYesRequested = new AEvent();
    public readonly AEvent OnNoRequested = new AEvent();

    public MenuClearSaveState()
    : base( EGameStateID.MenuClearSave )
    { }

    protected override void HandleEnter( AState prevState )
    {
        m_OneFrameInputWaitFinished = false;
        m_Panel = GolfManager.Instance.Menu.UI.ClearSavePanel;
        if ( m_Panel != null )
        {
            m_Binder.Bind( m_Panel.OnYesRequested, HandleYesRequested );
            m_Binder.Bind( m_Panel.OnNoRequested, HandleNoRequested );
            m_Panel.Show( instantly: false, inheritParent: true );
        }
        else
        {
            // With no panel, the prompt is answered no straight away.
            OnNoRequested.Invoke( );
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();

        if ( m_OneFrameInputWaitFinished )
        {
            UpdateInput();
        }

        m_OneFrameInputWaitFinished = true;

    }

    protected override void HandleLeave( AState nextState )
    {
        if ( m_Panel != null )
        {
            m_Panel.Hide( instantly: false, inheritParent: true );
        }
        base.HandleLeave( nextState );
    }


    void UpdateInput()
    {
        if ( InputManager.GetLastActiveControllerType() != ControllerType.Custom )
        {
            Player player = InputManager.GetRewiredPlayer();

            if ( player != null )
            {
                // If A and B are pressed in the same frame, A wins.
                if ( player.GetButtonDown( "act_A" ) )
                {
                    HandleYesRequested( );
                }
                else if ( player.GetButtonDown( "act_B" ) )
                {
                    HandleNoRequested( );
                }
            }
        }

        // Escape is read from Unity's keyboard input outside the controller-type check, so it
        // cancels even while a custom controller is active.
        if( UnityEngine.Input.GetKeyDown( KeyCode.Escape ) )
        {
            HandleNoRequested( );
        }
    }

    void HandleYesRequested()
    {
		GolfManager.PlaySFX( ESFXType.ButtonClick );

        OnYesRequested.Invoke( );
    }

    void HandleNoRequested()
    {
		GolfManager.PlaySFX( ESFXType.ButtonClick );

        OnNoRequested.Invoke( );
    }
}
