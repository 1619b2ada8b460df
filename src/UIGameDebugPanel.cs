/*
 * A debug panel with previous and next level buttons. Initialize caches the LevelManager, shows
 * the panel when debug is already active or later becomes enabled, and binds the level-load and
 * button events. A click asks the LevelManager for the neighbouring level. LoadGameLevel then
 * unloads the current level through GameFlow, and when OnUnloadFinished fires the panel unbinds
 * that handler and loads the stored target.
 */
using LSTools;

/// <summary>
/// Class that handles debug UI Events during the game.
/// </summary>
public class UIGameDebugPanel : AUIPanel
{
	// References
	[UnityEngine.SerializeField] private UIButton m_PrevLevelButton;
	[UnityEngine.SerializeField] private UIButton m_NextLevelButton;

	// Internal Values
	private LevelManager m_LevelMgr;
	/// <summary>
	/// Holds the chosen level across the asynchronous unload.
	/// </summary>
	private LevelData m_TargetLevel;
	private readonly AEventBinder m_Binder = new AEventBinder();

	//------------------------------------------
	//			AUIPanel Functions
	//------------------------------------------
	protected override bool m_InitializeVisible { get { return false; } }

    public override void Initialize()
    {
        base.Initialize();

		// Refs
		GolfManager golfMgr = GolfManager.Instance;
		// Initialize has to run before any handler here uses m_LevelMgr.
		m_LevelMgr = golfMgr.Game.LevelMgr;

		// Visibility
		m_Binder.Bind(golfMgr.OnDebugEnabled, HandleDebugEnabled);
		// This covers debug that was already active before the binding above existed.
		if(golfMgr.IsDebugActive)
		{
			Show(false);
		}

		// Callbacks
		m_Binder.Bind<Level>(m_LevelMgr.OnLevelLoaded, HandleLevelLoaded);
		m_Binder.Bind(m_PrevLevelButton.OnClicked, HandlePrevLevelButtonClicked);
		m_Binder.Bind(m_NextLevelButton.OnClicked, HandleNextLevelButtonClicked);
	}

	//------------------------------------------
	//		UIGameDebugPanel Functions
	//------------------------------------------
	//--------------------------
	//		Event Handling
	//--------------------------
	private void HandleDebugEnabled()
	{
		Show(false);
	}

	private void HandleLevelLoaded(Level level)
	{
		// Refresh button visibility
		LevelData prevLevel = m_LevelMgr.GetPrevLevel();
		// The buttons are disabled at either end of the level list.
		m_PrevLevelButton.SetInteractable(prevLevel != null);

		LevelData nextLevel = m_LevelMgr.GetNextLevel();
		m_NextLevelButton.SetInteractable(nextLevel != null);
	}

	private void HandlePrevLevelButtonClicked()
	{
		LevelData targetLevel = m_LevelMgr.GetPrevLevel();
		// A null result means there is no neighbour, so the click is ignored.
		if (targetLevel != null)
		{
			LoadGameLevel(targetLevel);
		}
	}
	
	private void HandleNextLevelButtonClicked()
	{
		LevelData targetLevel = m_LevelMgr.GetNextLevel();
		if(targetLevel != null)
		{
			LoadGameLevel(targetLevel);
		}
	}

	//--------------------------
	//		Helpers
	//--------------------------
	private void LoadGameLevel(LevelData data)
	{
		GameFlow flow = GolfManager.Instance.Game.Flow;
		if(flow != null)
		{
			m_TargetLevel = data;
			// Bound only for this unload and removed by HandleLevelUnloaded.
			m_Binder.Bind(flow.OnUnloadFinished, HandleLevelUnloaded);
			flow.UnloadLevel(false);
		}
	}

	private void HandleLevelUnloaded()
	{
		GameFlow flow = GolfManager.Instance.Game.Flow;
		if (flow != null)
		{
			// Unbinding first keeps later unloads from reloading this target.
			m_Binder.Unbind(flow.OnUnloadFinished, HandleLevelUnloaded);
			flow.LoadLevel(m_TargetLevel, false, false);
		}
	}
}
