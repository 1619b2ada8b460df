/*
 * Options panel that starts hidden and maps each option button to one setting. Clicks change music
 * or sound volume through AudioManager, or flip reduce motion and pull controls on OptionsManager,
 * then RefreshValues rewrites every value text from those managers. The clear-save button changes
 * nothing here; it only raises OnClearSaveRequested for a listener to handle. All five bindings go
 * through one binder, so Uninitialize drops them together before the base panel is uninitialized.
 */
using LSTools;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Options: music and sound volume steps, reduce motion, pull controls and the clear-save prompt.
/// Each option button shows its current value in its value text; OptionsManager keeps the values.
/// </summary>
public class UIMenuOptionsPanel : AUIPanel
{
    [SerializeField] private RectTransform m_Contents;

    [Header("Buttons")]
    [SerializeField] private UIGolfButton m_MusicButton;
    [SerializeField] private UIGolfButton m_SFXButton;
    [SerializeField] private UIGolfButton m_ReduceMotionButton;
    [SerializeField] private UIGolfButton m_PullControlsButton;
    [SerializeField] private UIGolfButton m_ClearSaveButton;

    [Header("Values")]
    [SerializeField] private TMP_Text m_MusicValue;
    [SerializeField] private TMP_Text m_SFXValue;
    [SerializeField] private TMP_Text m_ReduceMotionValue;
    [SerializeField] private TMP_Text m_PullControlsValue;

    public readonly AEvent OnClearSaveRequested = new AEvent();

    private readonly AEventBinder m_Binder = new AEventBinder();

    private const string ON_KEY = "options_on";
    private const string OFF_KEY = "options_off";

    public RectTransform Contents { get { return m_Contents; } }

    /// <summary>
    /// The panel is not visible right after Initialize.
    /// </summary>
    protected override bool m_InitializeVisible => false;

    #region AUIPanel Functions

    public override void Initialize()
    {
        base.Initialize();

        m_Binder.Bind(m_MusicButton.OnClicked, HandleMusicClicked);
        m_Binder.Bind(m_SFXButton.OnClicked, HandleSFXClicked);
        m_Binder.Bind(m_ReduceMotionButton.OnClicked, HandleReduceMotionClicked);
        m_Binder.Bind(m_PullControlsButton.OnClicked, HandlePullControlsClicked);
        m_Binder.Bind(m_ClearSaveButton.OnClicked, HandleClearSaveClicked);
    }

    public override void Uninitialize()
    {
        m_Binder.Unbind();

        base.Uninitialize();
    }

    /// <summary>
    /// The values are read again on each show, so they match settings changed while the panel was
    /// hidden.
    /// </summary>
    protected override void HandleShow()
    {
        base.HandleShow();

        RefreshValues();
    }

    #endregion AUIPanel Functions

    #region Public Methods

    public void ResetSelectionToClearSave()
    {
        // Without a current event system, no selection is set.
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(m_ClearSaveButton.gameObject);
        }
    }

    #endregion Public Methods

    #region Event Handling

    private void HandleMusicClicked()
    {
        // Played before the change, so it is heard at the old music volume.
        GolfManager.PlaySFX(ESFXType.ButtonClick);

        GolfManager.Instance.Audio.ToggleMusicVolume();
        RefreshValues();
    }

    private void HandleSFXClicked()
    {
        GolfManager.Instance.Audio.ToggleSFXVolume();
        RefreshValues();

        // Played after the change, so the click is heard at the new volume.
        GolfManager.PlaySFX(ESFXType.ButtonClick);
    }

    private void HandleReduceMotionClicked()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);

        OptionsManager options = GolfManager.Instance.Options;
        // A plain flip: each click alternates on and off.
        options.IsReduceMotionOn = !options.IsReduceMotionOn;
        RefreshValues();
    }

    private void HandlePullControlsClicked()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);

        OptionsManager options = GolfManager.Instance.Options;
        options.PullControls = !options.PullControls;
        RefreshValues();
    }

    private void HandleClearSaveClicked()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);

        // Nothing is cleared here; the listener decides what follows.
        OnClearSaveRequested.Invoke();
    }

    #endregion Event Handling

    #region Private Methods

    private void RefreshValues()
    {
        OptionsManager options = GolfManager.Instance.Options;
        AudioManager audio = GolfManager.Instance.Audio;

        // An active channel shows its volume number; an inactive one shows the localized off text
        // instead of a number.
        m_MusicValue.text = audio.IsMusicActive() ? audio.GetMusicVolume().ToString() : LocalizationManager.GetText(OFF_KEY);
        m_SFXValue.text = audio.IsSFXActive() ? audio.GetSFXVolume().ToString() : LocalizationManager.GetText(OFF_KEY);
        m_ReduceMotionValue.text = GetOnOffText(options.IsReduceMotionOn);
        m_PullControlsValue.text = GetOnOffText(options.PullControls);
    }

    private static string GetOnOffText(bool set)
    {
        return LocalizationManager.GetText(set ? ON_KEY : OFF_KEY);
    }

    #endregion Private Methods
}
