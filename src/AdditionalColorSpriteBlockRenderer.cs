/*
 * Tints the sprite with the palette color chosen by the block's Additional value.
 */
using UnityEngine;

public class AdditionalColorSpriteBlockRenderer : ASpriteBlockRenderer
{
    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        m_Renderer.color = m_OwnerBlock.GetAdditionalColor();
    }
}
