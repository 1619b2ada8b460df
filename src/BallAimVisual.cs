/*
 * Shows a line pointing in the aim direction that turns in 90-degree steps and scrolls its texture
 * while visible, vibrating when it appears or changes direction.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BallAimVisual : LSTools.CachedMonoBehaviour
{
    [SerializeField]
    LineRenderer m_Renderer = null;

    [NonSerialized]
    Material m_Material = null;

    EDirection m_CurrentDirection;

    const float SCROLLING_SPEED = -1f;

    public bool IsVisible { get; private set; } = false;

    protected virtual void Awake()
    {
        FindReferences();
        // A private copy of the material, so scrolling its offset does not change other renderers
        // that share the original.
        m_Material = new Material(m_Renderer.material);
        m_Renderer.material = m_Material;

        SetVisible(false);
    }

    public void Update()
    {
        if (IsVisible)
        {
            UpdateScrolling();
        }
    }

    public void SetVisible(bool set)
    {
        // Vibrates only when going from hidden to shown.
        if (set && IsVisible != set)
        {
            GolfManager.Instance.Vibrations.Selection();
        }

        m_Renderer.enabled = set;
        IsVisible = set;
    }

    public void SetDirection(EDirection dir)
    {
        // Vibrates only for a real direction change while the line is visible.
        if (IsVisible && m_CurrentDirection != dir)
        {
            GolfManager.Instance.Vibrations.Selection();
        }

        m_CurrentDirection = dir;
        // Each direction value is a quarter turn about Y; value 2 gives 180 degrees.
        Transform.localRotation = Quaternion.Euler(0, ((int)dir) * 90, 0);
    }

    void UpdateScrolling()
    {
        Vector2 offset = m_Material.mainTextureOffset;
        // Moves the texture offset one unit per second toward negative X.
        offset.x += Time.deltaTime * SCROLLING_SPEED;
        m_Material.mainTextureOffset = offset;
    }

    void OnValidate()
    {
        FindReferences();
    }

    /// <summary>
    /// Fills an unassigned renderer from the required LineRenderer, both in the editor and at
    /// Awake.
    /// </summary>
    protected virtual void FindReferences()
    {
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<LineRenderer>();
        }
    }
}
