/*
 * Vertical main menu panel that adds two empty RectTransform spacers and initializes the watermark
 * before the base creates its buttons.
 */
using UnityEngine;
using LSTools;

public class UIMainMenuVerticalPanel : AUIMainMenuPanel
{
    [SerializeField] private WatermarkCanvas m_WatermarkCanvas;

    protected override void InitializeButtons()
    {
        AddButtonSpacing();
        AddButtonSpacing();

        if(m_WatermarkCanvas != null)
        {
            m_WatermarkCanvas.Initialize();
        }

        base.InitializeButtons();
    }

    private void AddButtonSpacing()
    {
        // Empty object with only a RectTransform, parented under m_ButtonDir ahead of the buttons.
        GameObject spacer = new GameObject();
        spacer.AddComponent(typeof(RectTransform));

        spacer.transform.SetParent(m_ButtonDir);
    }
}
