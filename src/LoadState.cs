/*
 * Prepares a level on entering. The level manager loads the level stored by SetLevelData, then the
 * camera intro, tutorial window, world music and the save's last-played name are all set from that
 * data. SetLevelData must be called before each transition into this state. OnLoadFinished is
 * raised at the end of every entry, even when no game or level manager exists, so a listener can
 * leave this state from inside the enter call.
 */
using UnityEngine;
using LSTools;

/// <summary>
/// Loads level data, UI, and audio.
/// </summary>
public class LoadState : AGameState
{
    public AEvent OnLoadFinished = new AEvent();

    bool m_IsRestarting = false;
    bool m_IsFromMain = false;

    LevelData m_LevelData = null;

    public LoadState()
    : base( EGameStateID.Load )
    { }

    protected override void HandleEnter( AState prevState )
    {
        GolfManager gfMgr = GolfManager.Instance;
        GameManager gameMgr = gfMgr.Game;
        if ( gameMgr != null )
        {
            LevelManager lvlMgr = gameMgr.LevelMgr;

            if ( lvlMgr != null )
            {
                // The restart flag goes to both loading and the camera intro; the intro also gets
                // the from-main flag and the reduce-motion option.
                lvlMgr.LoadLevel( m_LevelData, m_IsRestarting );

                if ( gameMgr.Camera != null )
                {
                    gameMgr.Camera.SetCameraIntro(
                                                   m_LevelData,
                                                   m_IsFromMain,
                                                   m_IsRestarting,
                                                   gfMgr.Options.IsReduceMotionOn
                                                 );
                }

                gameMgr.UI.TutorialPanel.RequestWindowSpawn( m_LevelData.TutorialWindow );

                // Music changes only when the level belongs to a world.
                if ( m_LevelData.ParentWorld != null )
                {
                    AudioManager audioMgr = gfMgr.Audio;
                    if ( audioMgr != null && audioMgr.MusicPlayer != null )
                    {
                        audioMgr.MusicPlayer.PlayClip( m_LevelData.ParentWorld.BGMusic );
                    }
                }

                gfMgr.Save.LastPlayedLevel = m_LevelData.GetDisplayName( );

            }
        }

        OnLoadFinished.Invoke();
    }

    /// <summary>
    /// This override is empty, so the base unbind of m_Binder does not run when leaving this state.
    /// </summary>
    protected override void HandleLeave( AState nextState )
    { }

    /// <summary>
    /// Sets the level data to use when loading.
    /// </summary>
    public void SetLevelData( LevelData data, bool isRestarting, bool isFromMain )
    {
        m_LevelData = data;
        m_IsRestarting = isRestarting;
        m_IsFromMain = isFromMain;
    }
}
