/*
 * Scatters random billboard decals over a block's top. Initialize spawns a random number of
 * decals. Each decal tries up to five random local positions inside the block's margin and keeps
 * the first one at least 0.2 from every decal already spawned; if all five tries fail, that decal
 * is skipped. Uninitialize destroys the spawned decals and empties the list.
 */
using System.Collections.Generic;

using LSTools;

using UnityEngine;

#pragma warning disable 0649

public class DecalBlockRenderer : ABlockRenderer
{
    [SerializeField] private int m_DecalCount = 4;
    [SerializeField] private BillboardDecal m_DecalPrefab;

    private const float SIZE_MARGIN = 0.1f;

    private const int POSITION_SEARCH_THRESHOLD = 5;
    private const float MIN_DECAL_OFFSET = 0.2f;

    private List<BillboardDecal> m_SpawnedDecals = new List<BillboardDecal>();

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        // Integer Random.Range excludes the maximum, so the default of 4 yields between 0 and 3
        // decals.
        int decalCount = UnityEngine.Random.Range(0, m_DecalCount);
        for (int i = 0; i < decalCount; ++i)
            SpawnDecal();
    }

    public override void Uninitialize()
    {
        ClearDecals();

        base.Uninitialize();
    }

    private void SpawnDecal()
    {
        if (m_DecalPrefab != null)
        {
            int searchIdx = 0;

            bool isValidPosition = false;
            Vector3 position = Vector3.zero;

            // Half size 0.5 minus the 0.1 margin keeps positions within ±0.4 of the center on x
            // and z.
            float searchXBoundary = ABlock.BLOCK_HALF_SIZE - SIZE_MARGIN;
            float searchZBoundary = ABlock.BLOCK_HALF_SIZE - SIZE_MARGIN;
            do
            {
                position = new Vector3(UnityEngine.Random.Range(-searchXBoundary, searchXBoundary), 0.0f,
                    UnityEngine.Random.Range(-searchZBoundary, searchZBoundary));

                // On a slope, height falls linearly with x: x -0.4 gives y 0, x 0 gives -0.2, and
                // x 0.4 gives -0.4.
                if (m_OwnerBlock.IsSloped)
                {
                    float lerp = Mathf.InverseLerp(-searchXBoundary, searchXBoundary, position.x);
                    position.y = Mathf.Lerp(0.0f, -searchZBoundary, lerp);
                }

                isValidPosition = true;
                // Distances are compared in this renderer's local space, which matches the decals
                // because each is parented here with that local position.
                for (int i = 0; i < m_SpawnedDecals.Count; ++i)
                {
                    if (isValidPosition)
                    {
                        BillboardDecal decal = m_SpawnedDecals[i];
                        if (decal != null)
                        {
                            float distance = Vector3.Distance(position, decal.Transform.localPosition);
                            if (distance < MIN_DECAL_OFFSET)
                                isValidPosition = false;
                        }
                    }
                }

                ++searchIdx;
            }
            while (isValidPosition == false && searchIdx < POSITION_SEARCH_THRESHOLD);

            if (isValidPosition == true)
            {
                BillboardDecal decal = Instantiate(m_DecalPrefab, Transform);
                decal.Transform.localPosition = position;

                decal.Initialize(m_OwnerBlock);

                m_SpawnedDecals.Add(decal);
            }
        }
    }

    private void ClearDecals()
    {
        for (int i = 0; i < m_SpawnedDecals.Count; ++i)
        {
            BillboardDecal decal = m_SpawnedDecals[i];
            if (decal != null)
            {
                Destroy(decal.gameObject);
            }
        }

        m_SpawnedDecals.Clear();
    }
}

#pragma warning restore 0649
