/*
 * Startup behaviour that initializes the GolfManager and then chooses the first scene. If a save
 * manager exists but no save is loaded, it loads the game scene and then the startup level.
 * Otherwise it loads the menu scene. Each sceneLoaded handler removes itself once it has done its
 * work.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Events;

public class InitManager : MonoBehaviour
{
    #region Attributes

    /// <summary>
    /// Level loaded into the game scene when no save has been loaded yet.
    /// </summary>
    [SerializeField] private LevelData m_StartupLevel = null;
    
    #endregion
    #region Unity Runtime

    void Start()
    {
        Initialize();
        CheckServiceInit();
    }
		
    #endregion
    #region Private Methods

    private void Initialize()
    {
        GolfManager.Instance.Initialize();
    }
    
    private int m_GameServiceInitCounter;
    private const int GAME_SERVICE_INIT_ATTEMPTS = 5;
    private const float GAME_SERVICE_INIT_DELAY = 1f;
		
    private void CheckServiceInit()
    {
        LoadTargetScene();
    }
		
    private IEnumerator DelayedServiceInitCheck()
    {
        yield return new WaitForSeconds(GAME_SERVICE_INIT_DELAY);
        CheckServiceInit();
    }
        
    private void LoadTargetScene()
    {
        SaveManager save = GolfManager.Instance.Save;
        // A null save manager also leads to the main menu.
        if (save != null && !save.IsSaveLoaded)
        {
            StartNewGame();
        }
        else
        {
            LoadMainMenu();
        }
    }
        
    private void StartNewGame()
    {   
        // Subscribes before the async load starts, so the callback cannot be missed.
        SceneManager.sceneLoaded += HandleGameSceneLoaded;
        SceneManager.LoadSceneAsync(GolfManager.GAME_SCENE_NAME);
    }
		
    private void HandleGameSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Filters by scene name and stays subscribed until the game scene arrives.
        if (scene.name == GolfManager.GAME_SCENE_NAME)
        {
            SceneManager.sceneLoaded -= HandleGameSceneLoaded;
            // Relies on the scene's GameManager having registered itself with GolfManager in
            // Awake, which runs before sceneLoaded is raised.
            GolfManager.Instance.Game.Flow.LoadLevel(m_StartupLevel, false, true);
        }
    }

    private void LoadMainMenu()
    {
        SceneManager.sceneLoaded += HandleMenuSceneLoaded;
        SceneManager.LoadSceneAsync(GolfManager.MENU_SCENE_NAME);
    }

    private void HandleMenuSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Unlike the game handler, this unsubscribes on the first loaded scene without checking
        // its name.
        SceneManager.sceneLoaded -= HandleMenuSceneLoaded;
        GolfManager.Instance.Menu.Flow.HandleTransitionFromGame(null);
    }

    #endregion Private Methods
}
