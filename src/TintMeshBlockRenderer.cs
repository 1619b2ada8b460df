/*
 * Writes the block's palette colors into its material's shader properties: the low and high top
 * colors and the side color, plus the world palette's background color as fog when the level has a
 * palette. This relies on the base class having created m_Material.
 */
using UnityEngine;

#pragma warning disable 0649

public class TintMeshBlockRenderer : AMeshBlockRenderer
{
    private const string TOP_LOW_COLOR_KEYWORD = "_TopColorLow";
    private const string TOP_HIGH_COLOR_KEYWORD = "_TopColorHigh";
    private const string SIDE_COLOR_KEYWORD = "_SideColor";
    private const string FOG_COLOR_KEYWORD = "_FogColor";

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        if (m_Material != null)
        {
            m_Material.SetColor(TOP_LOW_COLOR_KEYWORD, block.PaletteData.TopColorLow);
            m_Material.SetColor(TOP_HIGH_COLOR_KEYWORD, block.PaletteData.TopColorHigh);
            m_Material.SetColor(SIDE_COLOR_KEYWORD, block.PaletteData.SideColor);

            WorldPaletteData palette = block.Level.Data.GetPalette();
            if (palette != null)
                m_Material.SetColor(FOG_COLOR_KEYWORD, palette.BackgroundColor);
        }
    }
}

#pragma warning restore 0649
