/*
 * Sprite renderer that, when the direction override is enabled, replaces its sprite and flip flags
 * with the entry chosen by the block's Direction. With the override off, the prefab's sprite and
 * flips are left unchanged.
 */
using LSTools;

using UnityEngine;

#pragma warning disable 0649

public class DirectionalSpriteBlockRenderer : ASpriteBlockRenderer
{
    /// <summary>
    /// One direction's look: a sprite plus horizontal and vertical flips, applied together by
    /// SetSpriteData.
    /// </summary>
    [System.Serializable]
    public struct BlockSpriteData
    {
        public Sprite Sprite;
        public bool FlipX;
        public bool FlipY;
    }

    [SerializeField] private bool m_UseDirectionOverride = false;

    [SerializeField, Conditional("m_UseDirectionOverride")] private BlockSpriteData m_NWSprite;
    [SerializeField, Conditional("m_UseDirectionOverride")] private BlockSpriteData m_NESprite;
    [SerializeField, Conditional("m_UseDirectionOverride")] private BlockSpriteData m_SESprite;
    [SerializeField, Conditional("m_UseDirectionOverride")] private BlockSpriteData m_SWSprite;

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        if (m_UseDirectionOverride)
        {

            EDirection direction = block.Data.Direction;
            switch (direction)
            {
                case EDirection.NW: SetSpriteData(m_NWSprite); break;
                case EDirection.NE: SetSpriteData(m_NESprite); break;
                case EDirection.SE: SetSpriteData(m_SESprite); break;

                case EDirection.SW: SetSpriteData(m_SWSprite); break;
            }
        }
    }

    /// <summary>
    /// All three values are assigned, so an entry with no sprite clears the renderer's sprite.
    /// </summary>
    private void SetSpriteData(BlockSpriteData data)
    {
        m_Renderer.sprite = data.Sprite;
        m_Renderer.flipX = data.FlipX;
        m_Renderer.flipY = data.FlipY;
    }
}

#pragma warning restore 0649
