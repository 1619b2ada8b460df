using LSTools;
using UnityEngine;

/// <summary>
/// Panel presenting the studio's other games, closed with its close button.
/// </summary>
public class UIOtherGamesPanel : AUIPanel
{
    [SerializeField] private UIGolfButton m_CloseButton;

    public readonly AEvent OnCloseRequested = new AEvent();

    protected override bool m_InitializeVisible => false;

    public override void Initialize()
    {
        base.Initialize();

        m_CloseButton.OnClicked.Bind(HandleCloseClicked);
    }

    private void HandleCloseClicked()
    {
        OnCloseRequested.Invoke();
    }
}
