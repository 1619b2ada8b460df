using UnityEngine;
using LSTools;

/// <summary>
/// Class to handle the in game flavour black bars the top and bottom screen
/// </summary>
public class UIGameBlackBarsPanel : AUIPanel
{
    // UI refs
    [SerializeField] private RectTransform m_TopBar;
    [SerializeField] private RectTransform m_BottomBar;

    // State values
    private float m_CurrentBarVisibility;
    private float m_TargetBarVisibility;
    private const float BAR_SPEED = 2;

    //--------------------------------------
    //			AUIPanel Functions
    //--------------------------------------
    protected override bool m_InitializeVisible { get { return false; } }

    protected override void Awake()
    {
        base.Awake();

        // Always show group, and ignore panel's group alpha cap
        m_Group.alpha = 1;

        ForceBarsVisibility(false);
    }

    protected override void HandleShow()
    {
        m_TargetBarVisibility = 1;
    }

    protected override void HandleHide()
    {
        m_TargetBarVisibility = 0;
    }

    protected override void Update()
    {
        base.Update();
        // Bars only animate while the panel is visible, so if the base class marks it hidden at
        // once, the hide animation may stop partway.
        if(IsVisible)
        {
            UpdateBarsVisibility();
        }
    }

    //-------------------------------------
    //			BlackBars Functions
    //-------------------------------------
    private void UpdateBarsVisibility()
    {
        if (m_CurrentBarVisibility != m_TargetBarVisibility)
        {
            // Get direction to target
            float dir = Mathf.Sign(m_TargetBarVisibility - m_CurrentBarVisibility);

            // Move to target
            m_CurrentBarVisibility += Time.deltaTime * BAR_SPEED * dir;

            // Finish transition on overshoot
            if (dir != Mathf.Sign(m_TargetBarVisibility - m_CurrentBarVisibility))
            {
                m_CurrentBarVisibility = m_TargetBarVisibility;
            }

            // Set Scale
            SetBarVisibility();
        }
    }

    private void ForceBarsVisibility(bool set)
    {
        m_TargetBarVisibility = (set) ? 1 : 0;
        m_CurrentBarVisibility = m_TargetBarVisibility;
        SetBarVisibility();
    }

    private void SetBarVisibility()
    {
        // Set Scale
        Vector3 barScale = new Vector3(1, m_CurrentBarVisibility, 1);
        m_TopBar.localScale = barScale;
        m_BottomBar.localScale = barScale;
    }
}
