/*
 * Multiplies the sprite's existing color by the palette's low top color, so any prefab tint is
 * kept.
 */
using UnityEngine;

#pragma warning disable 0649

public class TintSpriteBlockRenderer : ASpriteBlockRenderer
{
    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        if (m_Renderer != null)
        {
            m_Renderer.color *= block.PaletteData.TopColorLow;
        }
    }
}

#pragma warning restore 0649
