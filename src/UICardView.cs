/*
 * Displays one card and animates it toward its UICardAnchor. Setup stores the card, binds the
 * anchor's change event, places the view below the anchor, fills the counters and background, and
 * places it again two frames later. Each visible frame, UpdatePosition eases from m_AnimStartPos
 * to the anchor's current position along the anchor's MovementCurve. Every anchor change restarts
 * that animation with a duration of distance divided by ANIMATION_SPEED. Pointer enter, select and
 * clicks are re-raised as OnEnter, OnSelected and OnClicked with the card, and FlashInvalidColor
 * pulses the background toward the invalid color.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Class that handles the visuals and position of each card in the playable area
/// </summary>
[RequireComponent(typeof(Button))]
public class UICardView : AUIBehaviour,
                          IPointerEnterHandler, ISelectHandler
{
    // Events
    public readonly AEvent OnEnter = new AEvent();
    public readonly AEvent OnSelected = new AEvent();
    /// <summary>
    /// Carries the card passed to Setup, or null if Setup never ran.
    /// </summary>
    public readonly AEvent<Card> OnClicked = new AEvent<Card>();

	// References
    [SerializeField] private Button m_Button;

    // Direction
    [SerializeField] private Transform m_AirDir;
    [SerializeField] private TMP_Text m_AirCounter;
    [SerializeField] private Transform m_RollDir;
    [SerializeField] private TMP_Text m_RollCounter;

    // Background
    [Header("Background")]
    [SerializeField]
    private Image m_Background;
    [SerializeField] private Image m_BackgroundBall;
    [SerializeField] private Image m_Frame;
    [SerializeField] private Image m_FrameSelected;

    [Header("Default Colors")]
    [SerializeField] private Color m_CardColor = Color.green;
    [SerializeField] private Color m_InvalidColor = Color.red;
    [SerializeField] private UICardViewBGSet m_RollBGSet;
    [SerializeField] private UICardViewBGSet m_AirBGSet;
    [SerializeField] private UICardViewBGSet m_BothBGSet;

    // Interaction
    [Space]
    [SerializeField] private CanvasGroup m_ForegroundGroup;

    // Properties
    public UICardAnchor Anchor { get; private set; }

    // Internal Values
    private Card m_Card;

    /// <summary>
    /// World units per second, with durations clamped between 0.01 and ANIMATION_MAX_DURATION
    /// seconds.
    /// </summary>
    private const float ANIMATION_SPEED = 250;
    private const float ANIMATION_MAX_DURATION = 1;
    private Vector3 m_AnimStartPos = Vector3.zero;
    private float m_AnimDuration = ANIMATION_MAX_DURATION;
    private float m_AnimTimer;

    /// <summary>
    /// Both targets stay grey until Setup or SetPalette assigns them.
    /// </summary>
    private Color m_TargetBGColor = Color.grey;
    private Color m_TargetInvalidColor = Color.grey;
    /// <summary>
    /// Tracks the running flash so that a new flash replaces it.
    /// </summary>
    private Coroutine m_InvalidColorFlashCoroutine;
    private const float COLOR_FLASH_DURATION = .4f;

    private const float VIEW_SPAWN_Y_OFFSET = -200;
    /// <summary>
    /// Each earlier card added in the same frame pushes the spawn point a further 50 units down;
    /// with cardsAddedThisFrame = 2 the start is 300 below.
    /// </summary>
    private const float VIEW_SPAWN_Y_EXTRA_OFFSET = -50;

    private readonly AEventBinder m_Binder = new AEventBinder();

    //--------------------------------------------------------
    //						Unity Editor
    //--------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Add button listener
        if (m_Button != null)
        {
            // This listener is removed again in OnDestroy.
            m_Button.onClick.AddListener(HandleButtonClicked);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Update pos
        if (IsVisible)
        {
            UpdatePosition();
        }
    }

    //--------------------------------------------------------
    //							Functions
    //--------------------------------------------------------
    public void Setup(Card card, UICardAnchor anchor, int cardsAddedThisFrame = 0)
    {
        m_Card = card;
        Anchor = anchor;
        // From here on, each anchor move resets the animation start and timer.
        m_Binder.Bind(Anchor.OnPositionChanged, HandleAnchorPositionChanged);
        // This also sets m_AnimStartPos, so the first animation starts from the spawn point.
        ResetPosition(cardsAddedThisFrame);

        InitializeCounters();
        InitializeBackground();
        SetSelection(false);

        // The layout width may not be final yet, so the spawn position is recomputed later.
        StartCoroutine(HandleDelayedInitialization(cardsAddedThisFrame));
    }

    public void SetPalette(WorldPaletteData palette)
    {
        if (palette != null)
        {
            // A null palette leaves the current colors untouched.
            m_TargetBGColor = palette.CardColor;
            m_TargetInvalidColor = palette.CardInvalidColor;
            SetBackgroundColor(m_TargetBGColor);
            // Set after SetBackgroundColor, which also tints the frame, so the frame keeps its own
            // palette color.
            m_Frame.color = palette.CardFrameColor;
        }
    }

    public void SetSelection(bool set)
    {
        m_Frame.gameObject.SetActive(!set);
        m_FrameSelected.gameObject.SetActive(set);
    }

    public void UnparentAnchor()
    {
        // Detaches the anchor from its layout parent.
        Anchor.Transform.SetParent(null);
    }

    public void FlashInvalidColor()
    {
        if (m_InvalidColorFlashCoroutine != null)
        {
            StopCoroutine(m_InvalidColorFlashCoroutine);
        }

        // The coroutine handle is stored so a later call can stop it and null can mark it
        // finished.
        m_InvalidColorFlashCoroutine = StartCoroutine(HandleFlashingInvalidColor());
    }

    //--------------------------------------------------------
    //						Private Functions
    //--------------------------------------------------------
    private void ResetPosition(int extraOffset = 0)
    {
        // Set the position to be out of the screen
        Vector3 offsetPos = Anchor.GetPosition();
        offsetPos.y += VIEW_SPAWN_Y_OFFSET;
        // Both offsets are applied on the world y axis.
        offsetPos.y += VIEW_SPAWN_Y_EXTRA_OFFSET * extraOffset;
        Transform.position = offsetPos;
        // The animation start is synced to the spawn point.
        m_AnimStartPos = Transform.position;
    }

    private void InitializeCounters()
    {
        // Air
        if (m_Card.Air > 0)
        {
            m_AirDir.gameObject.SetActive(true);
            m_AirCounter.text = m_Card.Air.ToString();
        }
        else
        {
            // A zero or negative value hides that counter.
            m_AirDir.gameObject.SetActive(false);
        }

        // Roll
        if (m_Card.Roll > 0)
        {
            m_RollDir.gameObject.SetActive(true);
            m_RollCounter.text = m_Card.Roll.ToString();
        }
        else
        {
            m_RollDir.gameObject.SetActive(false);
        }
    }

    private void InitializeBackground()
    {
        // Set Card type sprites
        if(m_Card.Roll > 0)
        {
            if(m_Card.Air > 0)
            {
                // Air and roll together use the combined set.
                SetBackgroundSprites(m_BothBGSet);
            }
            else
            {
                SetBackgroundSprites(m_RollBGSet);
            }
        }
        else
        {
            // The air set is also used when both values are zero or less.
            SetBackgroundSprites(m_AirBGSet);
        }

        // Set colors
        m_TargetBGColor = m_CardColor;
        // This resets to the inspector colors and overwrites any earlier palette, so SetPalette
        // has to come after Setup.
        SetBackgroundColor(m_TargetBGColor);
        m_TargetInvalidColor = m_InvalidColor;

        // Set initial frame
        m_Frame.gameObject.SetActive(true);
        m_FrameSelected.gameObject.SetActive(false);
    }

    private void SetBackgroundSprites(UICardViewBGSet set)
    {
        m_Background.sprite = set.BGSprite;
        m_BackgroundBall.sprite = set.BallSprite;
        m_Frame.sprite = set.FrameSprite;
        m_FrameSelected.sprite = set.FrameSelectedSprite;
    }

    private void SetBackgroundColor(Color col)
    {
        m_Background.color = col;
        m_BackgroundBall.color = col;
        // The frame is tinted along with the background.
        m_Frame.color = col;
    }

    //-------------------
    //		Update
    //-------------------
    private void UpdatePosition()
    {
        if (Anchor == null)
        {
            return;
        }

        // If the views position and the anchor position are the same we don't have to update,
        // since they won't change position without anchor being updated as well
        Vector3 newAnchorPos = Anchor.GetPosition();
        // The timer only advances while the view and the anchor differ.
        if(Transform.position != newAnchorPos)
        {
            // The position needs to be updated to animate from, as the position of the anchor might change
            // anytime, without warning or notification to us
            m_AnimTimer += Time.deltaTime;
            // The timer keeps growing past the duration, so animRatio goes above 1; the curve is
            // evaluated there and LerpUnclamped may overshoot or settle depending on the curve.
            float animRatio = m_AnimTimer / m_AnimDuration;
            float animDelta = Anchor.MovementCurve.Evaluate(animRatio);
            // Lerping from the stored start lets the target move mid-animation without a jump
            // back.
            Vector3 target = Vector3.LerpUnclamped(m_AnimStartPos, newAnchorPos, animDelta);
            Transform.position = target;
        }
    }

    private void HandleAnchorPositionChanged()
    {
        // On new position, calculate new duration and reset timer
        m_AnimStartPos = Transform.position;
        m_AnimTimer = 0;
        m_AnimDuration = Vector3.Distance(Transform.position, Anchor.GetPosition()) / ANIMATION_SPEED;
        // A distance of 125 gives 0.5 s, while 500 gives 4 s, which is clamped to 1 s.
        m_AnimDuration = Mathf.Clamp(m_AnimDuration, 0.01f, ANIMATION_MAX_DURATION);
    }

    private IEnumerator HandleDelayedInitialization(int extraOffset = 0)
    {
        // Reset some things after the width has been calculated
        yield return null;
        // Waiting two frames gives the layout time to calculate the width.
        yield return null;
        ResetPosition(extraOffset);
    }

    private IEnumerator HandleFlashingInvalidColor()
    {
        float timer = 0;
        while (timer < COLOR_FLASH_DURATION)
        {
            // Lerp background color
            float delta = Mathf.Sin(timer / COLOR_FLASH_DURATION * Mathf.PI);
            Color targetCol = Color.Lerp(m_TargetBGColor, m_TargetInvalidColor, delta);
            SetBackgroundColor(targetCol);

            // next frame
            timer += Time.deltaTime;
            yield return null;
        }

        // Reset color after flashing has finished
        SetBackgroundColor(m_TargetBGColor);
        // Cleared so the next call does not stop a coroutine that has already finished.
        m_InvalidColorFlashCoroutine = null;
    }

    //-------------------
    //		Events
    //-------------------
    //		UI
    //-------------------
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter.Invoke();
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnSelected.Invoke();
    }

    private void HandleButtonClicked()
    {
        // The click carries the card stored by Setup.
        OnClicked.Invoke(m_Card);
    }

    //-------------------
    //		Unity
    //-------------------
    private void OnValidate()
    {
        FindReferences();
    }

    private void OnDestroy()
    {
        if (m_Button != null)
        {
            m_Button.onClick.RemoveListener(HandleButtonClicked);
        }

        m_Binder.Unbind();
        // Stops any flash or delayed reset still pending on this view.
        StopAllCoroutines();
    }

    //--------------------
    //			Helpers
    //--------------------
    protected override void FindReferences()
    {
        base.FindReferences();

        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
    }
}
