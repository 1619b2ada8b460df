using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using LSTools;

/// <summary>
/// Panel shown when a world is completed, leading to level select, the next world or the credits,
/// and to the world's bonus levels
/// </summary>
public class UIVictoryPanel : AUIPanel
{
    // Event Fields
    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();
    public readonly AEvent OnLevelSelectRequested = new AEvent();
    public readonly AEvent OnNextWorldRequested = new AEvent();
    public readonly AEvent OnCreditsRequested = new AEvent();

    // UI References
    [SerializeField] private UIButton m_LevelSelectButton;
    [SerializeField] private UIButton m_NextWorldButton;
    [SerializeField] private UIButton m_CreditsButton;

    [Header("Secondary Group")]
    [SerializeField] private RectTransform m_SecondaryButtonGroup;
    [SerializeField] private UILevelButton m_LevelButtonTemplate;

    // Internal Values
    private readonly List<UILevelButton> m_LevelButtons = new List<UILevelButton>();
    private readonly AEventBinder m_Binder = new AEventBinder();

    //------------------------------------------
    //			AUIPanel Functions
    //------------------------------------------
    protected override bool m_InitializeVisible => false;

    public override void Initialize()
    {
        base.Initialize();

        // The template only serves as a source for clones
        m_LevelButtonTemplate.gameObject.SetActive(false);

        m_Binder.Bind(m_LevelSelectButton.OnClicked, HandleLevelSelectClicked);
        m_Binder.Bind(m_NextWorldButton.OnClicked, HandleNextWorldClicked);
        m_Binder.Bind(m_CreditsButton.OnClicked, HandleCreditsClicked);
    }

    public override void Uninitialize()
    {
        m_Binder.Unbind();

        base.Uninitialize();
    }

    protected override void HandleShow()
    {
        base.HandleShow();

        // Controllers start on the main button
        UIButton mainButton = m_NextWorldButton.gameObject.activeSelf ? m_NextWorldButton : m_CreditsButton;
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(mainButton.gameObject);
        }
    }

    //------------------------------------------
    //		UIVictoryPanel Functions
    //------------------------------------------
    public void ResetElementVisibility()
    {
        UpdateMainButtonVisibility(false);
        DisableSecondaryButtonGroup();
    }

    /// <summary>
    /// The main button leads to the next world when there is one, otherwise to the credits.
    /// </summary>
    public void UpdateMainButtonVisibility(bool set)
    {
        m_NextWorldButton.gameObject.SetActive(set);
        m_CreditsButton.gameObject.SetActive(!set);
    }

    /// <summary>
    /// Shows one button per level, named by the level's display name; no levels hides the group.
    /// </summary>
    public void EnableSecondaryButtonGroup(List<LevelData> levels)
    {
        ClearLevelButtons();

        for (int i = 0; i < levels.Count; i++)
        {
            LevelData level = levels[i];
            if (level != null)
            {
                UILevelButton button = Instantiate(m_LevelButtonTemplate, m_SecondaryButtonGroup);
                button.Initialize();
                button.SetLevel(level);
                button.OnLevelRequested.Bind(HandleLevelRequested);
                button.gameObject.SetActive(true);

                m_LevelButtons.Add(button);
            }
        }

        m_SecondaryButtonGroup.gameObject.SetActive(m_LevelButtons.Count > 0);
    }

    public void DisableSecondaryButtonGroup()
    {
        ClearLevelButtons();
        m_SecondaryButtonGroup.gameObject.SetActive(false);
    }

    //--------------------------
    //		Event Handling
    //--------------------------
    private void HandleLevelRequested(LevelData level)
    {
        OnLevelRequested.Invoke(level);
    }

    private void HandleLevelSelectClicked()
    {
        OnLevelSelectRequested.Invoke();
    }

    private void HandleNextWorldClicked()
    {
        OnNextWorldRequested.Invoke();
    }

    private void HandleCreditsClicked()
    {
        OnCreditsRequested.Invoke();
    }

    //--------------------------
    //		Helpers
    //--------------------------
    private void ClearLevelButtons()
    {
        for (int i = 0; i < m_LevelButtons.Count; i++)
        {
            Destroy(m_LevelButtons[i].gameObject);
        }

        m_LevelButtons.Clear();
    }
}
