/*
 * Shows the other games panel of the current side bar layout while this state is active and hides
 * it on leave. The B button or Escape closes it with a click sound by raising OnCloseRequested.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class MenuOtherGamesState : AGameState
{
    private UIOtherGamesPanel m_Panel = null;
    
    public readonly AEvent OnCloseRequested = new AEvent();
    

    public MenuOtherGamesState() : base(EGameStateID.MenuOtherGames) { }


    protected override void HandleEnter(AState prevState)
    {
        // Read from the current layout panel, so the horizontal and vertical menus each use their
        // own copy.
        m_Panel = GolfManager.Instance.Menu.UI.CurrentPanel.OtherGamesPanel;
        if (m_Panel != null)
        {
            m_Binder.Bind(m_Panel.OnCloseRequested, HandleCloseRequested);
            m_Panel.Show(false, true);
        }
        else
        {
            // Without a panel for this layout the state asks to close at once, so the flow never
            // waits on a screen that isn't there.
            OnCloseRequested.Invoke();
        }
    }

    protected override void HandleUpdate()
    {
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        if (m_Panel != null)
        {
            m_Panel.Hide(false, true);
        }
        
        base.HandleLeave(nextState);
    }

    private void UpdateInput()
    {
        if (InputManager.GetLastActiveControllerType() != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            if (player != null)
            {
                if (player.GetButtonDown("act_B"))
                {
                    HandleCloseRequested();
                }
            }
        }
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleCloseRequested();
        }
    }

    private void HandleCloseRequested()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);
        OnCloseRequested.Invoke();
    }
}
