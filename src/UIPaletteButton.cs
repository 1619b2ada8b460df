using UnityEngine;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Button whose back, front and icon images take their colours from the world palette
/// </summary>
public class UIPaletteButton : UIButton
{
    // References
    [SerializeField] private Image m_BackImage;
    [SerializeField] private Image m_FrontImage;
    [SerializeField] private Image m_IconImage;

    //--------------------------------------------------------
    //							Functions
    //--------------------------------------------------------
    /// <summary>
    /// A null palette keeps the current colours; unassigned images are skipped.
    /// </summary>
    public void SetPalette(WorldPaletteData palette)
    {
        if (palette == null)
        {
            return;
        }

        if (m_BackImage != null)
        {
            m_BackImage.color = palette.ButtonBackColor;
        }

        if (m_FrontImage != null)
        {
            m_FrontImage.color = palette.ButtonFrontColor;
        }

        if (m_IconImage != null)
        {
            m_IconImage.color = palette.ButtonIconColor;
        }
    }
}
