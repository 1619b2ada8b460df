/*
 * Holds a card slot's position plus a vertical offset for the selected, deselected or despawn
 * state, and reports changes through OnPositionChanged. Update compares the local position with
 * the previous frame's value and raises the event when it moved. SetSelection and ResetSelection
 * raise the event directly, while SetDespawn changes the offset silently. GetPosition returns the
 * world position plus the offset scaled by lossyScale, which UICardView uses as its animation
 * target.
 */
using UnityEngine;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Class that handles the position of UI Cards
/// </summary>
[RequireComponent(typeof(LayoutElement))]
public class UICardAnchor : CachedMonoBehaviour
{
    // Event fields
    public readonly AEvent OnPositionChanged = new AEvent();

    // Properties
    public AnimationCurve MovementCurve { get { return m_MovementCurve; } }
    /// <summary>
    /// The offset is in local units and only y is ever set.
    /// </summary>
    public Vector3 Offset { get; private set; }

    // References
    [SerializeField] private LayoutElement m_LayoutElement;
    [SerializeField] private AnimationCurve m_MovementCurve = AnimationCurve.Linear(0, 0, 1, 1);

    private Vector3 m_LastPos;

    private const float SELECTED_OFFSET = 60f;
    private const float DESELECTED_OFFSET = 0f;
    /// <summary>
    /// A negative value places the despawn target below the slot.
    /// </summary>
    private const float DESPAWN_OFFSET = -120f;

    //--------------------------------------------------------------
    //							Unity Editor
    //--------------------------------------------------------------
    private void Awake()
    {
        // Seeding with the current position keeps the first Update from reporting a change.
        m_LastPos = Transform.localPosition;
        FindReferences();
    }

    private void Update()
    {
        // Check if the position has changed
        if(m_LastPos != Transform.localPosition)
        {
            // Notify attached objects
            OnPositionChanged.Invoke();
        }

        // Stored every frame, so each movement is reported once.
        m_LastPos = Transform.localPosition;
    }

    //--------------------------------------------------------------
    //							Functions
    //--------------------------------------------------------------
    public void ResetSelection()
    {
        Offset = new Vector3(0, DESELECTED_OFFSET);
        OnPositionChanged.Invoke();
    }

    public void SetSelection(bool set)
    {
        Offset = new Vector3(0, set ? SELECTED_OFFSET : DESELECTED_OFFSET);
        OnPositionChanged.Invoke();
    }

    public void SetDespawn()
    {
        // This does not invoke OnPositionChanged, so listeners only see the new offset through
        // GetPosition or a later event.
        Offset = new Vector3(0, DESPAWN_OFFSET);
    }

    public Vector3 GetPosition()
    {
        Vector3 offset = Offset;
        // The offset is scaled per axis into world units; a y of 60 with lossyScale.y 0.5 adds 30.
        offset.x *= Transform.lossyScale.x;
        offset.y *= Transform.lossyScale.y;
        offset.z *= Transform.lossyScale.z;
        return Transform.position + offset;
    }

    //--------------------------------------------------------------
    //							Private Functions
    //--------------------------------------------------------------
    //-------------------
    //		Unity
    //-------------------
    private void OnValidate()
    {
        FindReferences();
    }

    //-------------------
    //		Helpers
    //-------------------
    private void FindReferences()
    {
        if (m_LayoutElement == null)
        {
            // The reference is only filled when empty, so an assigned one is kept.
            m_LayoutElement = GetComponent<LayoutElement>();
        }
    }
}
