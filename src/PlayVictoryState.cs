/*
 * Game state shown after a level is won. On enter it records the completion in the save data,
 * checks achievements, despawns any tutorial window and clears the cards. A timer then drives two
 * steps: after the confetti time it starts the camera outro, plus world-end confetti when there is
 * no next level, and after the camera time it finishes the level. Finishing requests the next
 * level, goes to level select, or shows the victory panel. Panel buttons hide the panel and raise
 * the matching public event once hiding is done. m_PanelBinder holds every panel subscription and
 * is cleared on hide and on leave.
 */
using UnityEngine;
using LSTools;

/// <summary>
/// The PlayVictoryState is the GameState where the player is rewarded for completing the level.
/// From here, new achievements and other rewards are announced to the player.
/// </summary>
public class PlayVictoryState : AGameState
{
    #region Attributes

    /// <summary>
    /// Filled in HandleEnter for the level that was just completed.
    /// </summary>
    private LevelManager m_LevelMgr = null;
    private GameUIManager m_UI = null;
    private UIVictoryPanel m_Panel = null;

    private LevelData m_CurrentLevel = null;
    private LevelData m_NextLevelData = null;

    /// <summary>
    /// One-shot flags so the outro and the finish each run once per entry into this state.
    /// </summary>
    private bool m_StartedCameraOutro = false;
    private bool m_FinishedTimer = false;
    private float m_Timer= 0;

    /// <summary>
    /// Timeline in seconds: the outro starts at 1.0 and the level finishes at 1.0 + 1.4 = 2.4.
    /// </summary>
    private const float CONFETTI_DURATION = 1f;
    private const float CAMERA_DURATION = 1.4f;
    
    /// <summary>
    /// Raised for the owning game flow, which decides the actual transition.
    /// </summary>
    public readonly AEvent OnNextLevelRequested = new AEvent();
    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnNextWorldRequested = new AEvent();
    public readonly AEvent OnCreditsRequested = new AEvent();
    
    private readonly AEventBinder m_PanelBinder = new AEventBinder();
    
    #endregion //Attributes

    #region AGameState

    public PlayVictoryState() : base(EGameStateID.PlayVictoryState)
    {
    }

    protected override void HandleEnter(AState prevState)
    {
        // Forgets any level picked during an earlier visit to this state.
        m_NextLevelData = null;

        GolfManager mgr = GolfManager.Instance;
        if (mgr != null)
        {
            m_LevelMgr = mgr.Game.LevelMgr;
            m_CurrentLevel = m_LevelMgr.CurrentLevel.Data;
            
            // Passes the current undo stack count along with the level before any achievement
            // check.
            mgr.Save.SetLevelCompleted(m_CurrentLevel, m_LevelMgr.CurrentUndoStack.Count);

            CheckAchievements();

            m_UI = mgr.Game.UI;
            if (m_UI != null)
            {
                m_Panel = m_UI.VictoryPanel;
                
                // despawn the tutorial window if it's being shown
                m_UI.TutorialPanel.DespawnCurrentWindow();
            }

            m_LevelMgr.ClearCards(false);
        }

        // Timer state is reset on every entry, so re-entering replays the full timeline.
        m_FinishedTimer = false;
        m_StartedCameraOutro = false;
        m_Timer = 0f;
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();

        if (!m_StartedCameraOutro && m_Timer >= CONFETTI_DURATION)
        {
            m_StartedCameraOutro = true;
            
            // No next level means the world is finished, so the world-end confetti is added to the
            // outro.
            if (!CheckNextLevel())
            {
                StartWorldEndAnimation();
            }

            // reset stuff
            GameManager gm = GolfManager.Instance.Game;
            if (gm != null && gm.Camera != null)
            {
                gm.Camera.SetCameraOutro(GolfManager.Instance.Options.IsReduceMotionOn);
            }
        }

        // The timer is increased after these checks, so the finish runs on the first frame whose
        // start time is at or past 2.4 s.
        if (m_Timer >= CONFETTI_DURATION + CAMERA_DURATION && !m_FinishedTimer)
        {
            m_FinishedTimer = true;
            FinishLevel();
        }
        
        // Escape skips straight to level select, but only when there is no next level to load.
        if (Input.GetKeyDown(KeyCode.Escape) && !CheckNextLevel())
        {
            HandleLevelSelectRequested();
        }

        m_Timer += Time.deltaTime;
    }

    protected override void HandleLeave(AState nextState)
    {
        // Drops panel and OnHidden bindings, so a hide still in progress cannot raise an event
        // after the state has changed.
        m_PanelBinder.Unbind();

        base.HandleLeave(nextState);
    }

    #endregion AGameState

    #region Methods

    private void StartWorldEndAnimation()
    {
        //activate world conf
        m_UI.TopPanel.Hide(false, true);
        // Hides the top and hand panels so they do not overlap the world-end celebration.
        m_UI.HandPanel.Hide(false, true);

        GameManager gm = GolfManager.Instance.Game;
        if (gm != null && gm.Camera != null)
        {
            // Stopping before playing restarts the world-end confetti even if it is already
            // running.
            gm.Camera.StopWorldEndConfetti();
            gm.Camera.PlayWorldEndConfetti();
        }
    }


    private void FinishLevel()
    {
        // With no next level, the level's SkipWorldCompleteScreen flag chooses between going
        // straight to level select and showing the victory panel.
        if (CheckNextLevel())
        {
            OnNextLevelRequested.Invoke();
        }
        else
        {
            if (m_CurrentLevel.SkipWorldCompleteScreen)
            {
                HandleLevelSelectRequested();
            }
            else
            {
                ShowVictoryPanel();
            }
        }
    }

    private void CheckAchievements()
    {
        AchievementManager achiMgr = GolfManager.Instance.Achievements;
        if (achiMgr != null && m_CurrentLevel != null)
        {
            // The world base completion check runs for any level that has a parent world. The
            // bonus check runs only for bonus levels, and the secret unlock does not depend on the
            // world.
            if (m_CurrentLevel.ParentWorld != null)
            {
                WorldData world = m_CurrentLevel.ParentWorld;
                achiMgr.CheckWorldBaseCompletionAchievement(world);
                
                // check secondary achievements
                if (world.BonusLevels.Contains(m_CurrentLevel))
                {
                    achiMgr.CheckBonusLevelCompletionAchievements(m_LevelMgr.LevelSelectData);
                }
            }

            // unlock secret achievements
            if (m_CurrentLevel.UnlockAchievementAfterCompletion)
            {
                achiMgr.UnlockAchievement(m_CurrentLevel.UnlockAchievementName);
            }
        }
    }

    /// <summary>
    /// Returns whether there is a next level in the level list to load.
    /// </summary>
    /// <returns></returns>
    private bool CheckNextLevel()
    {
        // A base level with no next base level falls through to the bonus check, which can only
        // succeed if the level is also listed among the bonus levels.
        if (m_CurrentLevel != null && m_CurrentLevel.ParentWorld != null)
        {
            WorldData world = m_CurrentLevel.ParentWorld;
            
            // check base levels
            if (world.BaseLevels.Contains(m_CurrentLevel))
            {
                //comprobar si hay otro nivel en esta lista
                LevelData next = m_LevelMgr.GetNextBaseLevel();
                if (next != null) return true; //if there is a next level, we're not going to continue with the victory
            }
            
            // check secondary levels
            if (world.BonusLevels.Contains(m_CurrentLevel))
            {
                // Bonus levels use GetNextLevel rather than GetNextBaseLevel.
                LevelData next = m_LevelMgr.GetNextLevel();
                return next != null; //if there is a next level, we're not going to continue with the victory
            }
        }

        return false;
    }

    private bool IsBaseSetLevel(LevelData data)
    {
        // True only for a level listed in its own world's base levels.
        return data != null && data.ParentWorld != null
                           && data.ParentWorld.BaseLevels.Contains(data);
    }

    private void ShowVictoryPanel()
    {
        if (m_Panel != null)
        {
            // Resets element visibility before the button groups are configured for this level.
            m_Panel.ResetElementVisibility();

            // enable the expanded level info window if it's a set level
            if (m_CurrentLevel != null 
             && IsBaseSetLevel(m_CurrentLevel) 
             && m_CurrentLevel.ParentWorld != null)
            {
                m_Panel.EnableSecondaryButtonGroup(m_CurrentLevel.ParentWorld.BonusLevels);
            }
            else
            {
                m_Panel.DisableSecondaryButtonGroup();
            }
            
            // Bindings are added each time the panel is shown and removed by HideVictoryPanel or
            // HandleLeave.
            m_PanelBinder.Bind<LevelData>(m_Panel.OnLevelRequested, HandleLevelRequested);
            m_PanelBinder.Bind(m_Panel.OnLevelSelectRequested, HandleLevelSelectRequested);
            m_PanelBinder.Bind(m_Panel.OnNextWorldRequested, HandleNextWorldRequested);
            m_PanelBinder.Bind(m_Panel.OnCreditsRequested, HandleCreditsRequested);
            
            // show next world button only if there is a next world
            WorldData world = m_CurrentLevel.ParentWorld;
            if (world != null)
            {
                // The next world button is shown only when the level manager returns a next world.
                m_Panel.UpdateMainButtonVisibility(m_LevelMgr.GetNextWorld(world) != null);
            }
            
            m_Panel.Show(false, true);
            
            AudioManager audio = GolfManager.Instance.Audio;
            if (audio != null && audio.MusicPlayer != null)
            {
                // Fades out the music once the panel appears, if a music player is present.
                audio.MusicPlayer.FadeOut();
            }
        }
    }

    private void HideVictoryPanel(System.Action<AUIBehaviour> callback)
    {
        // Unbinds all panel listeners first, so the only binding left afterwards is the OnHidden
        // callback added below.
        m_PanelBinder.Unbind();
        
        m_Panel.Hide(false, true);
        
        // pause world conf if it's going
        GameManager gm = GolfManager.Instance.Game;
        if (gm != null && gm.Camera != null)
        {
            gm.Camera.PauseWorldEndConfetti();
        }
        
        //if panel is still visible, wait with callback
        if (m_Panel.IsVisible)
        {
            m_PanelBinder.Bind<AUIBehaviour>(m_Panel.OnHidden, callback);
        }
        else
        {
            callback(m_Panel);
        }
    }
    
    #endregion Methods

    #region Events

    private void HandleLevelRequested(LevelData data)
    {
        // Stored so the deferred hide callback can pass this level on.
        m_NextLevelData = data;
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);
        HideVictoryPanel(HandleLevelFadeFinished);
    }

    private void HandleLevelFadeFinished(AUIBehaviour panel)
    {
        OnLevelRequested.Invoke(m_NextLevelData);
    }
    
    private void HandleLevelSelectRequested()
    {
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);
        HideVictoryPanel(HandleLevelSelectFadeFinished);
    }

    private void HandleLevelSelectFadeFinished(AUIBehaviour panel)
    {
        OnLevelSelectRequested.Invoke();
    }
    
    private void HandleNextWorldRequested()
    {
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);
        HideVictoryPanel(HandleNextWorldFadeFinished);
    }
    
    private void HandleNextWorldFadeFinished(AUIBehaviour panel)
    {
        OnNextWorldRequested.Invoke();
    }

    private void HandleCreditsRequested()
    {
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);
        HideVictoryPanel(HandleCreditsFadeFinished);
    }

    private void HandleCreditsFadeFinished(AUIBehaviour panel)
    {
        OnCreditsRequested.Invoke();
    }

    #endregion Events
}
