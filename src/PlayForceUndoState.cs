/*
 * Holds play until the player undoes. Entering binds the top panel's undo button and shows the
 * tutorial's undo hint, and either that button or the B or Undo action raises OnFinished. Leaving
 * hides the hint and unbinds the button. Nothing is cancelled or removed here; the undo itself is
 * left to whoever handles OnFinished.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class PlayForceUndoState : AGameState
{
    private ABlock m_InitialPosition = null;
    private Card m_Card = null;
    private EDirection m_Direction = EDirection.None;
    
    private UITutorialPanel m_TutorialPanel = null;
    private UITopPanel m_TopPanel = null;

    public readonly AEvent OnFinished = new AEvent();


    public PlayForceUndoState() : base(EGameStateID.PlayForceUndo) { }
    
    
    protected override void HandleEnter(AState prevState)
    {
        GameUIManager uiManager = GolfManager.Instance.Game.UI;

        m_TopPanel = uiManager.TopPanel;
        m_TutorialPanel = uiManager.TutorialPanel;
        m_Binder.Bind(m_TopPanel.OnUndoClicked, HandleUndoClicked);
        m_TutorialPanel.SetUndoPanelVisibility(true);
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        base.HandleLeave(nextState);
        
        m_TutorialPanel.SetUndoPanelVisibility(false);
        m_Binder.Unbind(m_TopPanel.OnUndoClicked, HandleUndoClicked);
    }
    
    private void UpdateInput()
    {
        if (InputManager.GetLastActiveControllerType() != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateUndoInput(player);
        }
    }
    
    private void UpdateUndoInput(Player player)
    {
        if (player != null)
        {
            // Custom controllers rely on the top panel's undo button, which calls the same
            // handler.
            if (player.GetButtonDown("act_B") || player.GetButtonDown("act_Undo"))
            {
                HandleUndoClicked();
            }
        }
    }
    
    private void HandleUndoClicked()
    {
        OnFinished.Invoke();
    }
}
