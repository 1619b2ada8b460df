using LSTools;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Prompt with a yes and a no button, used for the quit confirmation and the clear-save question.
/// The states that open it play the click sounds.
/// </summary>
public class UIYesNoPanel : AUIPanel
{
    [SerializeField] private UIGolfButton m_YesButton;
    [SerializeField] private UIGolfButton m_NoButton;

    public readonly AEvent OnYesRequested = new AEvent();
    public readonly AEvent OnNoRequested = new AEvent();

    protected override bool m_InitializeVisible => false;

    public override void Initialize()
    {
        base.Initialize();

        m_YesButton.OnClicked.Bind(HandleYesClicked);
        m_NoButton.OnClicked.Bind(HandleNoClicked);
    }

    protected override void HandleShow()
    {
        base.HandleShow();

        // Navigation starts on "no", so a stray submit does not confirm.
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(m_NoButton.gameObject);
        }
    }

    private void HandleYesClicked()
    {
        OnYesRequested.Invoke();
    }

    private void HandleNoClicked()
    {
        OnNoRequested.Invoke();
    }
}
