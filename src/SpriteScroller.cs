using System;
using UnityEngine;

/// <summary>
/// Scrolls the texture of its renderer along its block's direction, for moving water, ice and
/// conveyor belts.
/// </summary>
public class SpriteScroller : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    private Renderer m_Renderer = null;

    /// <summary>
    /// Texture offset units per second.
    /// </summary>
    [SerializeField]
    private float m_Speed = 0.5f;

    [NonSerialized]
    private Vector2 m_Direction = Vector2.zero;

    [NonSerialized]
    private Vector2 m_Offset = Vector2.zero;

    [NonSerialized]
    private bool m_IsScrolling = false;

    #endregion Attributes
    #region Unity Runtime

    private void Update()
    {
        if (m_IsScrolling)
        {
            // Kept within -1..1 so the offset never grows without bound.
            m_Offset.x = (m_Offset.x + m_Direction.x * m_Speed * Time.deltaTime) % 1f;
            m_Offset.y = (m_Offset.y + m_Direction.y * m_Speed * Time.deltaTime) % 1f;
            m_Renderer.material.mainTextureOffset = m_Offset;
        }
    }

    #endregion Unity Runtime
    #region Public Methods

    public void Initialize(ABlock block)
    {
        m_Direction = GetDirectionVector(block.Data.Direction);
        m_Offset = Vector2.zero;
        m_IsScrolling = true;
    }

    #endregion Public Methods
    #region Private Methods

    /// <summary>
    /// The reverse of DirectionHelper.GetDirectionFromVector: NE is up and right, SW down and left.
    /// </summary>
    private static Vector2 GetDirectionVector(EDirection direction)
    {
        const float diagonal = 0.70710678f;
        switch (direction)
        {
            case EDirection.NW: return new Vector2(-diagonal, diagonal);
            case EDirection.NE: return new Vector2(diagonal, diagonal);
            case EDirection.SE: return new Vector2(diagonal, -diagonal);
            case EDirection.SW: return new Vector2(-diagonal, -diagonal);
        }

        return Vector2.zero;
    }

    #endregion Private Methods
}
