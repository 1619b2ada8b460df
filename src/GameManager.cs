using UnityEngine;
using LSTools;

/// <summary>
/// Implementation of a ASceneManager which manages every gameplay aspect
/// (Level Grid, cards, characters, etc). It handles opening and closing of a level,
/// victory and reloading. Should be registered in each gameplay scene.
/// </summary>
public class GameManager : ASceneManager
{
    #region Attributes

    [SerializeField]
    private LevelManager m_LevelMgr = null;
    public LevelManager LevelMgr { get { return m_LevelMgr; } }

    [SerializeField]
    private GameFlow m_Flow = null;
    public GameFlow Flow { get { return m_Flow; } }
    
    [SerializeField]
    private CameraController m_Camera = null;
    public CameraController Camera { get { return m_Camera; } }
    
    [SerializeField]
    private GameUIManager m_UI = null;
    public GameUIManager UI { get { return m_UI; } }
    
    [SerializeField]
    private AudioManager m_Audio = null;

    #endregion Attributes
    #region Unity Runtime

    /// <summary>
    /// Registers in Awake so the GolfManager starts and this manager initializes before other scene
    /// objects' Start.
    /// </summary>
    private void Awake()
    {
        GolfManager.Instance.RegisterGame(this);
    }
    private void OnDestroy()
    {
        Uninitialize();
    }

    #endregion
    #region ASceneManager
    
    // you might be wondering why you shouldn't just use registered managers here to add modules,
    // but the thing is that each manager should handle its own addition vs. registration

    protected override void HandleInitialization()
    {
        // Audio is registered with the GolfManager, not added as a module, so the GolfManager owns
        // its lifetime across scenes.
        GolfManager.Instance.RegisterAudio(m_Audio);
        
        // Modules initialize in this order; the level manager comes first because the UI, flow and
        // camera may read it.
        AddModule(m_LevelMgr);
        AddModule(m_UI);
        AddModule(m_Flow);
        AddModule(m_Camera);
    }

    protected override void HandleUninitialization()
    {
        // nothing to do      
    }
    
    #endregion
}
