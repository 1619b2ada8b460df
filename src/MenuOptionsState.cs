/*
 * Runs the menu's options screen as a game state. Entering shows the options panel, hides level
 * select and updates the current side bar panel; each update polls controller and keyboard input;
 * leaving hides the panel unless told otherwise. Input raises OnLevelSelectRequested or
 * OnQuitRequested for the owner to act on. Clearing the save goes through a nested
 * MenuClearSaveState on this state's own FSM, whose yes and no answers are bound when the popup is
 * requested.
 */
using Rewired;
using UnityEngine;

using LSTools;

public class MenuOptionsState : AGameState
{
    private UIMenuOptionsPanel m_Panel = null;
    private MenuClearSaveState m_ClearSaveState = null;
    /// <summary>
    /// True by default; SetShouldHidePanel(false) keeps the panel on screen for exactly one
    /// HandleLeave, after which it is set back to true.
    /// </summary>
    private bool m_ShouldHidePanel = true;

    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnOtherGamesRequested = new AEvent();
    public readonly AEvent OnQuitRequested = new AEvent();
    

    public MenuOptionsState() : base(EGameStateID.MenuOptions)
    {
        // Added to this state's own FSM once, so HandleClearSavePopupRequested can later
        // transition to it.
        m_ClearSaveState = new MenuClearSaveState();
        FSM.AddState(m_ClearSaveState);
    }


    protected override void HandleEnter(AState prevState)
    {
        // With no menu UI, nothing is shown or bound here.
        MenuUIManager uiManager = GolfManager.Instance.Menu.UI;
        if (uiManager != null)
        {
            m_Panel = GolfManager.Instance.Menu.UI.OptionsPanel;
            m_Binder.Bind(m_Panel.OnClearSaveRequested, HandleClearSavePopupRequested);
            m_Panel.Show(false, true);

            if (uiManager.LevelSelectPanel != null)
            {
                uiManager.LevelSelectPanel.Hide(false, true);
            }

            AUIMainMenuPanel currPanel = uiManager.CurrentPanel;
            if (currPanel != null)
            {
                // The side bar panel of whichever layout MenuUIManager picked is updated as well.
                currPanel.SetLevelSelectButtonVisible();
            }
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        if (m_ShouldHidePanel && m_Panel != null)
        {
            m_Panel.Hide(false, true);
        }
        m_ShouldHidePanel = true;
        
        base.HandleLeave(nextState);
    }

    private void UpdateInput()
    {
        // Only UpdateQuitInput runs for a Custom controller; the level select and scroll checks
        // both skip it.
        if (InputManager.GetLastActiveControllerType() != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateLevelSelectInput(player);
        }
        UpdateScroll();
        UpdateQuitInput();
    }

    private void UpdateScroll()
    {
        if (InputManager.GetLastActiveControllerType() != ControllerType.Custom)
        {
            // The Rewired axis is read only when Unity's own mouse scroll delta is exactly zero.
            // The axis is negated, so a value of 1 lowers Contents' anchored y by
            // MOUSE_SCROLL_SPEED and -1 raises it by the same amount.
            if (Input.mouseScrollDelta.y == 0.0f)
            {
                Player player = InputManager.GetRewiredPlayer();
                float scrollValue = -player.GetAxis("mouse_Scroll");
                m_Panel.Contents.anchoredPosition += Vector2.up * (scrollValue * InputManager.MOUSE_SCROLL_SPEED);
            }
        }
    }

    private void UpdateLevelSelectInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_Settings") || player.GetButtonDown("key_1"))
            {
                HandleLevelSelectInputRequested();
            }
        }

        // Escape opens level select even when player is null, though only for non-Custom
        // controllers, since the caller gates this method.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleLevelSelectInputRequested();
        }
    }

    private void UpdateQuitInput()
    {
        // Start or key_4 quit from this screen whatever the last controller type was.
        Player player = InputManager.GetRewiredPlayer();
        if (player != null)
        {
            if (player.GetButtonDown("act_Start") || player.GetButtonDown("key_4"))
            {
                GolfManager.PlaySFX(ESFXType.ButtonClick);
                OnQuitRequested.Invoke();
            }
        }
    }
    
    private void HandleLevelSelectInputRequested()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);
        OnLevelSelectRequested.Invoke();
    }

    public void SetShouldHidePanel(bool set)
    {
        m_ShouldHidePanel = set;
    }

    protected void HandleClearSavePopupRequested()
    {
        // Both answer events are bound before the transition, so the popup's first answer already
        // reaches the handlers below.
        m_Binder.Bind(m_ClearSaveState.OnYesRequested, HandleClearSaveYesRequested);
        m_Binder.Bind(m_ClearSaveState.OnNoRequested, HandleClearSaveNoRequested);
        FSM.TransitionTo(m_ClearSaveState);
    }

    protected void HandleClearSaveYesRequested()
    {
        GolfManager.Instance.ClearSaveDataAndReloadGame();
    }

    protected void HandleClearSaveNoRequested()
    {
        // Resetting the FSM leaves the popup, and the selection returns to the clear save button
        // where the popup was opened.
        FSM.Reset();
        m_Panel.ResetSelectionToClearSave();
    }
}
