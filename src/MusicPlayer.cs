using System;
using UnityEngine;

/// <summary>
/// Plays the world music on a looping source. The same clip requested again keeps playing, and a
/// fade out lowers the volume to zero before stopping.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    private AudioSource m_Source = null;

    [SerializeField]
    private float m_FadeOutDuration = 1f;

    /// <summary>
    /// The source's own volume, restored whenever a clip is played after a fade.
    /// </summary>
    [NonSerialized]
    private float m_Volume = 1f;

    [NonSerialized]
    private bool m_IsFading = false;

    #endregion Attributes
    #region Unity Runtime

    private void Update()
    {
        if (m_IsFading)
        {
            float step = m_Volume * Time.deltaTime / m_FadeOutDuration;
            m_Source.volume = Mathf.Max(0f, m_Source.volume - step);

            if (m_Source.volume <= 0f)
            {
                m_IsFading = false;
                m_Source.Stop();
            }
        }
    }

    #endregion Unity Runtime
    #region Public Methods

    /// <summary>
    /// Volume levels come from the AudioManager's mixer, so only the source itself is prepared here.
    /// </summary>
    public void Initialize(AudioManager audio)
    {
        m_Volume = m_Source.volume;
        m_Source.loop = true;
    }

    public void PlayClip(AudioClip clip)
    {
        if (clip != null)
        {
            // A fade in progress is cancelled, even when the same clip carries on.
            m_IsFading = false;
            m_Source.volume = m_Volume;

            if (m_Source.clip != clip || !m_Source.isPlaying)
            {
                m_Source.clip = clip;
                m_Source.loop = true;
                m_Source.Play();
            }
        }
    }

    public void FadeOut()
    {
        if (m_Source.isPlaying)
        {
            m_IsFading = true;
        }
    }

    #endregion Public Methods
}
