using UnityEngine;
using UnityEngine.SceneManagement;
using LSTools;

/// <summary>
/// AGameState implementation for an "Unload" state.
/// This state notifies the LevelManager to unload the current level.
/// </summary>
public class UnloadState : AGameState
{
    #region Attributes

    public readonly AEvent OnUnloadFinished = new AEvent();
    
    private bool m_IsReloading = false;
    
    #endregion Attributes

    #region AGameState
    
    public UnloadState() : base(EGameStateID.Unload)
    { }

    /// <summary>
    /// Unloads and raises OnUnloadFinished in the same call, so listeners may leave this state
    /// during HandleEnter.
    /// </summary>
    protected override void HandleEnter(AState prevState)
    {
        GameManager gm = GolfManager.Instance.Game;
        if (gm != null)
        {
            // unload level and despawn windows in any case
            LevelManager lvlMgr = GolfManager.Instance.Game.LevelMgr;
            if (lvlMgr != null)
            {
                // The reload flag comes from SetReloading and stays set until it is changed, so it
                // should be set before each entry.
                lvlMgr.UnloadLevel(m_IsReloading, false);
            }
            gm.UI.TutorialPanel.DespawnCurrentWindow();
        }
        
        OnUnloadFinished.Invoke();
    }

    protected override void HandleLeave(AState nextState)
    {
        // nothing to do
    }

    #endregion AGameState

    #region Methods

    /// <summary>
    /// Must be called before entering this state for the flag to be used in the unload.
    /// </summary>
    public void SetReloading(bool isReloading)
    {
        m_IsReloading = isReloading;
    }
    
    #endregion
}
