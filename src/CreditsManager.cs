/*
 * Scene controller for the credits screen. On Awake it registers with GolfManager. On
 * initialization it registers its audio manager, binds the UI's level and back events, and adds
 * the UI as a module. Those events load the game or menu scene asynchronously and, once it is
 * loaded, hand control to that scene's flow.
 */
using LSTools;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsManager : ASceneManager
{
    public CreditsUIManager UI => m_UI;
    public AudioManager Audio => m_Audio;

    [SerializeField]
    private CreditsUIManager m_UI = null;

    [SerializeField]
    private AudioManager m_Audio = null;

    public readonly AEvent OnBackRequested = new AEvent();
    private readonly AEventBinder m_Binder = new AEventBinder();

    /// <summary>
    /// Kept across the async load so HandleGameSceneLoaded can pass it to the game flow.
    /// </summary>
    [NonSerialized]
    private LevelData m_TargetLevel = null;

    protected void Awake()
    {
        GolfManager.Instance.RegisterCredits(this);
    }

    protected void OnDestroy()
    {
        Uninitialize();

        m_Binder.Unbind();
    }

    protected override void HandleInitialization()
    {
        GolfManager.Instance.RegisterAudio(m_Audio);

        if (m_UI != null)
        {
            m_Binder.Bind<LevelData>(m_UI.OnCreditsLevelTransitionFinished, HandleLevelRequested);
            m_Binder.Bind(m_UI.OnBackRequested, HandleBackRequested);

            AddModule(m_UI);
        }
    }

    protected override void HandleUninitialization()
    {
    }

    private void HandleLevelRequested(LevelData level)
    {
        if (level != null)
        {
            m_TargetLevel = level;
            // Subscribe before loading so the callback sees the load.
            SceneManager.sceneLoaded += HandleGameSceneLoaded;
            SceneManager.LoadSceneAsync("game");
        }
    }

    private void HandleGameSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Other scenes loaded in the meantime are ignored, and the handler stays subscribed until
        // "game" arrives.
        if (scene.name == "game")
        {
            SceneManager.sceneLoaded -= HandleGameSceneLoaded;
            GolfManager.Instance.Game.Flow.LoadLevel(m_TargetLevel, false, true);
        }
    }

    private void HandleBackRequested()
    {
        SceneManager.sceneLoaded += HandleMenuSceneLoaded;
        SceneManager.LoadSceneAsync("menu");
    }

    private void HandleMenuSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Unlike the game handler, this one unsubscribes on the first scene loaded, whatever its
        // name.
        SceneManager.sceneLoaded -= HandleMenuSceneLoaded;
        GolfManager.Instance.Menu.Flow.HandleTransitionFromCredits();
    }
}
