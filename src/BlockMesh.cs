/*
 * Mesh child that ABlock.Initialize spawns under a block. It forwards the block's second-stage
 * Initialize and its Uninitialize to each listed renderer, skipping null entries, so mesh
 * renderers receive the owning block just like the block's own renderers.
 */
using System.Collections.Generic;

#pragma warning disable 0649

public class BlockMesh : LSTools.CachedMonoBehaviour
{
    [UnityEngine.SerializeField] private List<ABlockRenderer> m_Renderers = new List<ABlockRenderer>();

    public void Initialize(ABlock block, Level level)
    {
        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            ABlockRenderer renderer = m_Renderers[i];
            if (renderer != null)
                renderer.Initialize(block);
        }
    }

    public void Uninitialize()
    {
        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            ABlockRenderer renderer = m_Renderers[i];
            if (renderer != null)
                renderer.Uninitialize();
        }
    }
}

#pragma warning restore 0649
