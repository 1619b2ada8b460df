/*
 * Animates an overlay Image between a full color and the same color at zero alpha. A fade-in runs
 * from full to transparent and then deactivates the image. A fade-out, optionally delayed by a
 * coroutine, runs from transparent to full and leaves the image shown. Both starts take their
 * colors from the current level's palette background when one is available, otherwise from the
 * serialized defaults; they then reset the shared timer and set one of two direction flags that
 * FixedUpdate reads each physics step. m_FadedIn makes the two alternate: each start returns early
 * unless the other ran last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Animates an overlay image.
/// </summary>
public class FadeAnimation : AUIBehaviour 
{ 
    [SerializeField]
    private Image m_Image;

    /// <summary>
    /// Fallback pair, used when there is no game, level manager, level data or palette.
    /// </summary>
    [SerializeField]
    private Color m_DefaultFullColor;
    [SerializeField]
    private Color m_DefaultFadedColor;

    /// <summary>
    /// These are the colors actually lerped between in the running animation, rebuilt on each
    /// start.
    /// </summary>
    private Color m_FadedColor;
    private Color m_FullColor;

    [SerializeField]
    private AnimationCurve m_FadeOutCurve;
    [SerializeField]
    private AnimationCurve m_FadeInCurve;

    /// <summary>
    /// Handle of the most recent delayed fade-out, kept so a fade-in request can stop it before it
    /// fires.
    /// </summary>
    private Coroutine m_WaitingCoroutine = null;
    
    const float ANIM_DURATION = 1f;
    float m_Timer = 0;
    bool m_IsFadingOut = false;
    bool m_IsFadingIn = false;

    /// <summary>
    /// Set true when a fade-in starts and false when a fade-out starts; because it is serialized,
    /// the inspector decides which start call is accepted first.
    /// </summary>
    [SerializeField]
    bool m_FadedIn = false;

    public void StartFadeOutAnimation( float delay )
    {
        m_WaitingCoroutine = StartCoroutine( StartFadeOutCoroutine( delay ) );
    }

    IEnumerator StartFadeOutCoroutine( float delay )
    {
        yield return new WaitForSeconds( delay );
        StartFadeOut();
    }

    private void StartFadeOut()
    {
        if ( !m_FadedIn )
        {
            return;
        }

        m_FadedIn = false;

        m_FadedColor = m_DefaultFadedColor;
        m_FullColor = m_DefaultFullColor;

        LevelManager lvlMgr = null;
        if ( GolfManager.Instance.Game != null )
        {
            lvlMgr = GolfManager.Instance.Game.LevelMgr;
        }
        if ( lvlMgr != null )
        {
            LevelData lvlData = lvlMgr.CurrentLevel.Data;
            WorldPaletteData palData = lvlData != null ? lvlData.GetPalette() : null;
            if ( palData != null )
            {
                m_FullColor = palData.BackgroundColor;
                // The faded color keeps the palette RGB with alpha 0, so only opacity changes; for
                // example, background (0.2, 0.4, 0.6, 1) gives (0.2, 0.4, 0.6, 0).
                m_FadedColor = new Color( m_FullColor.r, m_FullColor.g, m_FullColor.b, 0 );
            }
        }

        m_Image.color = m_FadedColor;
        m_IsFadingIn = false;
        m_IsFadingOut = true;
        m_Timer = 0;
        // The image is activated here because a finished fade-in leaves it inactive.
        m_Image.gameObject.SetActive( true );
    }

    /// <summary>
    /// Sets up and starts the animation that fades the object out.
    /// </summary>
    public void StartFadeInAnimation()
    {
        // Cancels any pending delayed fade-out so it cannot fire after this fade-in request.
        if ( m_WaitingCoroutine != null )
        {
            StopCoroutine( m_WaitingCoroutine );
        }

        if ( m_FadedIn )
        {
            return;
        }

        m_FadedIn = true;
        
        m_FadedColor = m_DefaultFadedColor;
        m_FullColor = m_DefaultFullColor;

        LevelManager lvlMgr = null;
        if ( GolfManager.Instance.Game != null )
        {
            lvlMgr = GolfManager.Instance.Game.LevelMgr;
        }
        if ( lvlMgr != null )
        {
            LevelData lvlData = lvlMgr.CurrentLevel.Data;

            WorldPaletteData palData = lvlData != null ? lvlData.GetPalette() : null;
            if ( lvlData != null && palData != null )
            {
                m_FullColor = palData.BackgroundColor;
                m_FadedColor = new Color( m_FullColor.r, m_FullColor.g, m_FullColor.b, 0 );
            }
        }

        m_Image.color = m_FullColor;
        m_IsFadingOut = false;
        m_IsFadingIn = true;
        m_Timer = 0;

        if ( !m_Image.gameObject.activeSelf )
        {
            m_Image.gameObject.SetActive( true );
        }
    }

    void FixedUpdate()
    {
        // Each start clears the other direction flag, so at most one branch does work per step.
        if ( m_IsFadingIn && !m_IsFadingOut )
        {
            // Completion is checked before the timer advances. Time.deltaTime inside FixedUpdate
            // is the fixed step, so with Unity's default 0.02 s the timer reaches 1 after about 50
            // steps; the image is then set to the faded color and deactivated.
            if ( m_Timer >= ANIM_DURATION )
            {
                m_IsFadingIn = false;
                m_Image.color = m_FadedColor;
                m_Image.gameObject.SetActive( false );
            }

            m_Timer += Time.deltaTime;

            m_Image.color = Color.Lerp( m_FullColor, m_FadedColor, m_FadeInCurve.Evaluate( m_Timer / ANIM_DURATION ) );
        }

        if ( m_IsFadingOut )
        {
            // Fade-out ends with the image still active at its full color.
            if ( m_Timer >= ANIM_DURATION )
            {
                m_IsFadingOut = false;
                m_Image.color = m_FullColor;
            }

            m_Timer += Time.deltaTime;

            m_Image.color = Color.Lerp( m_FadedColor, m_FullColor, m_FadeOutCurve.Evaluate( m_Timer / ANIM_DURATION ) );
        }
    }
}
