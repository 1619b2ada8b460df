using UnityEngine;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Marker shown while aiming by touch: placed at the touch start, with an arrow pointing along the
/// drag, coloured by whether aiming is allowed and whether releasing would launch
/// </summary>
public class UITouchMarkerWidget : CachedMonoBehaviour
{
    // References
    [SerializeField] private Image m_Arrow;

    [Header("Visuals")]
    [SerializeField] private float m_MaxArrowLength = 200;
    [SerializeField] private Color m_InvalidColor = Color.grey;
    [SerializeField] private Color m_ValidColor = Color.white;
    [SerializeField] private Color m_LaunchColor = Color.green;

    // Internal Values
    private bool m_IsValid;
    private bool m_CanLaunch;

    //--------------------------------------------------------
    //							Functions
    //--------------------------------------------------------
    public void Initialize()
    {
        m_IsValid = false;
        UpdateVisuals(Vector3.zero, false);
        SetVisible(false);
    }

    public void SetValid(bool set)
    {
        m_IsValid = set;
        UpdateColor();
    }

    public void SetVisible(bool set)
    {
        gameObject.SetActive(set);
    }

    public void SetRootPosition(Vector2 position)
    {
        Transform.position = position;
    }

    /// <summary>
    /// The arrow turns toward the delta and stretches with its length, up to the max length.
    /// </summary>
    public void UpdateVisuals(Vector3 delta, bool canLaunch)
    {
        m_CanLaunch = canLaunch;

        RectTransform arrow = (RectTransform)m_Arrow.transform;
        Vector2 flatDelta = delta;
        float angle = Mathf.Atan2(flatDelta.y, flatDelta.x) * Mathf.Rad2Deg;
        arrow.localRotation = Quaternion.Euler(0, 0, angle);

        Vector2 size = arrow.sizeDelta;
        size.x = Mathf.Min(flatDelta.magnitude, m_MaxArrowLength);
        arrow.sizeDelta = size;

        UpdateColor();
    }

    //--------------------------------------------------------
    //						Private Functions
    //--------------------------------------------------------
    private void UpdateColor()
    {
        if (!m_IsValid)
        {
            m_Arrow.color = m_InvalidColor;
        }
        else
        {
            m_Arrow.color = m_CanLaunch ? m_LaunchColor : m_ValidColor;
        }
    }
}
