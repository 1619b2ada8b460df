using System;
using LSTools;
using UnityEngine;

/// <summary>
/// Main menu side bar: builds its side buttons from UIMainMenuSideButtonData and raises an event
/// for each. Level select and options share one slot; only the one leading away from the current
/// screen is shown.
/// </summary>
public abstract class AUIMainMenuPanel : AUIPanel
{
    [SerializeField] protected Transform m_ButtonDir;
    [SerializeField] private UIMainMenuSideButton m_ButtonTemplate;

    [Header("Buttons")]
    [SerializeField] private UIMainMenuSideButtonData m_LevelSelectData;
    [SerializeField] private UIMainMenuSideButtonData m_OptionsData;
    [SerializeField] private UIMainMenuSideButtonData m_CreditsData;
    [SerializeField] private UIMainMenuSideButtonData m_OtherGamesData;

    [Space]
    [SerializeField] private UIOtherGamesPanel m_OtherGamesPanel;

    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnOptionsRequested = new AEvent();
    public readonly AEvent OnCreditsRequested = new AEvent();
    public readonly AEvent OnOtherGamesRequested = new AEvent();

    public UIOtherGamesPanel OtherGamesPanel { get { return m_OtherGamesPanel; } }

    private UIMainMenuButton m_LevelSelectButton;
    private UIMainMenuButton m_OptionsButton;
    private UIMainMenuSideButton m_HighlightedButton;

    #region AUIPanel Functions

    public override void Initialize()
    {
        base.Initialize();

        // The template only serves as a source for clones.
        m_ButtonTemplate.gameObject.SetActive(false);

        InitializeButtons();
    }

    #endregion AUIPanel Functions

    #region Public Methods

    public void SetOptionsButtonVisible()
    {
        SetSwapButtonVisible(m_OptionsButton, m_LevelSelectButton);
    }

    public void SetLevelSelectButtonVisible()
    {
        SetSwapButtonVisible(m_LevelSelectButton, m_OptionsButton);
    }

    #endregion Public Methods

    #region Protected Methods

    protected virtual void InitializeButtons()
    {
        m_LevelSelectButton = InstantiateButton(m_LevelSelectData, HandleLevelSelectClicked);
        m_OptionsButton = InstantiateButton(m_OptionsData, HandleOptionsClicked);
        InstantiateButton(m_CreditsData, HandleCreditsClicked);
        InstantiateButton(m_OtherGamesData, HandleOtherGamesClicked);
    }

    /// <summary>
    /// Spawns a side button under m_ButtonDir, named after its label's text so it can be found.
    /// </summary>
    protected UIMainMenuButton InstantiateButton(UIMainMenuSideButtonData data, Action onClicked)
    {
        UIMainMenuSideButton button = Instantiate(m_ButtonTemplate, m_ButtonDir);
        button.gameObject.name = LocalizationManager.GetText(data.LabelKey);

        button.SetData(data);
        button.SetIconActive(data.Icon != null);
        button.SetSelection(false);

        button.OnEnter.Bind(HandleButtonSelected);
        button.OnSelected.Bind(HandleButtonSelected);
        button.OnClicked.Bind(HandleButtonClicked);
        button.OnClicked.Bind(onClicked);

        button.gameObject.SetActive(true);

        return button;
    }

    #endregion Protected Methods

    #region Event Handling

    private void HandleButtonSelected(UIButton button)
    {
        if (m_HighlightedButton != null)
        {
            m_HighlightedButton.SetHighlight(false);
        }

        m_HighlightedButton = (UIMainMenuSideButton)button;
        m_HighlightedButton.SetHighlight(true);

        // Selection sound only for pointer or pad input, not while touching.
        if (InputManager.GetTouchCount() == 0)
        {
            GolfManager.PlaySFX(ESFXType.ButtonSelect);
        }
    }

    private void HandleButtonClicked()
    {
        GolfManager.PlaySFX(ESFXType.ButtonClick);
    }

    private void HandleLevelSelectClicked()
    {
        OnLevelSelectRequested.Invoke();
    }

    private void HandleOptionsClicked()
    {
        OnOptionsRequested.Invoke();
    }

    private void HandleCreditsClicked()
    {
        OnCreditsRequested.Invoke();
    }

    private void HandleOtherGamesClicked()
    {
        OnOtherGamesRequested.Invoke();
    }

    #endregion Event Handling

    #region Private Methods

    private static void SetSwapButtonVisible(UIMainMenuButton shown, UIMainMenuButton hidden)
    {
        shown.gameObject.SetActive(true);
        hidden.gameObject.SetActive(false);
    }

    #endregion Private Methods
}
