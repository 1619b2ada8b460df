/*
 * Drives three Cinemachine virtual cameras for intro, game and outro, along with the main camera's
 * background color and the end-of-world confetti. SetCameraIntro chooses camera data for the
 * screen orientation, places the cameras, applies zoom and the palette color, and then starts the
 * game camera. Under reduced motion it cuts straight to the game camera behind a fade; otherwise
 * it activates the game camera two frames later from a coroutine. SetCameraOutro either enables
 * the outro camera or starts a fade. The background color eases toward a target in FixedUpdate,
 * while ForceBackgroundColor sets it at once.
 */
using System.Collections;
using UnityEngine;
using Cinemachine;
using UnityEngine.Rendering.PostProcessing;

using LSTools;

public class CameraController : AModule
{
	/// <summary>
	/// These are base orthographic sizes, and the level's Zoom is added to them. For example,
	/// vertical 5 with Zoom 1.5 gives 6.5.
	/// </summary>
	const float DEFAULT_HORIZONTAL_ZOOM = 6f; 
	const float DEFAULT_VERTICAL_ZOOM = 5f;

	public const float DEFAULT_THUMBNAIL_ZOOM = 5f;

	/// <summary>
	/// Base local Y for the intro and outro cameras, which the level's IntroOffset shifts.
	/// </summary>
	const float DEFAULT_INTRO_Y_POS = 13;

	/// <summary>
	/// This is the fraction of the remaining color gap covered on each FixedUpdate step, not a rate
	/// over time.
	/// </summary>
	const float COLOR_LERP_SPEED = 0.03f;

	[SerializeField] private Camera m_Camera;
	[SerializeField] private Camera m_ThumbnailCamera;
	
	[SerializeField] private PostProcessLayer m_PostLayer;

	[Space]

	[SerializeField] private CinemachineVirtualCamera m_IntroVCamera;
	[SerializeField] private CinemachineVirtualCamera m_GameVCamera;
	[SerializeField] private CinemachineVirtualCamera m_OutroVCamera;

	[Space]

	[SerializeField] private ParticleSystem m_WorldEndConfetti;
	[SerializeField] private ParticleSystem m_WorldEndStreakConfetti;

	[SerializeField] private FadeAnimation m_FadeAnimation;

	public Camera ThumbnailCamera => m_ThumbnailCamera;

	/// <summary>
	/// The current color eases toward the target, and FixedUpdate does nothing once the two are
	/// equal.
	/// </summary>
	private Color m_TargetBackgroundColor;
	private Color m_CurrentBackgroundColor;
	/// <summary>
	/// Kept so that a new intro can stop a delayed activation still pending from an earlier intro.
	/// </summary>
	private Coroutine m_IntroCoroutine;

	/// <summary>
	/// The game camera's authored local position, captured in Awake. Per-level offsets are added to
	/// this base, so they don't pile up across levels.
	/// </summary>
	public Vector3 InitialGameCameraPos { get; private set; }

    private void Awake()
    {
		// Applies the default zoom for the current orientation before any level data is known.
		this.SetOrthographicSize(GolfManager.ASI.IsHorizontal ? DEFAULT_HORIZONTAL_ZOOM : DEFAULT_VERTICAL_ZOOM);
		this.InitialGameCameraPos = m_GameVCamera.transform.localPosition;
		m_CurrentBackgroundColor = m_Camera.backgroundColor;
		m_TargetBackgroundColor = m_Camera.backgroundColor;

		// The thumbnail camera starts inactive.
		if(m_ThumbnailCamera != null)
			m_ThumbnailCamera.gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		this.FixedUpdateBackgroundColor();
	}

    #region Overrides
    protected override void HandleInitialization()
	{
	}

	protected override void HandleUninitialization()
	{
	}
	#endregion

	/// <summary>
	/// Everything is set up before any camera is activated, so that the intro view already has the
	/// level's position, zoom and color.
	/// </summary>
	public void SetCameraIntro(LevelData data, bool isFromMain, bool isRestarting, bool reducedMotion)
	{
		bool isHorizontal = GolfManager.ASI.IsHorizontal;

		// Horizontal data is the default. Vertical screens use the widescreen-phone variant when
		// PlatformManager reports one.
		LevelCameraData camData = data.HorizontalCameraData;
		if (!isHorizontal)
			camData = PlatformManager.WidescreenPhoneCheck ? data.VerticalIPXCameraData : data.VerticalCameraData;

		// The intro and outro cameras take only the X offset; the game camera gets both X and Y
		// below.
		this.SetCameraXPosition(m_IntroVCamera, camData.Offset.x);
		this.SetCameraXPosition(m_OutroVCamera, camData.Offset.x);

		// Only the intro camera is left active, so the view starts from it.
		m_GameVCamera.gameObject.SetActive(false);
		m_OutroVCamera.gameObject.SetActive(false);
		m_IntroVCamera.gameObject.SetActive(true);

		WorldPaletteData palette = data.GetPalette();

		if(palette != null)
		{
			m_TargetBackgroundColor = palette.BackgroundColor;

			// Coming from the main menu, the color is set at once; otherwise FixedUpdate eases
			// toward the new target.
			if (isFromMain)
				this.ForceBackgroundColor(m_TargetBackgroundColor);
		}

		// Starts from the captured base each time, so repeated intros don't drift.
		Vector3 gameCamPos = this.InitialGameCameraPos;
		gameCamPos.x += camData.Offset.x;
		gameCamPos.y += camData.Offset.y;

		m_GameVCamera.transform.localPosition = gameCamPos;

		float size = isHorizontal ? DEFAULT_HORIZONTAL_ZOOM : DEFAULT_VERTICAL_ZOOM;

		size += camData.Zoom;

		this.SetOrthographicSize(size);

		float yPos = DEFAULT_INTRO_Y_POS;
		yPos += camData.IntroOffset;

		this.SetCameraPositions(yPos);

		// The intro sound is skipped when the level is restarting.
		if(!isRestarting)
			GolfManager.PlaySFX(ESFXType.CameraIntro);

		// Stops a delayed activation left over from an earlier intro so it cannot enable the game
		// camera out of turn.
		if (m_IntroCoroutine != null)
			StopCoroutine(m_IntroCoroutine);

		// Reduced motion skips the camera move: the game camera is enabled at once and a fade-in
		// covers the cut.
		if (reducedMotion)
		{
			m_GameVCamera.gameObject.SetActive(true);
			m_OutroVCamera.gameObject.SetActive(false);
			m_IntroVCamera.gameObject.SetActive(false);
			m_FadeAnimation.StartFadeInAnimation();
		}
		else
		{
			m_IntroCoroutine = this.StartCoroutine(this.DelayedCameraIntro());
		}
	}

	/// <summary>
	/// Each yield of null resumes on the next frame, so the game camera is enabled two frames after
	/// the intro camera is shown.
	/// </summary>
	private IEnumerator DelayedCameraIntro()
	{
		yield return null;
		yield return null;

		m_GameVCamera.gameObject.SetActive(true);
	}

	private void SetCameraXPosition(CinemachineVirtualCamera cam, float x)
	{
		var pos = cam.transform.localPosition;
		pos.x = x;
		cam.transform.localPosition = pos;
	}

	private void SetOrthographicSize(float size)
	{
		m_IntroVCamera.m_Lens.OrthographicSize = size;
		m_GameVCamera.m_Lens.OrthographicSize = size;
		m_OutroVCamera.m_Lens.OrthographicSize = size;
	}

	/// <summary>
	/// Both cameras copy the intro camera's X and Z and replace only Y. This depends on
	/// SetCameraXPosition having already given both the same X.
	/// </summary>
	private void SetCameraPositions(float yPos)
	{
		Vector3 position = m_IntroVCamera.transform.localPosition;
		position.y = yPos;

		m_IntroVCamera.transform.localPosition = position;
		m_OutroVCamera.transform.localPosition = position;
	}

	/// <summary>
	/// Without reduced motion, this only enables the outro camera and leaves the game camera
	/// active. With reduced motion, only the game camera stays on and a fade-out starts.
	/// </summary>
	public void SetCameraOutro(bool reducedMotion)
	{
		if (reducedMotion)
		{
			m_GameVCamera.gameObject.SetActive(true);
			m_OutroVCamera.gameObject.SetActive(false);
			m_IntroVCamera.gameObject.SetActive(false);
			m_FadeAnimation.StartFadeOutAnimation(0);
		}
		else
		{
			m_OutroVCamera.gameObject.SetActive(true);
		}
	}

	public void PlayWorldEndConfetti()
	{
		this.SetConfettiEmission(true);
	}

	/// <summary>
	/// Pausing turns emission off but leaves the systems playing, so existing particles finish.
	/// Playing again only restarts a system that has stopped.
	/// </summary>
	public void PauseWorldEndConfetti()
	{
		this.SetConfettiEmission(false);
	}

	public void StopWorldEndConfetti()
	{
		m_WorldEndConfetti.Stop();
		m_WorldEndStreakConfetti.Stop();
	}

	private void SetConfettiEmission(bool set)
	{
		this.SetParticleEmission(m_WorldEndConfetti, set);
		this.SetParticleEmission(m_WorldEndStreakConfetti, set);
	}

	/// <summary>
	/// Null systems are ignored.
	/// </summary>
	private void SetParticleEmission(ParticleSystem system, bool set)
	{
		if (system != null)
		{
			if(set && !system.isPlaying)
				system.Play();

			var em = system.emission;
			em.enabled = set;
		}
	}

	public void ForceBackgroundColor(Color col)
	{
		m_TargetBackgroundColor = col;
		this.SetBackgroundColor(col);
	}

	/// <summary>
	/// A fixed Lerp fraction gives an easing curve. Going from black to white, the channels read
	/// 0.03 after one step and 0.0591 after two.
	/// </summary>
	private void FixedUpdateBackgroundColor()
	{
		if(m_CurrentBackgroundColor != m_TargetBackgroundColor)
		{
			var col = Color.Lerp(m_CurrentBackgroundColor, m_TargetBackgroundColor, COLOR_LERP_SPEED);

			this.SetBackgroundColor(col);
		}
	}

	private void SetBackgroundColor(Color col)
	{
		m_CurrentBackgroundColor = col;
		m_Camera.backgroundColor = m_CurrentBackgroundColor;
	}
}
