using System;
using System.Collections.Generic;
using Rewired;
using Rewired.Integration.UnityUI;
using UnityEngine;

using LSTools;

public class MenuGameTransitionState : AGameState
{
    /// <summary>
    /// Used when no target level is set or the level has no palette.
    /// </summary>
    private static readonly Color FALLBACK_COLOR = new Color(219f/255f, 250f/255f, 237f/255f);

    public readonly AEvent OnFinished = new AEvent();
    
    private bool m_IsShowing = true;
    private UITransitionPanel m_Panel = null;


    public MenuGameTransitionState() : base(EGameStateID.MenuGameTransition) { }


    protected override void HandleEnter(AState prevState)
    {
        MenuManager menuManager = GolfManager.Instance.Menu;
        LevelData level = menuManager.Flow.TargetLevel;

        UILevelSelectPanel levelSelectPanel = menuManager.UI.LevelSelectPanel;
        Vector3 buttonPos = Vector3.zero;
        UILevelButton button = levelSelectPanel.GetLevelButton(level);
        // When hiding, the transition starts from the zero position rather than from the level
        // button.
        if (button != null && m_IsShowing)
        {
            buttonPos = button.Transform.position;
        }

        
        Color panelColor = FALLBACK_COLOR;
        if (level != null)
        {
            WorldPaletteData palette = level.GetPalette();
            if (palette != null)
            {
                panelColor = palette.BackgroundColor;
            }
        }

        if (m_IsShowing)
        {
            AudioManager audio = GolfManager.Instance.Audio;
            if (audio != null)
            {
                audio.FadeOutMusic();
            }
        }

        m_Panel = menuManager.UI.TransitionPanel;
        // Bound on each entry, so the transition's finish is forwarded through this state's own
        // OnFinished.
        m_Binder.Bind(m_Panel.OnFinished, HandleTransitionFinished);

        m_Panel.Show(false, true);
        m_Panel.StartTransition(buttonPos, panelColor, m_IsShowing);
    }
    
    public void SetShow(bool set)
    {
        m_IsShowing = set;
    }

    public void SetPanelColor(Color col)
    {
        m_Panel.SetColor(col);
    }
    
    private void HandleTransitionFinished()
    {
        OnFinished.Invoke();
    }
}

public class MenuLevelSelectState : AGameState
{
    private UILevelSelectPanel m_Panel = null;
    /// <summary>
    /// Lets the caller keep the panel visible on the next exit. It resets to true after every exit.
    /// </summary>
    private bool m_ShouldHidePanel = true;
    
    private const float SCROLL_SENSITIVITY = 0.5f;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent OnOptionsRequested = new AEvent();
    public readonly AEvent OnQuitRequested = new AEvent();

    public MenuLevelSelectState() : base(EGameStateID.MenuLevelSelect) { }

    
    protected override void HandleEnter(AState prevState)
    {
        MenuUIManager uiManager = GolfManager.Instance.Menu.UI;
        if (uiManager != null)
        {
            m_Panel = uiManager.LevelSelectPanel;
            m_Binder.Bind<LevelData>(m_Panel.OnLevelRequested, HandleLevelRequested);
            m_Panel.Show(false, true);

            if (uiManager.OptionsPanel != null)
            {
                uiManager.OptionsPanel.Hide(false, true);
            }

            AUIMainMenuPanel currPanel = uiManager.CurrentPanel;
            if (currPanel != null)
            {
                currPanel.SetOptionsButtonVisible();
            }
        }

        ReInput.ControllerHelper controllers = ReInput.controllers;
        if (controllers != null)
        {
            // Registered on every entry and removed on leaving. Calling it right away applies the
            // navigation mode for the current device without waiting for a change.
            controllers.AddLastActiveControllerChangedDelegate(HandleInputSourceChanged);
            HandleInputSourceChanged(controllers.GetLastActiveController());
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
        if (ReInput.controllers != null)
        {
            ReInput.controllers.RemoveLastActiveControllerChangedDelegate(HandleInputSourceChanged);
        }
        
        base.HandleLeave(nextState);
    }
    
    private void UpdateInput()
    {
        ControllerType inputSource = InputManager.GetLastActiveControllerType();
        // Custom controllers skip the bumper and settings input here, but the escape and start
        // quit input below still runs.
        if (inputSource != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateWorldInput(player);
            UpdateOptionsInput(player);
        }
        UpdateQuitInput();
    }
    
    private void UpdateWorldInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_LB"))
            {
                m_Panel.SelectPrevWorld(true);
            }
            else if (player.GetButtonDown("act_RB"))
            {
                m_Panel.SelectNextWorld(true);
            }
        }

        UpdateCarouselScrollWheel();
    }

    private void UpdateOptionsInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_Settings") || player.GetButtonDown("key_1"))
            {
                GolfManager.PlaySFX(ESFXType.ButtonClick);
                OnOptionsRequested.Invoke();
            }
        }
    }

    private void UpdateQuitInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GolfManager.PlaySFX(ESFXType.ButtonClick);
            OnQuitRequested.Invoke();
        }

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

    public void SetShouldHidePanel(bool set)
    {
        m_ShouldHidePanel = set;
    }

    private void UpdateCarouselScrollWheel()
    {
        float scrollValue = Input.mouseScrollDelta.y;
        // Scroll amounts at or under 0.5 in either direction are ignored. Scrolling down moves to
        // the next world.
        if (Mathf.Abs(scrollValue) > SCROLL_SENSITIVITY)
        {
            if (scrollValue < 0.0f)
            {
                m_Panel.SelectNextWorld(false);
            }
            else
            {
                m_Panel.SelectPrevWorld(false);
            }
        }
    }
    
    private void HandleLevelRequested(LevelData data)
    {
        OnLevelRequested.Invoke(data);
    }

    private void HandleInputSourceChanged(Controller controller)
    {
        if (controller != null)
        {
            // Joystick and keyboard restore panel navigation. Any other device, such as a mouse,
            // clears it.
            if (controller.type == ControllerType.Joystick || controller.type == ControllerType.Keyboard)
            {
                if (m_Panel != null)
                {
                    m_Panel.ResetNavigation();
                }
            }
            else
            {
                if (m_Panel != null)
                {
                    m_Panel.ClearNavigation();
                }
            }
        }
    }
}

public class MenuOptionsState : AGameState
{
    private UIMenuOptionsPanel m_Panel = null;
    private MenuClearSaveState m_ClearSaveState = null;
    private bool m_ShouldHidePanel = true;

    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnOtherGamesRequested = new AEvent();
    public readonly AEvent OnQuitRequested = new AEvent();
    

    public MenuOptionsState() : base(EGameStateID.MenuOptions)
    {
        m_ClearSaveState = new MenuClearSaveState();
        // The clear-save prompt is a child state inside this state's own machine.
        FSM.AddState(m_ClearSaveState);
    }


    protected override void HandleEnter(AState prevState)
    {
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
            // The Rewired scroll axis is used only when Unity reports no mouse wheel movement, so
            // one scroll is not applied twice. Each axis unit moves the contents by 50.
            if (Input.mouseScrollDelta.y == 0.0f)
            {
                Player player = InputManager.GetRewiredPlayer();
                float scrollValue = -player.GetAxis("mouse_Scroll");
                m_Panel.Contents.anchoredPosition += Vector2.up * (scrollValue * 50.0f);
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

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleLevelSelectInputRequested();
        }
    }

    private void UpdateQuitInput()
    {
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
        // Bound each time the prompt opens, relying on the binder to handle repeated binds.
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
        // Saying no resets the child machine and puts selection back on the clear-save button.
        FSM.Reset();
        m_Panel.ResetSelectionToClearSave();
    }
}

public class MenuOtherGamesState : AGameState
{
    private UIOtherGamesPanel m_Panel = null;
    
    public readonly AEvent OnCloseRequested = new AEvent();
    

    public MenuOtherGamesState() : base(EGameStateID.MenuOtherGames) { }


    protected override void HandleEnter(AState prevState)
    {
        // Reads CurrentPanel without a null check. If the panel is missing, the close is raised
        // right away from inside HandleEnter.
        m_Panel = GolfManager.Instance.Menu.UI.CurrentPanel.OtherGamesPanel;
        if (m_Panel != null)
        {
            m_Binder.Bind(m_Panel.OnCloseRequested, HandleCloseRequested);
            m_Panel.Show(false, true);
        }
        else
        {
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

public class MenuQuitConfirmState : AGameState
{
    private UIYesNoPanel m_Panel = null;
    /// <summary>
    /// Input is ignored on the first update after entering, so the press that opened this prompt
    /// cannot also answer it; HandleEnter re-arms the wait on every entry.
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
            // If there is no panel, the prompt answers no right away.
            OnNoRequested.Invoke();
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        // The first update only sets the flag. Input is read from the second update on.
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
        // The level manager is fetched once and cached. The ball is read again on every entry
        // because the current level can change.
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
                // The aim marker is made invalid while the shot plays out, so touch input cannot
                // aim a second launch.
                touchPanel.SetMarkerValid(false);
            }
        }
        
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
        
        // Unbound explicitly as well as in the base leave, so a stale undo click does not reach a
        // state that has ended.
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
        
        // The undo entry records the block the ball starts on, so it has to be built before Launch
        // moves the ball.
        UndoData undoData = new UndoData(m_Ball.CurrentLogicBlock, m_Card);
        m_LevelMgr.SetCurrentExecutedCard(m_Card);
        m_LevelMgr.AddUndo(undoData);
        
        // Bound before Launch, so a queue that finishes immediately is still seen. The handler
        // unbinds itself so each launch reports only once.
        m_Binder.Bind(m_Ball.OnActionQueueFinished, HandleAnimationFinished);
        m_Ball.Launch(m_Card, m_Direction);
    }

    private void HandleAnimationFinished()
    {
        m_Binder.Unbind(m_Ball.OnActionQueueFinished, HandleAnimationFinished);
        
        // The card is removed only after the ball's action queue has finished. The undo path
        // removes it with the other flag instead.
        m_LevelMgr.RemoveCard(m_Card, false);
        
        OnFinished.Invoke();
    }
    
    private void HandleUndoClicked()
    {
        // An undo only goes through when the ball accepts the cancel. Otherwise the launch keeps
        // running and no undo event is raised.
        bool successfullyUndone = m_Ball.CancelExecution();
        if (successfullyUndone)
        {
            m_LevelMgr.RemoveCard(m_Card, true);

            OnUndoRequested.Invoke();
        }
    }
}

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
        // The base leave runs before the tutorial panel is hidden and the undo click unbound here,
        // which is the opposite order from the other states.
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
            if (player.GetButtonDown("act_B") || player.GetButtonDown("act_Undo"))
            {
                HandleUndoClicked();
            }
        }
    }
    
    /// <summary>
    /// Any undo press just ends this state. The undo itself is left to whoever listens to
    /// OnFinished.
    /// </summary>
    private void HandleUndoClicked()
    {
        OnFinished.Invoke();
    }
}

public class PlayMenuTransitionState : AGameState
{
    private static readonly float CAMERA_DURATION = 1.2f;
    /// <summary>
    /// Reset in HandleEnter but not set anywhere in this class.
    /// </summary>
    private bool m_StartedCameraOutro = false;
    private bool m_FinishedTimer = false;
    private float m_Timer = 0.0f;
    
    public readonly AEvent OnFinished = new AEvent();

    public PlayMenuTransitionState() : base(EGameStateID.PlayMenuTransitionState) { }
    
    protected override void HandleEnter(AState prevState)
    {
        GameManager gameMgr = GolfManager.Instance.Game;
        if (gameMgr != null)
        {
            if (gameMgr.Camera != null)
            {
                gameMgr.Camera.SetCameraOutro(GolfManager.Instance.Options.IsReduceMotionOn);
            }
            
            gameMgr.LevelMgr.ClearCards(false);
            
            gameMgr.UI.TopPanel.Hide(false, true);
          
            gameMgr.UI.TutorialPanel.DespawnCurrentWindow();
        }
        
        m_FinishedTimer = false;
        m_StartedCameraOutro = false;
        m_Timer = 0.0f;
        
        // Fade Music
        AudioManager audioManager = GolfManager.Instance.Audio;
        if (audioManager != null)
        {
            audioManager.FadeOutMusic();
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        
        // The check runs before the timer advances, so OnFinished fires on the first update after
        // CAMERA_DURATION is reached. The flag keeps it to one call even though updates continue
        // while the state stays active.
        if (!m_FinishedTimer && m_Timer >= CAMERA_DURATION)
        {
            m_FinishedTimer = true;
            OnFinished.Invoke();
        }
        
        // Time.deltaTime is scaled time, so a changed time scale stretches or shortens the wait.
        m_Timer += Time.deltaTime;
    }
}

public class PlaySelectState : AGameState
{
    private EDirection m_CurrentDirection = EDirection.NE;

    private Card m_CurrentCard = null;
    private LevelManager m_LevelMgr = null;
    private UIHandPanel m_HandPanel = null;
    private UIGameTouchPanel m_TouchPanel = null;
    private OptionsManager m_Options = null;

    public readonly AEvent<Card, EDirection> OnFinished = new AEvent<Card, EDirection>();
    public readonly AEvent OnUndoRequested = new AEvent();


    public PlaySelectState() : base(EGameStateID.PlaySelect) { }

    
    protected override void HandleEnter(AState prevState)
    {
        GameUIManager uiManager = GolfManager.Instance.Game.UI;

        m_HandPanel = uiManager.HandPanel;
        m_Options = GolfManager.Instance.Options;
        
        // Bind to direction events from touch panel
        HandleDirectionSelected(m_CurrentDirection, false);
        m_TouchPanel = uiManager.TouchPanel;
        m_Binder.Bind<EDirection, bool>(m_TouchPanel.OnDirectionChanged, HandleDirectionSelected);
        m_Binder.Bind(m_TouchPanel.OnAimStarted, HandleAimStarted);
        m_Binder.Bind(m_TouchPanel.OnLaunchRequested, HandleLaunchRequested);
        
        // Bind to events from hand panel
        m_Binder.Bind<Card>(m_HandPanel.OnCardClicked, HandleCardClicked);
        
        // Bind to undo events
        m_Binder.Bind(uiManager.TopPanel.OnUndoClicked, HandleUndoClicked);

        // Process card automatic selection on start
        m_LevelMgr = GolfManager.Instance.Game.LevelMgr;
        // A card that is still selected skips the automatic pick. HandleLeave clears it, so
        // normally the first sorted card is picked on each entry.
        if (m_LevelMgr != null && m_CurrentCard == null)
        {
            // Only the very first selection in a level, with no moves made yet, is silent. Later
            // entries play the select sound.
            bool selectSilent = m_LevelMgr.TotalMoveCountInLevel == 0;
            HandleCardClicked(0, selectSilent);
        }

        if (m_TouchPanel != null)
        {
            m_TouchPanel.SetMarkerValid(m_CurrentCard != null);
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        m_CurrentCard = null;
        // The direction is cleared on leave, so after the first play no direction is set until the
        // player picks one, and a launch flashes invalid.
        m_CurrentDirection = EDirection.None;

        base.HandleLeave(nextState);
    }
    
    private void UpdateInput()
    {
        ControllerType lastInputSource = InputManager.GetLastActiveControllerType();
        if (lastInputSource != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateDirectionInput(player, lastInputSource);
            UpdateCardInput(player);
            UpdateUndoInput(player);
            UpdateExecuteInput(player);
        }
    }
    
    private void UpdateDirectionInput(Player player, ControllerType inputSource)
    {
        if (player != null)
        {
            EDirection dir = EDirection.None;
            
            // On a joystick the left stick is read every frame. Other devices use single presses
            // of the direction buttons, with Up mapped to NW and Right to NE on the diagonal grid.
            if (inputSource == ControllerType.Joystick)
            {
                dir = InputManager.GetLStickDirection();
            }
            else if (player.GetButtonDown("act_Up"))
            {
                dir = EDirection.NW;
            }
            else if (player.GetButtonDown("act_Right"))
            {
                dir = EDirection.NE;
            }
            else if (player.GetButtonDown("act_Down"))
            {
                dir = EDirection.SE;
            }
            else if (player.GetButtonDown("act_Left"))
            {
                dir = EDirection.SW;
            }

            if (dir != EDirection.None)
            {
                // With pull controls on, the chosen direction is reversed, for example NE becomes
                // SW.
                HandleDirectionSelected(m_Options.PullControls ? DirectionHelper.GetReverseDirection(dir) : dir);
            }
        }
    }

    private void UpdateCardInput(Player player)
    {
        // Unlike the other input readers, this does not check for a null player.
        if (player.GetButtonDown("act_LB"))
        {
            ChangeCardSelection(-1);
        }
        else if (player.GetButtonDown("act_RB"))
        {
            ChangeCardSelection(+1);
        }
    }

    private void ChangeCardSelection(int offset)
    {
        // With nothing selected, either bumper picks the first card without the select sound.
        if (m_CurrentCard == null)
        {
            HandleCardClicked(0, true);
            return;
        }
        
        if (m_HandPanel != null)
        {
            List<Card> sortedCards = m_HandPanel.SortedCards;
            // Steps through the hand in sorted order and wraps at either end. With 3 cards, going
            // back from index 0 gives 2 and going forward from index 2 gives 0.
            int newIdx = sortedCards.IndexOf(m_CurrentCard) + offset;
            if (newIdx < 0)
            {
                newIdx = sortedCards.Count - 1;
            }
            else if (newIdx >= sortedCards.Count)
            {
                newIdx = 0;
            }
            HandleCardClicked(newIdx, false);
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
    
    private void UpdateExecuteInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_A"))
            {
                HandleLaunchRequested();
            }
        }
    }
    
    private void CheckCardAutoSelect()
    {
        if (m_LevelMgr != null)
        {
            // Auto-select if only one card remains or all remaining cards are identical
            List<Card> hand = m_LevelMgr.CurrentCards;
            if (hand.Count == 1 || CheckIfHandCardsAreIdentical())
            {
                HandleCardClicked(0, false);
            }
        }
    }

    /// <summary>
    /// Returns true when the level manager is missing and when the hand has one card. It returns
    /// false for an empty hand or any null card.
    /// </summary>
    private bool CheckIfHandCardsAreIdentical()
    {
        if (m_LevelMgr != null)
        {
            List<Card> hand = m_LevelMgr.CurrentCards;
            int altLastTurn = hand.Count;
            if (altLastTurn <= 0)
            {
                return false;
            }
            
            Card refCard = hand[0];
            for (int i = 1; i < altLastTurn; i++)
            {
                Card card = hand[i];
                // Cards count as identical when the default sorter compares them as equal, not
                // when they are the same object.
                if (refCard == null  || card == null || !Card.CardSorter.CompareDefault(refCard, card, false).Equals(0))
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    private void HandleCardClicked(int i, bool skipSFX)
    {
        if (m_HandPanel != null)
        {
            List<Card> sortedCards = m_HandPanel.SortedCards;
            if (sortedCards != null && i >= 0 && i < sortedCards.Count)
            {
                Card card = sortedCards[i];
                HandleCardClicked(card, skipSFX);
            }
        }
    }

    private void HandleCardClicked(Card card)
    {
        HandleCardClicked(card, false);
    }

    public void HandleCardClicked(Card card, bool skipSFX)
    {
        // The hand panel is only told when the selection actually changes. The marker is refreshed
        // every time.
        if (card != m_CurrentCard)
        {
            m_CurrentCard = card;
            m_HandPanel.SelectCard(m_CurrentCard, skipSFX);
        }

        if (m_TouchPanel != null)
        {
            m_TouchPanel.SetMarkerValid(m_CurrentCard != null);
        }
    }
    
    private void HandleDirectionSelected(EDirection dir, bool canLaunch = true)
    {
        m_CurrentDirection = dir;

        if (m_LevelMgr != null)
        {
            BallAimVisual aimVisual = m_LevelMgr.CurrentLevel.Ball.AimVisual;

            if (aimVisual != null)
            {
                aimVisual.SetDirection(m_CurrentDirection);
                // The aim visual shows only when launching is allowed and a direction is set.
                aimVisual.SetVisible(canLaunch && dir != EDirection.None);
            }
        }
    }

    private void HandleUndoClicked()
    {
        OnUndoRequested.Invoke();
    }

    private void HandleAimStarted()
    {
    }

    private void HandleLaunchRequested()
    {
        // A launch needs both a card and a direction. Otherwise the hand flashes as invalid and
        // the state stays put.
        if (m_CurrentCard != null && m_CurrentDirection != EDirection.None)
        {
            OnFinished.Invoke(m_CurrentCard, m_CurrentDirection);
            // The vibration fires after OnFinished, so it runs after any listeners to that event.
            GolfManager.Instance.Vibrations.MediumImpact();
        }
        else
        {
            m_HandPanel.FlashInvalid();
        }
    }
}
