/*
 * Global singleton that owns the app-wide managers and the per-scene managers. Initialize builds
 * the platform, vibration, save, options, achievement and license managers once, guarded by
 * IsInitialized. Each Register method first uninitializes the manager it replaces and then
 * initializes the new one. RegisterMenu, RegisterGame and RegisterCredits also call Initialize
 * first, so the global managers exist before any scene manager starts. Update hides or shows the
 * cursor when the active controller type changes. Uninitialize tears down tracked modules in
 * reverse order and releases the save manager.
 */
using Rewired;
using System.Collections.Generic;
using LSTools;
using UnityEngine;

public class GolfManager : ASISingleton<GolfManager>
{
    #region Attributes

    /// <summary>
    /// Raised by DEBUG_SetActive and DEBUG_SetLevelUnlockActive so listeners can react when those
    /// debug modes turn on.
    /// </summary>
    public readonly AEvent OnDebugEnabled = new AEvent();
    public readonly AEvent OnDebugLevelUnlockEnabled = new AEvent();

    public SaveManager Save { get; private set; }
    public OptionsManager Options { get; private set; }
    public AchievementManager Achievements { get; private set; }
    public PlatformManager Platform { get; private set; }
    public LicenseManager License { get; private set; }

    public MenuManager Menu { get; private set; }
    public GameManager Game { get; private set; }
    public CreditsManager Credits { get; private set; }
    public AudioManager Audio { get; private set; }
    public VibrationsManager Vibrations { get; private set; }
    
    /// <summary>
    /// Guards Initialize so the global managers are built only once. Uninitialize and
    /// ForceReinitialization clear it.
    /// </summary>
    public bool IsInitialized { get; private set; }
    public bool IsDebugActive { get; private set; }
    public bool IsHorizontal => PlatformManager.IsHorizontal;

    /// <summary>
    /// Modules added through AddModule. ClearModules releases them from the last added to the
    /// first.
    /// </summary>
    protected List<AModule> m_InitializedModules = new List<AModule>();
    /// <summary>
    /// Holds only the current menu's quit subscription. RegisterMenu unbinds it before it binds the
    /// new menu's event.
    /// </summary>
    private readonly AEventBinder m_Binder = new AEventBinder();

    public bool DEBUG_IsLevelUnlockActive { get; private set; }

    /// <summary>
    /// Compared against the current controller type each frame, so the cursor state changes only
    /// when the player switches device.
    /// </summary>
    private ControllerType m_LastControllerType;
    
    public const string MENU_SCENE_NAME = "menu";
    public const string GAME_SCENE_NAME = "game";
    public const string CREDITS_SCENE_NAME = "credits";
    
    #endregion Attributes

    #region Unity Runtime

    private void OnDestroy()
    {
        Uninitialize();
    }

    #endregion Unity Runtime

    #region Public Methods

    /// <summary>
    /// Order: ensure the global managers exist, drop the old quit binding, uninitialize the old
    /// menu, then bind and initialize the new one. Passing null only tears down the previous menu.
    /// </summary>
    public void RegisterMenu(MenuManager menu)
    {
        Initialize();

        // Releases the replaced menu's quit binding, even when that menu was already destroyed.
        m_Binder.Unbind();

        if (Menu != null)
        {
            Menu.Uninitialize();
        }

        Menu = menu;

        if (Menu != null)
        {
            m_Binder.Bind(Menu.OnQuitRequested, HandleQuitRequested);
            
            Menu.Initialize();
        }
    }

    /// <summary>
    /// Called from GameManager.Awake. A second registration uninitializes the previous GameManager
    /// before the new one is initialized.
    /// </summary>
    public void RegisterGame(GameManager game)
    {
        Initialize();

        if (Game != null)
        {
            Game.Uninitialize();
        }

        Game = game;

        if (Game != null)
        {
            Game.Initialize();
        }
    }

    public void RegisterCredits(CreditsManager credits)
    {
        Initialize();

        if (Credits != null)
        {
            Credits.Uninitialize();
        }

        Credits = credits;

        if (Credits != null)
        {
            Credits.Initialize();
        }
    }

    /// <summary>
    /// Unlike the scene registrations, this does not call Initialize.
    /// GameManager.HandleInitialization calls it while it is itself being initialized.
    /// </summary>
    public void RegisterAudio(AudioManager audio)
    {
        if (Audio != null)
        {
            Audio.Uninitialize();
        }

        Audio = audio;

        if (Audio != null)
        {
            Audio.Initialize();
        }
    }

    /// <summary>
    /// Clears the flag before reloading the active scene by build index, so the next Initialize
    /// call in the reloaded scene builds the global managers again.
    /// </summary>
    public void ForceReinitialization()
    {
        IsInitialized = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.
                SceneManager.
                    GetActiveScene().
                        buildIndex);
    }

    /// <summary>
    /// SaveManager is created before OptionsManager and LicenseManager because both take it in
    /// their constructors.
    /// </summary>
    public void Initialize()
    {
        Debug.Log("Golf Manager Initialize " + IsInitialized);
        if (!IsInitialized)
        {
            InitializeLocalization();
            
            // The platform manager needs a GameObject. It is parented under this singleton's
            // transform, so it goes wherever the singleton's object goes.
            Platform = new GameObject("Platform").AddComponent<PlatformManager>();
            
            Platform.transform.SetParent(transform);
            Platform.Initialize();

            Vibrations = new VibrationsManager();
            Vibrations.Initialize();
            
            Save = new SaveManager();
            Options = new OptionsManager(Save);
            Achievements = new AchievementManager();
            License = new LicenseManager(Save);

            IsInitialized = true;
        }
    }

    #endregion Public Methods

    #region Debug functions

    void Update()
    {
        if (IsInitialized)
        {
            ControllerType controllerType = InputManager.GetLastActiveControllerType();
            if (controllerType != m_LastControllerType)
            {
                // Any controller other than the mouse, such as a keyboard or a gamepad, locks and
                // hides the cursor. Switching back to the mouse frees it.
                if (controllerType != ControllerType.Mouse)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                }
            }

            // Stored every frame after the comparison, so the next frame compares against this
            // frame's type.
            m_LastControllerType = controllerType;

            DEBUG_UpdateExpoMode();
        }
    }

    private float DEBUG_ExpoTimer;
    private const float DEBUG_EXPO_DELAY = 300f;
    
    private void DEBUG_UpdateExpoMode()
    { }

    public void DEBUG_ResetExpoModeTimer()
    {
        DEBUG_ExpoTimer = 0;
    }

    public void DEBUG_ExpoModeClearAndPlay()
    { }

    #endregion Debug functions

    #region Private Methods

    /// <summary>
    /// Does nothing unless initialized. Modules are cleared before Save is uninitialized, and the
    /// flag is reset last. OnDestroy also calls this.
    /// </summary>
    public void Uninitialize()
    {
        if (IsInitialized)
        {
            ClearModules();

            Save.Uninitialize();

            IsInitialized = false;
        }
    }

    private void HandleQuitRequested()
    {
        // Runs the same cleanup as destruction before the application exits.
        OnDestroy();
        Application.Quit(); // y'all leavin' now
    }

    private void InitializeLocalization()
    {
        LocalizationManager.Read("Assets/Resources/Localization");
    }

    public void ClearSaveDataAndReloadGame()
    {
        // The data is cleared first, so the reloaded scene starts from empty save data.
        Save.ClearSaveData();
        ForceReinitialization();
    }

    #endregion Private Methods

    #region Public Static methods

    protected void AddModule(AModule module)
    {
        // Null modules are ignored. A module is initialized before it is tracked, so ClearModules
        // only sees initialized modules.
        if (module != null)
        {
            module.Initialize();
            m_InitializedModules.Add(module);
        }
    }

    private void RemoveModule(AModule module, bool isClearing = false)
    {
        if (module != null)
        {
            module.Uninitialize();

            // During ClearModules the list is not changed inside the loop. The whole list is
            // cleared afterwards.
            if (!isClearing)
            {
                m_InitializedModules.Remove(module);
            }
        }
    }

    private void ClearModules()
    {
        // Walks backwards so modules are uninitialized in the reverse of their initialization
        // order.
        for (int i = m_InitializedModules.Count - 1; i >= 0; i--)
        {
            AModule module = m_InitializedModules[i];
            if (module != null)
            {
                RemoveModule(module, true);
            }
        }

        m_InitializedModules.Clear();
    }

    #endregion Public Static methods
    #region Sound

    /// <summary>
    /// Static shortcuts that do nothing until an AudioManager has been registered, for example in
    /// menus without a GameManager.
    /// </summary>
    public static void PlaySFX(ESFXType type)
    {
        AudioManager audio = Instance.Audio;
        if (audio != null)
        {
            audio.PlaySFX(type);
        }
    }

    public static void StopSFX(ESFXType type)
    {
        AudioManager audio = Instance.Audio;
        if (audio != null)
        {
            audio.StopSFX(type);
        }
    }
    
    #endregion
    #region debug

    /// <summary>
    /// Only the code shown sets these flags, and it never resets them, so each mode stays on once
    /// enabled.
    /// </summary>
    public void DEBUG_SetActive()
    {
        IsDebugActive = true;
        OnDebugEnabled.Invoke();
    }
    public void DEBUG_SetLevelUnlockActive()
    {
        DEBUG_IsLevelUnlockActive = true;
        OnDebugLevelUnlockEnabled.Invoke();
    }
    #endregion debug
}
