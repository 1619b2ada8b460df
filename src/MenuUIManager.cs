using LSTools;
using UnityEngine;

/// <summary>
/// Class that handles the panels of the menu. The main menu side bar exists in a horizontal and a
/// vertical layout; only the one matching the screen is used.
/// </summary>
public class MenuUIManager : AUIManager
{
    // Panel references
    [SerializeField] private UIMainMenuHorizontalPanel m_HorizontalPanel;
    [SerializeField] private RectTransform m_HorizontalDir;
    [SerializeField] private UIMainMenuVerticalPanel m_VerticalPanel;
    [SerializeField] private RectTransform m_VerticalDir;

    /// <summary>
    /// Holds the level select and options panels; it moves into the current layout's container.
    /// </summary>
    [SerializeField] private UIMenuMainPanel m_MainPanel;
    [SerializeField] private UILevelSelectPanel m_LevelSelectPanel;
    [SerializeField] private UIMenuOptionsPanel m_OptionsPanel;
    [SerializeField] private UIYesNoPanel m_QuitConfirmPanel;
    [SerializeField] private UIYesNoPanel m_ClearSavePanel;
    [SerializeField] private UITransitionPanel m_TransitionPanel;

    public AUIMainMenuPanel CurrentPanel { get; private set; }
    public UILevelSelectPanel LevelSelectPanel { get { return m_LevelSelectPanel; } }
    public UIMenuOptionsPanel OptionsPanel { get { return m_OptionsPanel; } }
    public UIYesNoPanel QuitConfirmPanel { get { return m_QuitConfirmPanel; } }
    public UIYesNoPanel ClearSavePanel { get { return m_ClearSavePanel; } }
    public UITransitionPanel TransitionPanel { get { return m_TransitionPanel; } }

    //----------------------------------------------------------------
    //					AUIManager Functions
    //----------------------------------------------------------------
    protected override void HandleInitialization()
    {
        base.HandleInitialization();

        PreparePanel();

        // Register all panels here so they're initialized with the UI Manager
        AddPanel(m_MainPanel);
        AddPanel(CurrentPanel);
        AddPanel(CurrentPanel.OtherGamesPanel);
        AddPanel(m_LevelSelectPanel);
        AddPanel(m_OptionsPanel);
        AddPanel(m_QuitConfirmPanel);
        AddPanel(m_ClearSavePanel);
        AddPanel(m_TransitionPanel);
    }

    private void PreparePanel()
    {
        bool isHorizontal = GolfManager.Instance.IsHorizontal;
        m_HorizontalPanel.gameObject.SetActive(isHorizontal);
        m_VerticalPanel.gameObject.SetActive(!isHorizontal);
        CurrentPanel = isHorizontal ? (AUIMainMenuPanel)m_HorizontalPanel : m_VerticalPanel;

        // Only the current layout is active, so the panels move under its container before they
        // are sized.
        m_MainPanel.transform.SetParent(isHorizontal ? m_HorizontalDir : m_VerticalDir);
        m_MainPanel.ResizeAfterReparenting();
    }
}
