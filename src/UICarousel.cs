using System.Collections.Generic;
using LSTools;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal row of pages, one per world. Position is the fractional index of the page in view;
/// it moves toward TargetPosition over time and follows the pointer while dragged.
/// </summary>
public class UICarousel : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField] private Transform m_Content;
    /// <summary>
    /// Distance between two pages.
    /// </summary>
    [SerializeField] private float m_ElementSpacing = 1920f;
    /// <summary>
    /// Share of the remaining distance covered per second.
    /// </summary>
    [SerializeField] private float m_Speed = 10f;

    public readonly AEvent<float> OnDragPositionUpdated = new AEvent<float>();
    public readonly AEvent OnDragFinished = new AEvent();

    public float Position { get; private set; }
    public float TargetPosition { get; private set; }

    private readonly List<UILevelButtonsPanel> m_Elements = new List<UILevelButtonsPanel>();
    private bool m_IsDragging;

    /// <summary>
    /// Once this close to the target, the position snaps onto it.
    /// </summary>
    private const float SNAP_DISTANCE = 0.001f;

    #region Public Methods

    public void AddElement(UILevelButtonsPanel element)
    {
        element.transform.SetParent(m_Content);
        element.transform.localPosition = new Vector3(m_Elements.Count * m_ElementSpacing, 0f, 0f);
        m_Elements.Add(element);
    }

    public void SetTargetPosition(float position)
    {
        TargetPosition = position;
    }

    public void ForcePosition(float position)
    {
        TargetPosition = position;
        Position = position;
        UpdateContent();
    }

    public void Uninitialize()
    {
        for (int i = 0; i < m_Elements.Count; i++)
        {
            if (m_Elements[i] != null)
            {
                Destroy(m_Elements[i].gameObject);
            }
        }
        m_Elements.Clear();

        ForcePosition(0f);
    }

    #endregion Public Methods

    #region Unity Runtime

    private void Update()
    {
        if (!m_IsDragging && Position != TargetPosition)
        {
            Position = Mathf.Lerp(Position, TargetPosition, Mathf.Clamp01(m_Speed * Time.deltaTime));
            if (Mathf.Abs(TargetPosition - Position) < SNAP_DISTANCE)
            {
                Position = TargetPosition;
            }
            UpdateContent();
        }
    }

    #endregion Unity Runtime

    #region Drag

    public void OnDrag(PointerEventData eventData)
    {
        m_IsDragging = true;

        // Dragging left brings the next page into view; the position stays within the pages.
        Position = Mathf.Clamp(Position - eventData.delta.x / m_ElementSpacing, 0f, Mathf.Max(m_Elements.Count - 1, 0));
        UpdateContent();

        OnDragPositionUpdated.Invoke(Position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_IsDragging = false;

        // Settles on the nearest page.
        SetTargetPosition(Mathf.RoundToInt(Position));

        OnDragFinished.Invoke();
    }

    #endregion Drag

    #region Private Methods

    private void UpdateContent()
    {
        m_Content.localPosition = new Vector3(-Position * m_ElementSpacing, 0f, 0f);
    }

    #endregion Private Methods
}
