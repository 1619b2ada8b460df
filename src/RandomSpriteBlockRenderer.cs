/*
 * Gives a block a random sprite from a list, using the south list for SE and SW blocks when the
 * direction override is on, and randomly flips it on each enabled axis.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649

public class RandomSpriteBlockRenderer : ASpriteBlockRenderer
{
    [SerializeField] private List<Sprite> m_SpriteList = null;

    [SerializeField] private bool m_RandomXFlip = true;
    [SerializeField] private bool m_RandomYFlip = true;

    [SerializeField] private bool m_UseDirectionOverride = false;
    [SerializeField] private List<Sprite> m_SouthSpriteList = null;

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        EDirection dir = block.Data.Direction;
        List<Sprite> spriteList = m_SpriteList;
        if (m_UseDirectionOverride)
        {
            if (dir == EDirection.SE || dir == EDirection.SW)
                spriteList = m_SouthSpriteList;
        }

        // If the chosen list is empty, the prefab's sprite and flips are left untouched.
        if (spriteList.Count > 0)
        {
            int randomIdx = Random.Range(0, spriteList.Count);
            m_Renderer.sprite = spriteList[randomIdx];

            if (m_RandomXFlip)
                m_Renderer.flipX = Random.Range(0.0f, 1.0f) > 0.5f;

            if (m_RandomYFlip)
                m_Renderer.flipY = Random.Range(0.0f, 1.0f) > 0.5f;
        }
    }
}

#pragma warning restore 0649
