using UnityEngine;
using UnityEngine.SceneManagement;
using LSTools;

/// <summary>
/// Drives the high level gameplay flow.
/// Owns gameplay states and handles transitions between them.
/// </summary>
public class GameFlow : AFSMModule
{
    public AEvent OnLoadFinished = new AEvent();
    public AEvent OnUnloadFinished = new AEvent();

    /// <summary>
    /// The last level given; ReloadLevel and the return to level select both reuse it.
    /// </summary>
    LevelData m_LevelData;

    LoadState m_LoadState;
    GameplayState m_GameplayState;
    UnloadState m_UnloadState;

    protected override void HandleInitialization()
    {
        base.HandleInitialization();

        m_LoadState = new LoadState();
        FSM.AddState( m_LoadState );

        m_GameplayState = new GameplayState();
        FSM.AddState( m_GameplayState );

        m_UnloadState = new UnloadState();
        FSM.AddState( m_UnloadState );
    }

    /// <summary>
    /// Replaces target level data without loading anything.
    /// </summary>
    public void SetLevelData( LevelData data )
    {
        m_LevelData = data;
    }

    /// <summary>
    /// Reloads the current level, showing the restart animation.
    /// </summary>
    public void ReloadLevel()
    {
        // A null argument keeps the stored level data, so this reloads whatever was loaded last.
        LoadLevel( m_LevelData, true, false );
    }

    /// <summary>
    /// Loads the given level, unloading the current one if one is active.
    /// </summary>
    public void LoadLevel( LevelData data, bool isRestarting, bool isFromMain )
    {
        // Only a level that is in play is unloaded first; loading from idle goes straight to
        // LoadState.
        if ( FSM.GetCurrentState() == m_GameplayState )
        {
            UnloadLevel( isRestarting );
        }

        // Null keeps the previous level, which is how ReloadLevel reuses it.
        if ( data != null )
        {
            SetLevelData( data );
        }

        m_LoadState.SetLevelData( m_LevelData, isRestarting, isFromMain );

        // Bound before the transition because LoadState raises OnLoadFinished synchronously from
        // its HandleEnter.
        m_Binder.Bind( m_LoadState.OnLoadFinished, HandleLoadFinished );
        FSM.TransitionTo( m_LoadState );
    }

    /// <summary>
    /// Subscribes gameplay events and transitions to the main gameplay state.
    /// </summary>
    void HandleLoadFinished()
    {
        // One-shot subscription, so the next load does not call this handler twice.
        m_Binder.Unbind( m_LoadState.OnLoadFinished, HandleLoadFinished );

        m_Binder.Bind( m_GameplayState.OnRestartRequested, ReloadLevel );
        m_Binder.Bind( m_GameplayState.OnNextLevelRequested, HandleNextLevelRequested );
        m_Binder.Bind<LevelData>( m_GameplayState.OnLevelRequested, HandleLevelRequested );
        m_Binder.Bind( m_GameplayState.OnNextWorldRequested, HandleNextWorldRequested );
        m_Binder.Bind( m_GameplayState.OnLevelSelectRequested, HandleLevelSelectRequested );
        // Credits is bound here but never unbound in UnloadLevel, so each load adds one more
        // binding unless the binder drops duplicates.
        m_Binder.Bind( m_GameplayState.OnCreditsRequested, HandleCreditsRequested );

        FSM.TransitionTo( m_GameplayState );

        OnLoadFinished.Invoke();

    }
    /// <summary>
    /// Unloads the current level and resets the FSM back to idle.
    /// </summary>
    public void UnloadLevel( bool isReloading )
    {
        m_UnloadState.SetReloading( isReloading );

        m_Binder.Unbind( m_GameplayState.OnRestartRequested, ReloadLevel );
        m_Binder.Unbind( m_GameplayState.OnNextLevelRequested, HandleNextLevelRequested );
        m_Binder.Unbind<LevelData>( m_GameplayState.OnLevelRequested, HandleLevelRequested );
        m_Binder.Unbind( m_GameplayState.OnNextWorldRequested, HandleNextWorldRequested );
        m_Binder.Unbind( m_GameplayState.OnLevelSelectRequested, HandleLevelSelectRequested );

        m_Binder.Bind( m_UnloadState.OnUnloadFinished, HandleUnloadFinished );

        FSM.TransitionTo( m_UnloadState );
    }

    void HandleUnloadFinished()
    {
        m_Binder.Unbind( m_UnloadState.OnUnloadFinished, HandleUnloadFinished );

        // Returns the FSM to idle so the next LoadLevel does not see GameplayState as current and
        // skips the unload.
        FSM.Reset();

        OnUnloadFinished.Invoke();
    }

    /// <summary>
    /// Loads the next level in the current world.
    /// </summary>
    void HandleNextLevelRequested()
    {
        LevelData lvlData = GolfManager.Instance.Game.LevelMgr.GetNextLevel();
        LoadLevel( lvlData, false, false );
    }

    /// <summary>
    /// Loads the level info provided by the given data.
    /// </summary>
    void HandleLevelRequested( LevelData data )
    {
        LoadLevel( data, false, false );
    }

    /// <summary>
    /// Navigates to the first level of the next world.
    /// </summary>
    void HandleNextWorldRequested()
    {
        LevelManager lvlMgr = GolfManager.Instance.Game.LevelMgr;

        if ( lvlMgr != null )
        {
            Level lvl = GolfManager.Instance.Game.LevelMgr.CurrentLevel;
            if ( lvl != null && lvl.Data != null )
            {
                WorldData worldData = lvl.Data.ParentWorld;
                if ( worldData != null )
                {
                    WorldData nextWorldData = lvlMgr.GetNextWorld( worldData );
                    // Nothing happens when there is no next world or it holds no levels.
                    if ( nextWorldData != null && nextWorldData.Levels.Count > 0 )
                    {
                        LoadLevel( nextWorldData.Levels[ 0 ], false, false );
                    }
                }
            }
        }
    }

    void HandleLevelSelectRequested()
    {
        // Subscribed before the load starts, and removed on the first scene loaded, so it runs
        // once.
        SceneManager.sceneLoaded += HandleMenuSceneLoaded;
        SceneManager.LoadSceneAsync( "menu" );
    }

    void HandleMenuSceneLoaded( Scene scene, LoadSceneMode mode )
    {
        SceneManager.sceneLoaded -= HandleMenuSceneLoaded;
        // Passes the level just played so the menu can start from it.
        GolfManager.Instance.Menu.Flow.HandleTransitionFromGame( m_LevelData );
    }

    void HandleCreditsRequested()
    {
        // The module is torn down before leaving, because the credits scene does not come back to
        // it.
        Uninitialize();
        SceneManager.LoadSceneAsync( "credits" );
    }
}
