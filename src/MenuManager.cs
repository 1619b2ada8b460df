using LSTools;
using UnityEngine;

/// <summary>
/// Menu scene controller: owns the menu UI and the menu flow, and passes the flow's quit request
/// on to the GolfManager. Should be registered in the menu scene.
/// </summary>
public class MenuManager : ASceneManager
{
    #region Attributes

    [SerializeField]
    private MenuUIManager m_UI = null;
    public MenuUIManager UI { get { return m_UI; } }

    [SerializeField]
    private MenuFlow m_Flow = null;
    public MenuFlow Flow { get { return m_Flow; } }

    [SerializeField]
    private AudioManager m_Audio = null;

    public readonly AEvent OnQuitRequested = new AEvent();
    private readonly AEventBinder m_Binder = new AEventBinder();

    #endregion Attributes
    #region Unity Runtime

    /// <summary>
    /// Registers in Awake so the GolfManager starts and this manager initializes before other scene
    /// objects' Start.
    /// </summary>
    private void Awake()
    {
        GolfManager.Instance.RegisterMenu(this);
    }

    private void OnDestroy()
    {
        Uninitialize();
    }

    #endregion
    #region ASceneManager

    protected override void HandleInitialization()
    {
        GolfManager.Instance.RegisterAudio(m_Audio);

        // The UI comes first because the flow reads its current panel while setting up its states.
        AddModule(m_UI);

        if (m_Flow != null)
        {
            m_Binder.Bind(m_Flow.OnQuitRequested, HandleQuitRequested);
        }
        AddModule(m_Flow);
    }

    protected override void HandleUninitialization()
    {
        m_Binder.Unbind();
    }

    #endregion
    #region Events

    private void HandleQuitRequested()
    {
        OnQuitRequested.Invoke();
    }

    #endregion
}
