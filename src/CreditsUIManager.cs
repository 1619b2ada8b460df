/*
 * Runs the credits screen. On initialization it registers the credits and transition panels, puts
 * the credits panel under either the horizontal or the vertical layout according to GolfManager's
 * orientation flag, and plays the opening transition. Each frame it polls the Rewired player for
 * the back buttons and the scroll axes, unless the last active controller is of the Custom type.
 * Leaving the screen, by the back button or by a level picked inside the credits panel, goes
 * through StartTransition. That method drops the existing binds, fades the music and waits for the
 * transition panel's OnFinished before raising OnBackRequested or
 * OnCreditsLevelTransitionFinished.
 */
using Rewired;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using LSTools;

/// <summary>
/// Class that handles the flow of the credits menu
/// </summary>
public class CreditsUIManager : AUIManager
{
    // Panel references
    [SerializeField] private UIMenuCreditsPanel m_CreditsPanel;

    /// <summary>
    /// Only one of the horizontal and vertical sets is active at a time; PreparePanel picks it from
    /// GolfManager.Instance.IsHorizontal and reparents the credits panel under the matching Dir
    /// transform.
    /// </summary>
    [SerializeField] private CanvasGroup m_HorizontalGroup;
    [SerializeField] private RectTransform m_HorizontalDir;
    [SerializeField] protected UIGolfButton m_HorizontalBackButton;

    [SerializeField] private CanvasGroup m_VerticalGroup;
    [SerializeField] private RectTransform m_VerticalDir;
    [SerializeField] protected UIGolfButton m_VerticalBackButton;

    [SerializeField] private UITransitionPanel m_TransitionPanel;

    // Event Fields
    public readonly AEvent OnBackRequested = new AEvent();
    /// <summary>
    /// Raised with the level chosen in the credits panel, but only once the outgoing transition has
    /// finished.
    /// </summary>
    public readonly AEvent<LevelData> OnCreditsLevelTransitionFinished = new AEvent<LevelData>();

    // Internal Values
    [NonSerialized] private LevelData m_TargetLevel;
    /// <summary>
    /// RGB (211, 248, 255) scaled into the 0..1 range. It is used for the opening and back
    /// transitions, and as the fallback when a chosen level has no palette.
    /// </summary>
    public static readonly Color TRANSITION_COLOR = new Color(211 / 255f, 248 / 255f, 1f);

    public UITransitionPanel TransitionPanel { get { return m_TransitionPanel; } }
    public float SCROLL_OFFSET { get; private set; }

    //----------------------------------------------------------------
    //					AUIManager Functions
    //----------------------------------------------------------------
    protected override void HandleInitialization()
    {
        base.HandleInitialization();

        AddPanel(m_CreditsPanel);
        AddPanel(m_TransitionPanel);

        // Buttons and the level request are bound through m_Binder here, and the first
        // StartTransition call unbinds them all.
        PreparePanel();

        // Show panel
        TransitionPanel.Show(false, true);
        // The opening transition passes false as the last flag and binds no OnFinished handler,
        // unlike the exits in StartTransition.
        TransitionPanel.StartTransition(new Vector2(Screen.width, Screen.height), TRANSITION_COLOR, false);
    }

    private void Update()
    {
        UpdateInput();
    }

    private void PreparePanel()
    {
        // Enable/Disable Horizontal group
        bool isHorizontal = GolfManager.Instance.IsHorizontal;
        m_HorizontalGroup.gameObject.SetActive(isHorizontal);
        // The alpha is set together with the active state, so the group that is shown is also
        // fully opaque.
        m_HorizontalGroup.alpha = isHorizontal ? 1 : 0;

        // Horizontal Back Button
        if (m_HorizontalBackButton != null)
        {
            // Hover and keyboard selection both play the select sound, and a click starts the back
            // transition.
            m_Binder.Bind<UIButton>(m_HorizontalBackButton.OnEnter, HandleBackSelected);
            m_Binder.Bind<UIButton>(m_HorizontalBackButton.OnSelected, HandleBackSelected);
            m_Binder.Bind(m_HorizontalBackButton.OnClicked, HandleBackRequested);
        }

        // Enable/Disable Vertical group
        m_VerticalGroup.gameObject.SetActive(!isHorizontal);
        // This is the inverse of the horizontal group, so exactly one group ends up visible.
        m_VerticalGroup.alpha = isHorizontal ? 0 : 1;

        if (m_VerticalBackButton != null)
        {
            m_Binder.Bind<UIButton>(m_VerticalBackButton.OnEnter, HandleBackSelected);
            m_Binder.Bind<UIButton>(m_VerticalBackButton.OnSelected, HandleBackSelected);
            m_Binder.Bind(m_VerticalBackButton.OnClicked, HandleBackRequested);
        }

        if (m_CreditsPanel != null)
        {
            // The following panel should always be visible
            m_CreditsPanel.gameObject.SetActive(true);

            // The credits panel lives in whichever layout is active, and it is resized below once
            // the new parent is set.
            m_CreditsPanel.transform.SetParent((isHorizontal) ? m_HorizontalDir : m_VerticalDir);

            // The level request is bound before Initialize, so any request raised while the panel
            // initializes is already handled.
            m_Binder.Bind<LevelData>(m_CreditsPanel.OnLevelRequested, HandleCreditsLevelRequested);
            m_CreditsPanel.Initialize();

            // Start credits panel hidden
            m_CreditsPanel.Hide(true);
            m_CreditsPanel.Show(false);
            // Resizing runs last, after both the reparenting and the show call.
            m_CreditsPanel.ResizeAfterReparenting();
        }
    }

    //----------------------------------------------------------------
    //					Private Functions
    //----------------------------------------------------------------
    private void StartTransition(Action onFinished, Color transitionCol)
    {
        // Clean any existing binds
        m_Binder.Unbind();

        // Start audio transition
        AudioManager audio = GolfManager.Instance.Audio;
        // A missing AudioManager skips the music fade, and the transition still runs.
        if (audio != null)
        {
            audio.FadeOutMusic();
        }

        // Start Transition
        m_Binder.Bind(TransitionPanel.OnFinished, onFinished);
        // OnFinished is bound before the transition starts, so even a transition that finishes at
        // once still reaches onFinished.
        TransitionPanel.StartTransition(new Vector2(Screen.width, Screen.height), transitionCol, true);
    }

    private void UpdateInput()
    {
        // Custom controllers skip both back and scroll polling.
        if(InputManager.GetLastActiveControllerType() != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateBackInput(player);
            UpdateScrollInput(player);
        }
    }

    private void UpdateScrollInput(Player player)
    {
        if (player != null)
        {
            // Both vertical axes are negated and summed. For example, a stick value of 0.5 plus a
            // UI axis value of 1 gives -1.5.
            float scrollDir = -player.GetAxis("act_LStickVer");
            scrollDir -= player.GetAxis("act_UIVer");

            // Scroll with mouse wheel if not using a custom controller and if it's actually needed
            if (InputManager.GetLastActiveControllerType() != ControllerType.Custom && 
                Input.mouseScrollDelta.y == 0)
            {
                // Rewired's wheel axis is only used when Unity reports no wheel delta, and it is
                // scaled by 50; a mouse_Scroll value of 0.1 subtracts 5.
                float mouseVal = player.GetAxis("mouse_Scroll");
                scrollDir -= mouseVal * 50;
            }

            // The speed is sent every frame, including 0 when there is no input.
            m_CreditsPanel.UpdateScrollSpeed(scrollDir);
        }
    }

    private void UpdateBackInput(Player player)
    {
        // Back input is ignored while a transition plays, so a second press cannot restart it.
        if (!m_TransitionPanel.IsTransitioning && player != null)
        {
            if (player.GetButtonDown("act_B") ||
                player.GetButtonDown("act_Start"))
            {
                // Play sfx
                GolfManager.PlaySFX(ESFXType.ButtonClick);

                HandleBackRequested();
            }
        }
    }

    //----------------------------------------------------------------
    //					Event Handling Functions
    //----------------------------------------------------------------
    private void HandleCreditsLevelRequested(LevelData level)
    {
        // A null level is ignored and no transition starts.
        if (level != null)
        {
            m_TargetLevel = level;
            Color transitionCol = TRANSITION_COLOR;
            WorldPaletteData palette = m_TargetLevel.GetPalette();
            if (palette != null)
            {
                // A level's palette background overrides the default transition color.
                transitionCol = palette.BackgroundColor;
            }

            StartTransition(HandleCreditsLevelTransitionFinished, transitionCol);
        }
    }

    private void HandleCreditsLevelTransitionFinished()
    {
        // m_TargetLevel was stored when the level was requested.
        OnCreditsLevelTransitionFinished.Invoke(m_TargetLevel);
    }

    private void HandleBackSelected(UIButton button)
    {
        // Play sfx if not using touch
        if (InputManager.GetTouchCount() == 0)
        {
            GolfManager.PlaySFX(ESFXType.ButtonSelect);
        }
    }

    private void HandleBackRequested()
    {
        // Play sfx
        GolfManager.PlaySFX(ESFXType.ButtonClick);

        // The back exit always uses the fixed TRANSITION_COLOR.
        StartTransition(HandleMenuTransitionFinished, TRANSITION_COLOR);
    }

    private void HandleMenuTransitionFinished()
    {
        // Raised only after the back transition's OnFinished.
        OnBackRequested.Invoke();
    }
}
