/*
 * Shows the quit confirmation yes/no panel and turns the panel's buttons, the A and B buttons and
 * Escape into OnYesRequested or OnNoRequested, each with a click sound. A missing panel counts as
 * an immediate no.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class MenuQuitConfirmState : AGameState
{
    private UIYesNoPanel m_Panel = null;
    /// <summary>
    /// False on entry; the first HandleUpdate only sets it, so input is read from the second update
    /// on and a press still reported as down in the frame the state was entered cannot answer the
    /// popup.
    /// </summary>
    private bool m_OneFrameInputWaitFinished = false;

    public readonly AEvent OnYesRequested = new AEvent();
    public readonly AEvent OnNoRequested = new AEvent();


    public MenuQuitConfirmState() : base(EGameStateID.MenuQuitConfirm) { }


    protected override void HandleEnter(AState prevState)
    {
        m_OneFrameInputWaitFinished = false;
        
        m_Panel = GolfManager.Instance.Menu.UI.QuitConfirmPanel;
        if (m_Panel != null)
        {
            m_Binder.Bind(m_Panel.OnYesRequested, HandleYesRequested);
            m_Binder.Bind(m_Panel.OnNoRequested, HandleNoRequested);
            m_Panel.Show(false, true);
        }
        else
        {
            // With no panel the popup can't be answered, so the state declines straight away.
            OnNoRequested.Invoke();
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        if (m_OneFrameInputWaitFinished)
        {
            UpdateInput();
        }
        m_OneFrameInputWaitFinished = true;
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
                // A is checked first, so pressing A and B in the same frame counts as yes.
                if (player.GetButtonDown("act_A"))
                {
                    HandleYesRequested();
                }
                else if (player.GetButtonDown("act_B"))
                {
                    HandleNoRequested();
                }
            }
        }
        
        // Escape means no for every controller type, including Custom.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleNoRequested();
        }
    }
    
    private void HandleYesRequested()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);
        OnYesRequested.Invoke();
    }
    
    private void HandleNoRequested()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);
        OnNoRequested.Invoke();
    }
}
