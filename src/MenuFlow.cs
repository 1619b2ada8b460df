/*
 * Runs the main menu as a state machine over level select, options, other games, quit confirmation
 * and a transition state. Two binders split the work. m_Binder holds the long-lived main-menu
 * panel bindings. m_StateBinder holds only the active state's events and is cleared on every
 * switch. Entering the game or credits goes through the transition state, whose finish tears the
 * menu down and loads the next scene. Coming back calls HandleTransitionFromGame or
 * HandleTransitionFromCredits, which play the transition in reverse before reopening level select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LSTools;
using Rewired;

/// <summary>
/// Drives the high-level menu.
/// Owns the states for level select and game transition.
/// </summary>
public class MenuFlow : AFSMModule
{
    public readonly AEvent OnQuitRequested = new AEvent();

    MenuGameTransitionState m_GameTransitionState;
    MenuLevelSelectState m_LevelSelectState;
    MenuOptionsState m_OptionsState;
    MenuOtherGamesState m_OtherGamesState;
    MenuQuitConfirmState m_QuitConfirmState;
    /// <summary>
    /// Cleared at the start of each state switch, so handlers of a previously active state never
    /// fire.
    /// </summary>
    readonly AEventBinder m_StateBinder = new AEventBinder();

    /// <summary>
    /// The level to open once the game scene loads; it is also set on return from the game and
    /// cleared when heading to credits.
    /// </summary>
    public LevelData TargetLevel { get; private set; }

    protected override void HandleInitialization()
    {
        base.HandleInitialization();

        InitializeStates();

        // Level select is the first state entered once all states are registered.
        ShowLevelSelect();
    }

    protected override void Update()
    {
        base.Update();

        UpdateInput();
    }

    protected override void HandleUninitialization()
    {
        // State bindings are released before the base module shuts down.
        m_StateBinder.Unbind();
        base.HandleUninitialization();
    }

    /// <summary>
    /// Registers all states with the FSM.
    /// </summary>
    void InitializeStates()
    {
        m_LevelSelectState = new MenuLevelSelectState();
        FSM.AddState( m_LevelSelectState );

        m_OptionsState = new MenuOptionsState();
        FSM.AddState( m_OptionsState );

        m_OtherGamesState = new MenuOtherGamesState();
        FSM.AddState( m_OtherGamesState );

        m_GameTransitionState = new MenuGameTransitionState();
        FSM.AddState( m_GameTransitionState );

        m_QuitConfirmState = new MenuQuitConfirmState();
        FSM.AddState( m_QuitConfirmState );

        // Main-menu panel buttons are bound once through m_Binder and stay bound across state
        // changes; only the horizontal panel variant also offers achievements and quit.
        AUIMainMenuPanel mainMenuPanel = GolfManager.Instance.Menu.UI.CurrentPanel;
        if ( mainMenuPanel != null )
        {
            m_Binder.Bind( mainMenuPanel.OnLevelSelectRequested, ShowLevelSelect );
            m_Binder.Bind( mainMenuPanel.OnOptionsRequested, ShowOptions );
            m_Binder.Bind( mainMenuPanel.OnCreditsRequested, ShowCredits );

            m_Binder.Bind( mainMenuPanel.OnOtherGamesRequested, HandleOtherGamesRequested );

            UIMainMenuHorizontalPanel horizontalPanel = mainMenuPanel as UIMainMenuHorizontalPanel;
            if ( horizontalPanel != null )
            {
                m_Binder.Bind( horizontalPanel.OnAchievementMenuRequested, HandleAchievementMenuRequested );
                m_Binder.Bind( horizontalPanel.OnQuitRequested, HandleQuitPopupRequested );
            }
        }
    }

    void UpdateInput()
    {
        // The credits and achievement shortcuts are polled on every update whatever the current
        // state; custom controllers are ignored.
        if ( InputManager.GetLastActiveControllerType() != ControllerType.Custom )
        {
           Player player = InputManager.GetRewiredPlayer();
           UpdateCreditsInput( player );       
           UpdateAchievementMenuInput ( player );
        }
    }

    void UpdateCreditsInput( Player player )
    {
       if ( player != null )
       {
           // Either act_Y or key_2 opens credits; the click sound is played here because
           // ShowCredits plays none.
           if ( player.GetButtonDown ( "act_Y" ) || player.GetButtonDown( "key_2" ) )
           {
               GolfManager.PlaySFX( ESFXType.ButtonClick );
               ShowCredits();
           }
       }
    }
    void UpdateAchievementMenuInput ( Player player )
    {
        if ( player != null )
        {
            if ( player.GetButtonDown ( "act_Select" ) || player.GetButtonDown( "key_3" ) )
            {
				GolfManager.PlaySFX( ESFXType.ButtonClick );
                HandleAchievementMenuRequested();
            }
        }
    }

    void ShowLevelSelect()
    {
        m_StateBinder.Unbind();
        m_StateBinder.Bind<LevelData>( m_LevelSelectState.OnLevelRequested, HandleLevelRequested );
        m_StateBinder.Bind( m_LevelSelectState.OnOptionsRequested, ShowOptions );
        m_StateBinder.Bind( m_LevelSelectState.OnQuitRequested, HandleQuitPopupRequested );
        FSM.TransitionTo( m_LevelSelectState );
    }

    void ShowOptions()
    {
        m_StateBinder.Unbind();
        m_StateBinder.Bind( m_OptionsState.OnLevelSelectRequested, ShowLevelSelect );
        m_StateBinder.Bind( m_OptionsState.OnQuitRequested, HandleQuitPopupRequested );
        FSM.TransitionTo( m_OptionsState );
    }

    void ShowCredits()
    {
        // No target level is kept when leaving for credits.
        TargetLevel = null;

        m_StateBinder.Unbind();
        ShowTransition( true, HandleTransitionToCreditsFinished, CreditsUIManager.TRANSITION_COLOR );

    }

    void HandleAchievementMenuRequested()
    {
        GolfManager.Instance.Achievements.ShowUI();
    }

    void HandleOtherGamesRequested()
    {
        m_StateBinder.Unbind();

        // Closing returns to where the request came from: to options if opened from there,
        // otherwise to level select.
        if ( FSM.CurrentStateId == (int) EGameStateID.MenuOptions )
        {
            m_StateBinder.Bind( m_OtherGamesState.OnCloseRequested, ShowOptions );
        }
        else
        {
            m_StateBinder.Bind( m_OtherGamesState.OnCloseRequested, ShowLevelSelect );
        }


        FSM.TransitionTo( m_OtherGamesState );
    }

    void HandleQuitPopupRequested()
    {
        m_StateBinder.Unbind();
        m_StateBinder.Bind( m_QuitConfirmState.OnYesRequested, HandleQuitGameRequested );

        // No returns to the state the popup was opened from, using the same options check as other
        // games; yes raises OnQuitRequested.
        if ( FSM.CurrentStateId == (int) EGameStateID.MenuOptions )
        {
            m_StateBinder.Bind( m_QuitConfirmState.OnNoRequested, ShowOptions );
        }
        else
        {
            m_StateBinder.Bind( m_QuitConfirmState.OnNoRequested, ShowLevelSelect );
        }
        FSM.TransitionTo( m_QuitConfirmState );
    }
    
    void HandleQuitGameRequested()
    {
        OnQuitRequested.Invoke();
    }

    public void HandleTransitionFromGame( LevelData data )
    {
        TargetLevel = data;
        // Level select is entered first and the reverse transition then runs from it.
        // ShowTransition clears the state binder, so level select's bindings are made again when
        // the transition finishes.
        ShowLevelSelect();
        ShowTransition( false, HandleTransitionFromGameFinished );
    }

    void HandleTransitionFromGameFinished( )
    {
        ShowLevelSelect();
        // Both hide flags are set true only after level select is entered again; ShowTransition
        // resets them to false for the next transition.
        m_LevelSelectState.SetShouldHidePanel( true );
        m_OptionsState.SetShouldHidePanel( true );
    }

    /// <summary>
    /// Shows the transition, then handles entering the game.
    /// </summary>
    void HandleLevelRequested( LevelData data )
    {
        TargetLevel = data;
        ShowTransition( true, HandleTransitionToGameFinished );
    }

    /// <summary>
    /// Shows the transition using the given panel color.
    /// </summary>
    void ShowTransition( bool isShowing, System.Action callback, Color col )
    {
        // The color is applied after the other overload has already moved into the transition
        // state.
        ShowTransition( isShowing, callback );
        m_GameTransitionState.SetPanelColor( col );
    }

    /// <summary>
    /// Enters the transition state, invoking the callback once it finishes.
    /// </summary>
    void ShowTransition( bool isShowing, System.Action callback )
    {
        // Only the callback stays bound, so no other state's handler runs while the transition
        // plays.
        m_StateBinder.Unbind();
        m_StateBinder.Bind( m_GameTransitionState.OnFinished, callback );

        m_LevelSelectState.SetShouldHidePanel( false );
        m_OptionsState.SetShouldHidePanel( false );
        m_GameTransitionState.SetShow( isShowing );
        FSM.TransitionTo( m_GameTransitionState );
    }

    void HandleTransitionToGameFinished()
    {
        // Both binders are cleared and the FSM is reset before the scene load, so no menu handler
        // fires during or after the switch.
        m_Binder.Unbind();
        m_StateBinder.Unbind();
        FSM.Reset();
        SceneManager.sceneLoaded += HandleGameSceneLoaded;
        SceneManager.LoadSceneAsync( "game" );
    }

    /// <summary>
    /// Starts loading the selected level once the game scene has finished loading.
    /// </summary>
    void HandleGameSceneLoaded( Scene scene, LoadSceneMode mode )
    {
        // sceneLoaded fires for every loaded scene, so the handler stays subscribed until the
        // scene named game arrives; it then hands TargetLevel to the game flow with the from-main
        // flag set.
        if ( scene.name == "game")
        {
            SceneManager.sceneLoaded -= HandleGameSceneLoaded;
            GolfManager.Instance.Game.Flow.LoadLevel( TargetLevel, false, true );
            // intentionally no call to Uninitialize as it doesn't work to reuse modules
        }
    }

    /// <summary>
    /// Same teardown as entering the game, but nothing listens for the credits scene to finish
    /// loading.
    /// </summary>
    void HandleTransitionToCreditsFinished()
    {
        m_Binder.Unbind();
        m_StateBinder.Unbind();
        FSM.Reset();
        SceneManager.LoadSceneAsync( "credits" );
    }

    public void HandleTransitionFromCredits()
    {
        ShowLevelSelect();
        // Mirrors the return from the game using the credits color; TargetLevel is left unchanged.
        ShowTransition( false, HandleTransitionFromCreditsFinished, CreditsUIManager.TRANSITION_COLOR );
    }

    void HandleTransitionFromCreditsFinished()
    {
        ShowLevelSelect();
        m_LevelSelectState.SetShouldHidePanel( true );
        m_OptionsState.SetShouldHidePanel( true );
    }
}
