using LSTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coloured wipe that grows from a screen position until it covers the screen (showing), or
/// shrinks back into it (hiding), over a fixed time.
/// </summary>
public class UITransitionPanel : AUIPanel
{
    [SerializeField] private Image m_Wipe;
    [SerializeField] private float m_Duration = 0.5f;
    /// <summary>
    /// Wipe scale that covers the whole screen from any position.
    /// </summary>
    [SerializeField] private float m_CoverScale = 4f;

    public readonly AEvent OnFinished = new AEvent();

    public bool IsTransitioning { get; private set; }

    private bool m_IsShowing;
    private float m_Timer;

    protected override bool m_InitializeVisible => false;

    #region Public Methods

    public void StartTransition(Vector3 position, Color color, bool isShowing)
    {
        m_IsShowing = isShowing;
        m_Timer = 0f;
        IsTransitioning = true;

        SetColor(color);
        m_Wipe.transform.position = position;
        UpdateWipe(0f);
    }

    public void SetColor(Color color)
    {
        m_Wipe.color = color;
    }

    #endregion Public Methods

    #region Unity Runtime

    protected override void Update()
    {
        base.Update();

        if (IsTransitioning)
        {
            m_Timer += Time.deltaTime;
            float ratio = Mathf.Clamp01(m_Timer / m_Duration);
            UpdateWipe(ratio);

            if (ratio >= 1f)
            {
                IsTransitioning = false;
                OnFinished.Invoke();
            }
        }
    }

    #endregion Unity Runtime

    #region Private Methods

    private void UpdateWipe(float ratio)
    {
        float coverage = m_IsShowing ? ratio : 1f - ratio;
        m_Wipe.transform.localScale = Vector3.one * (coverage * m_CoverScale);
    }

    #endregion Private Methods
}
