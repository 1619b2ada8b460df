/*
 * Carries out one chosen move. SetAction stores the card and direction, and entering the state at
 * once records an undo step and launches the ball. When the ball's action queue finishes, the card
 * is removed and OnFinished fires; an undo request during the animation cancels the launch and, if
 * that succeeds, removes the card and fires OnUndoRequested instead.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class PlayExecuteState : AGameState
{
    private Card m_Card = null;
    private EDirection m_Direction = EDirection.None;
    
    private Ball m_Ball = null;
    private LevelManager m_LevelMgr = null;
    private UITopPanel m_TopPanel = null;
    

    public readonly AEvent OnFinished = new AEvent();
    public readonly AEvent OnUndoRequested = new AEvent();


    public PlayExecuteState() : base(EGameStateID.PlayExecute) { }

    protected override void HandleEnter(AState prevState)
    {
        // The level manager is looked up once and kept; the ball is fetched on every entry since
        // it belongs to the current level.
        if (m_LevelMgr == null)
        {
            m_LevelMgr = GolfManager.Instance.Game.LevelMgr;
        }
        m_Ball = m_LevelMgr.CurrentLevel.Ball;

        GameUIManager uiManager = GolfManager.Instance.Game.UI;
        if (uiManager != null)
        {
            m_TopPanel = uiManager.TopPanel;
            if (m_TopPanel != null)
            {
                m_Binder.Bind(m_TopPanel.OnUndoClicked, HandleUndoClicked);
            }

            UIGameTouchPanel touchPanel = uiManager.TouchPanel;
            if (touchPanel != null)
            {
                // The touch marker is marked invalid while the shot plays out.
                touchPanel.SetMarkerValid(false);
            }
        }
        
        // Execute reads m_Card and m_Direction, so SetAction must run before the state is entered;
        // HandleLeave clears them back to null and None.
        Execute();
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        m_Card = null;
        m_Direction = EDirection.None;
        
        m_Binder.Unbind(m_TopPanel.OnUndoClicked, HandleUndoClicked);
        
        base.HandleLeave(nextState);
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
            if (player.GetButtonDown("act_B") || player.GetButtonDown("act_Undo"))
            {
                HandleUndoClicked();
            }
        }
    }

    public void SetAction(Card card, EDirection dir)
    {
        m_Card = card;
        m_Direction = dir;
    }

    private void Execute()
    {
        BallAimVisual aimVisual = m_Ball.AimVisual;
        if (aimVisual != null)
        {
            aimVisual.SetVisible(false);
        }
        
        // The undo entry holds the ball's logic block from before the launch, together with the
        // card being played.
        UndoData undoData = new UndoData(m_Ball.CurrentLogicBlock, m_Card);
        m_LevelMgr.SetCurrentExecutedCard(m_Card);
        m_LevelMgr.AddUndo(undoData);
        
        // Bound before Launch so no finish raised during or after the call is missed.
        m_Binder.Bind(m_Ball.OnActionQueueFinished, HandleAnimationFinished);
        m_Ball.Launch(m_Card, m_Direction);
    }

    private void HandleAnimationFinished()
    {
        // Unbound first so the handler runs once per launch.
        m_Binder.Unbind(m_Ball.OnActionQueueFinished, HandleAnimationFinished);
        
        m_LevelMgr.RemoveCard(m_Card, false);
        
        OnFinished.Invoke();
    }
    
    private void HandleUndoClicked()
    {
        // Undo only counts if the ball could cancel; when CancelExecution returns false the move
        // carries on and no event is raised.
        bool successfullyUndone = m_Ball.CancelExecution();
        if (successfullyUndone)
        {
            m_LevelMgr.RemoveCard(m_Card, true);

            OnUndoRequested.Invoke();
        }
    }
}
