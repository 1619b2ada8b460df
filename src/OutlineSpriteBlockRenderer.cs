/*
 * Sets up an outline or pillar-shadow sprite around a block based on its neighbors, with every
 * configured direction rotated by the block's own Direction. Normal outlines fade to low alpha
 * when the neighbor in the blend direction (or, for pillars, the pillar direction) continues the
 * same surface, and stay opaque otherwise. Black pillars are shown only when the block is higher
 * than both checked neighbors, and they stretch to the height gap. An optional pushback mirrors
 * the sprite's z position when the blend-direction neighbor is higher.
 */
using UnityEngine;
using LSTools;

#pragma warning disable 0649

public class OutlineSpriteBlockRenderer : ASpriteBlockRenderer
{
    [SerializeField] private bool m_IsPillar = false;
    [SerializeField] private bool m_IsBlackPillar = false;
    [SerializeField] private bool m_IsSlopeLine = false;
    [SerializeField] private bool m_PushBackIfHigherNeighbor = false;
    [SerializeField] private EDirection m_OutlineBlendDirection = EDirection.NW;
    [SerializeField, Conditional("m_IsPillar")] private EDirection m_PillarBlendDirection = EDirection.NW;

    private ABlock m_Block = null;

    /// <summary>
    /// GetNeighborElevation returns this for a hole neighbor, so any block above -30 counts as
    /// higher than a hole.
    /// </summary>
    private const int BLACK_PILLAR_HOLE_DIFF = -30;

    /// <summary>
    /// Alpha pairs: x is used when the blend check passes and y when it fails.
    /// </summary>
    private static readonly Vector2 OUTLINE_BLEND_DEFAULT = new Vector2(0.1f, 1.0f);
    private static readonly Vector2 OUTLINE_BLEND_PILLAR = new Vector2(0.1f, 0.6f);

    public override void Initialize(ABlock block)
    {
        base.Initialize(block);

        m_Block = block;

        if (m_IsBlackPillar)
        {
            CheckBlackPillar();
        }
        else
        {
            bool neighborCheck = CheckBlend(m_OutlineBlendDirection);

            bool pillarCheck = false;
            if (m_IsPillar)
                pillarCheck = CheckBlend(m_PillarBlendDirection);

            // The outline blends if either check passes.
            SetOutlineBlend(neighborCheck | pillarCheck);
        }

        if (m_PushBackIfHigherNeighbor)
            HandleHigherNeighborPushback(m_OutlineBlendDirection);
    }

    private void CheckBlackPillar()
    {
        int neighborElevation = GetNeighborElevation(m_PillarBlendDirection);
        int cornerElevation = GetNeighborElevation(m_OutlineBlendDirection);

        int ownElevation = GetOwnElevation();

        // Example: own elevation 4 with neighbors at 2 and 3 shows the pillar at height (4 - 3) ×
        // 0.5 = 0.5. If either neighbor is at 4 or higher, the object is deactivated.
        bool valid = ownElevation > neighborElevation && ownElevation > cornerElevation;
        gameObject.SetActive(valid);

        if (valid)
        {
            int higherNeighborElevation = Mathf.Max(neighborElevation, cornerElevation);
            int heightDifference = ownElevation - higherNeighborElevation;

            m_Renderer.size = new Vector2(m_Renderer.size.x, heightDifference * ABlock.BLOCK_ELEVATION);
        }
    }

    private int GetNeighborElevation(EDirection dir)
    {
        // Rotating by the block's Direction makes directions set on the prefab follow the block's
        // rotation.
        EDirection relativeToBlockDirection = dir.GetRotatedDirection(m_Block.Data.Direction);
        ABlock cornerNeighbor = m_Block.GetNeighborBlock(relativeToBlockDirection);
        if (cornerNeighbor.IsHole)
            return BLACK_PILLAR_HOLE_DIFF;

        return cornerNeighbor.Data.Elevation;
    }

    private int GetOwnElevation()
    {
        return m_Block.Data.Elevation;
    }

    /// <summary>
    /// A matching terrain type is required first, and pillars stop there. Flat outlines then test
    /// elevations with CheckDirectionBlend. Slope-line outlines use the same offsets along the
    /// slope's Direction and expect a step of one on the opposite side. On side edges they need a
    /// neighbor slope with the same Direction and the same visual elevation.
    /// </summary>
    private bool CheckBlend(EDirection dir)
    {
        bool check = false;

        EDirection relativeToBlockDirection = dir.GetRotatedDirection(m_Block.Data.Direction);
        ABlock neighbor = m_Block.GetNeighborBlock(relativeToBlockDirection);
        if (neighbor != null)
        {
            check = m_Block.TerrainType == neighbor.TerrainType;

            // Only check offset if it's not for a pillar.
            if (check == true && m_IsPillar == false)
            {
                if (m_IsSlopeLine == false)
                {
                    check = CheckDirectionBlend(neighbor, dir, 0, 0, -1);
                }
                // Blending for slopes on it's side is different.
                else if (m_Block.Data.Direction == relativeToBlockDirection)
                {
                    check = CheckDirectionBlend(neighbor, dir, 0, 0, -1);
                }
                // Checks for the direction opposite of this slope edge.
                else if (m_Block.Data.Direction == relativeToBlockDirection.GetReverseDirection())
                {
                    check = CheckDirectionBlend(neighbor, dir, 1, 1, 0);
                }
                // Handle the case of a valid ramp.
                else
                {
                    check = neighbor.IsSloped && neighbor.Data.Direction == m_Block.Data.Direction &&
                        m_Block.GetVisualElevation() == neighbor.GetVisualElevation();
                }
            }
        }

        return check;
    }

    /// <summary>
    /// Compares visual elevations. A flat neighbor blends when this block equals neighbor +
    /// noSlopeOffset. A sloped neighbor blends when it faces the reversed rotated direction and
    /// matches neighbor + reverseOffset, or faces the rotated direction and matches neighbor +
    /// rotatedOffset. Example with offsets 0, 0, -1: own 3 blends with a flat neighbor at 3, or
    /// with a neighbor sloped in the rotated direction at 4.
    /// </summary>
    private bool CheckDirectionBlend(ABlock neighbor, EDirection direction, int noSlopeOffset, int reverseOffset, int rotatedOffset)
    {
        int elevation = m_Block.GetVisualElevation();
        int neighborElevation = neighbor.GetVisualElevation();

        EDirection rotatedDirection = direction.GetRotatedDirection(m_Block.Data.Direction);
        EDirection rotatedReverseDirection = rotatedDirection.GetReverseDirection();

        if (neighbor.IsSloped == false)
        {
            return elevation == (neighborElevation + noSlopeOffset);
        }
        else
        {
            return (neighbor.Data.Direction == rotatedReverseDirection &&
                elevation == (neighborElevation + reverseOffset)) ||
                (neighbor.Data.Direction == rotatedDirection &&
                elevation == (neighborElevation + rotatedOffset));
        }
    }

    /// <summary>
    /// These context-menu entries rerun the checks from the editor and rely on m_Block, which only
    /// Initialize sets.
    /// </summary>
    [ContextMenu("Verify Neighbor Blend")]
    private void VerifyNeighborBlend()
    {
        CheckBlend(m_OutlineBlendDirection);
    }

    [ContextMenu("Verify Pillar Blend")]
    private void VerifyPillarBlend()
    {
        CheckBlend(m_PillarBlendDirection);
    }

    [ContextMenu("Verify Black Pillar Blend")]
    private void VerifyBlackPillarBlend()
    {
        CheckBlackPillar();
    }

    /// <summary>
    /// The outline color is black with the chosen alpha: 0.1 when blended, and 1.0 when unblended,
    /// or 0.6 for unblended pillars.
    /// </summary>
    private void SetOutlineBlend(bool set)
    {
        float alpha = 1.0f;
        if (m_IsPillar == false)
        {
            alpha = set ? OUTLINE_BLEND_DEFAULT.x : OUTLINE_BLEND_DEFAULT.y;

        }
        else
        {
            alpha = set ? OUTLINE_BLEND_PILLAR.x : OUTLINE_BLEND_PILLAR.y;
        }

        Color alphaColor = Color.black;
        alphaColor.a = alpha;

        m_Renderer.color = alphaColor;
    }

    /// <summary>
    /// Mirrors the local z across the parent when the rotated neighbor in dir has a higher
    /// Data.Elevation; for example, z 0.3 becomes -0.3.
    /// </summary>
    private void HandleHigherNeighborPushback(EDirection dir)
    {
        EDirection relativeToBlockDirection = dir.GetRotatedDirection(m_Block.Data.Direction);
        ABlock cornerNeighbor = m_Block.GetNeighborBlock(relativeToBlockDirection);
        if (cornerNeighbor != null && cornerNeighbor.Data.Elevation > m_Block.Data.Elevation)
        {
            Vector3 localPosition = Transform.localPosition;
            localPosition.z = -localPosition.z;
            Transform.localPosition = localPosition;
        }
    }
}

#pragma warning restore 0649
