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
    public void SetPalette(WorldPaletteData palette)
    {
        m_BackImage.color = palette.ButtonBackColor;
        m_FrontImage.color = palette.ButtonFrontColor;
        m_IconImage.color = palette.ButtonIconColor;
    }
}
