using TMPro;
using UnityEngine;
using LSTools;

/// <summary>
/// Shows the current level's tutorial window and the hint asking for an undo
/// </summary>
public class UITutorialPanel : AUIPanel
{
    // References
    [SerializeField] private RectTransform m_WindowContainer;
    [SerializeField] private TMP_Text m_UndoHint;

    // Internal Values
    private UITutorialWindow m_CurrentWindow;
    private const string UNDO_HINT_KEY = "game_undo_hint";

    //------------------------------------------
    //			AUIPanel Functions
    //------------------------------------------
    public override void Initialize()
    {
        base.Initialize();

        SetUndoPanelVisibility(false);
    }

    //------------------------------------------
    //		UITutorialPanel Functions
    //------------------------------------------
    /// <summary>
    /// Replaces the shown window with a copy of the given one; null only removes the current one.
    /// </summary>
    public void RequestWindowSpawn(UITutorialWindow window)
    {
        DespawnCurrentWindow();

        if (window != null)
        {
            m_CurrentWindow = Instantiate(window, m_WindowContainer);
            m_CurrentWindow.gameObject.SetActive(true);
            m_CurrentWindow.Show(false);
        }
    }

    public void DespawnCurrentWindow()
    {
        if (m_CurrentWindow != null)
        {
            Destroy(m_CurrentWindow.gameObject);
        }

        m_CurrentWindow = null;
    }

    public void SetUndoPanelVisibility(bool set)
    {
        // The text is read again on every showing so it follows the current language
        if (set)
        {
            m_UndoHint.text = LocalizationManager.GetText(UNDO_HINT_KEY);
        }

        m_UndoHint.gameObject.SetActive(set);
    }
}
