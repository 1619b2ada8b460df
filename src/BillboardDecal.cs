/*
 * A small sprite that DecalBlockRenderer spawns on a block. Initialize picks one of its sprites at
 * random and tints it with the block's low top color.
 */
using System.Collections.Generic;

using LSTools;

using UnityEngine;

#pragma warning disable 0649

[RequireComponent(typeof(Billboard), typeof(SpriteRenderer))]
public class BillboardDecal : CachedMonoBehaviour
{
    [SerializeField] private Billboard m_Billboard;
    [SerializeField] private SpriteRenderer m_Renderer;

    [SerializeField] private List<Sprite> m_Sprites;

    private void Awake()
    {
        FindReferences();
    }

    public void Initialize(ABlock block)
    {
        if (m_Sprites.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
            // picked; an empty list keeps the prefab's sprite.
            int spriteIdx = Random.Range(0, m_Sprites.Count);
            m_Renderer.sprite = m_Sprites[spriteIdx];
        }

        m_Renderer.color = block.PaletteData.TopColorLow;
    }

    private void OnValidate()
    {
        FindReferences();
    }

    private void FindReferences()
    {
        if (m_Billboard == null)
            m_Billboard = GetComponent<Billboard>();

        if (m_Renderer == null)
            m_Renderer = GetComponent<SpriteRenderer>();
    }
}

#pragma warning restore 0649
