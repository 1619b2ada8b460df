using Rewired.ComponentControls;
using UnityEngine;
using LSTools;

/// <summary>
/// Class that handles the touch panel UI Events during the game
/// </summary>
public class UIGameTouchPanel : AUIPanel
{
	// Event Fields
	public readonly AEvent OnAimStarted = new AEvent();
	public readonly AEvent OnAimFinished = new AEvent();
	public readonly AEvent<EDirection, bool> OnDirectionChanged = new AEvent<EDirection, bool>();
	public readonly AEvent OnLaunchRequested = new AEvent();

	// Properties
	public bool IsAiming { get; private set; }
	public bool IsValid { get; private set; }

	// UI References
	[SerializeField] private TouchPad m_Pad;
	[SerializeField] private UITouchMarkerWidget m_Marker;

	// Internal Values
	private Vector2 m_CurrentPadValue = Vector2.zero;
	private LevelManager m_LevelMgr;
	private const float LAUNCH_THRESHOLD = 30;

	//----------------------------------
	//			AUIPanel Functions
	//----------------------------------
	//-----------------
	//		Implied
	//-----------------
	public override void Initialize()
	{
		base.Initialize();

		// Initialize components
        m_Pad.PressDownEvent += HandlePadPressDown;
        m_Pad.PressUpEvent += HandlePadPressUp;
        m_Pad.ValueChangedEvent += HandlePadValueChanged;
		m_Marker.Initialize();

		// Get Managers
		m_LevelMgr = GolfManager.Instance.Game.LevelMgr;
    }

	public override void Uninitialize()
    {
		// Remove event bindings
        m_Pad.ValueChangedEvent -= HandlePadValueChanged;
        m_Pad.PressUpEvent -= HandlePadPressUp;
        m_Pad.PressDownEvent -= HandlePadPressDown;

        base.Uninitialize();
    }

	//-----------------
	//		New
	//-----------------
	public void SetMarkerValid(bool set)
	{
		IsValid = set;
		m_Marker.SetValid(IsValid);
	}

    //-----------------------------------
    //			UIGameTouchPanel Functions
    //-----------------------------------
    private void HandlePadPressDown()
    {
		// Save start of drag and make visible
		m_Marker.SetVisible(true);
		// The marker root is the touch start point, so the drag is measured from where the finger
		// went down.
		m_Marker.SetRootPosition(m_Pad.touchStartPosition);
		UpdateMarker();

		// Request start
		IsAiming = true;
		// Sends a zero value first so listeners get a starting direction with launch off before
		// any drag happens.
		HandlePadValueChanged(Vector2.zero);
		OnAimStarted.Invoke();
	}

    private void HandlePadValueChanged(Vector2 value)
	{
		if(IsAiming)
		{
			// Store current pad value
			m_CurrentPadValue = value;
			UpdateMarker();

			// Don't communicate values until strict validations pass
			if(IsValid)
			{
				// Marker canLaunch should just be the current value magnitude above the launch threshold,
				// regardless of if the ball is allowed to be launched
				bool markerCanLaunch = CanLaunch();

				// Get value depending on control direction
				EDirection dir = DirectionHelper.GetDirectionFromVector((GolfManager.Instance.Options.PullControls) ? -value : value);

				// Dispatch packed values
				OnDirectionChanged.Invoke(dir, markerCanLaunch);
			}
		}
	}

	private void HandlePadPressUp()
	{
		IsAiming = false;
		OnAimFinished.Invoke();

		// Check if it's a launch
		if (CanLaunch())
		{
			OnLaunchRequested.Invoke();
		}

		// Cleanup
		m_CurrentPadValue = Vector2.zero;
		Ball ball = GetBall();

		if (ball != null)
		{
			ball.AimVisual.SetVisible(false);
		}

		m_Marker.SetVisible(false);
	}

	#region [MarkerFunctions]
	private void UpdateMarker()
	{
		float angleMod = (GolfManager.Instance.Options.PullControls) ? -1 : 1;
		// The marker uses the raw touch delta rather than the pad value, flipped the same way as
		// the direction for pull controls.
		Vector3 markerDelta = (m_Pad.touchPosition - m_Pad.touchStartPosition) * angleMod;
		m_Marker.UpdateVisuals(markerDelta, CanLaunch());
	}
	#endregion

	//-----------------------------------
	//				Helpers
	//-----------------------------------
	#region [PanelHelperFunctions]
	private bool CanLaunch()
	{
		// The launch threshold is 30 in pad value units; a drag of magnitude 29.9 aims but never
		// launches.
		return m_CurrentPadValue.magnitude >= LAUNCH_THRESHOLD;
	}

	private Ball GetBall()
	{
		if(m_LevelMgr != null)
		{
			Level level = m_LevelMgr.CurrentLevel;
			if(level != null)
			{
				return level.Ball;
			}
		}

		return null;
	}
	#endregion
}
