/*
 * Maps sound-effect types to scene AudioSources and drives the music and SFX groups of an
 * AudioMixer from integer volume settings stored in the shared options object. Initialize must run
 * first: it takes the options from GolfManager, pushes both volumes into the mixer and hands
 * itself to the music player. Toggling a volume lowers the stored 0–100 value by 10 and writes it
 * back to the options. It then re-applies the value, converting it to decibels, setting the
 * exposed mixer parameter and raising the matching change event. Subclasses extend the
 * type-to-source lookup by overriding GetSourceSFX.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    AudioMixer m_Mixer = null;

    [SerializeField]
    MusicPlayer m_MusicPlayer = null;

    [Header("Sources")]
    [SerializeField]
    AudioSource m_ButtonSelectSFX = null;

    [SerializeField]
    AudioSource m_ButtonClickSFX = null;

    [SerializeField]
    AudioSource m_ButtonInvalidSFX = null;

    [SerializeField]
    AudioSource m_LevelButtonSelectSFX = null;

    [SerializeField]
    AudioSource m_LevelButtonClickSFX = null;

    /// <summary>
    /// Set only by Initialize. The volume update and toggle methods and Start do nothing while it
    /// is null, and GetMusicVolume and GetSFXVolume need it to be set.
    /// </summary>
    [NonSerialized]
    OptionsManager m_Options = null;

    // Events
    public readonly LSTools.AEvent<float> OnMusicVolumeChanged = new LSTools.AEvent<float>();
    public readonly LSTools.AEvent<float> OnSFXVolumeChanged = new LSTools.AEvent<float>();

    // Const
    const string MUSIC_VOLUME = "mus_volume";
    const string SFX_VOLUME = "sfx_volume";
    public readonly static Vector2 VOLUME_RANGE = new Vector2(-80f, 0f);
    public const int VOLUME_START = 70;
    const int VOLUME_MAX = 100;
    const int VOLUME_STEP = 10;


    public MusicPlayer MusicPlayer { get { return m_MusicPlayer; } }


    //================================================================================
    // Init

    public void Initialize()
    {
        m_Options = GolfManager.Instance.Options;

        UpdateMusicVolume();
        UpdateSFXVolume();

        if (m_MusicPlayer != null)
        {
            m_MusicPlayer.Initialize(this);
        }
    }

    public void Uninitialize()
    {

    }

    void Start()
    {
        // Re-applies the volumes only when Initialize already ran before Start; otherwise
        // Initialize applies them itself when it is called.
        if (m_Options != null)
        {
            UpdateMusicVolume();
            UpdateSFXVolume();
        }
    }


    //================================================================================
    // SFX

    public void PlaySFX(ESFXType type)
    {
        AudioSource source = GetSourceSFX(type);
        PlaySource(source);
    }

    public void StopSFX(ESFXType type)
    {
        AudioSource source = GetSourceSFX(type);
        StopSource(source);
    }

    protected virtual AudioSource GetSourceSFX(ESFXType type)
    {
        switch (type)
        {
            case ESFXType.ButtonSelect: return m_ButtonSelectSFX;
            case ESFXType.ButtonClick: return m_ButtonClickSFX;
            case ESFXType.ButtonInvalid: return m_ButtonInvalidSFX;
            case ESFXType.LevelButtonSelect: return m_LevelButtonSelectSFX;
            case ESFXType.LevelButtonClick: return m_LevelButtonClickSFX;
        }

        return null;
    }

    public void PlaySource(AudioSource source)
    {
        // Null sources and sources without a clip are ignored, so a type with no assigned source
        // plays and stops nothing.
        if (source != null && source.clip != null)
        {
            // A playing non-looping source is stopped and restarted, so rapid repeats replay from
            // the start. A playing looping source fails both checks and keeps playing without a
            // restart.
            if (source.isPlaying && !source.loop)
            {
                source.Stop();
            }

            if (!source.isPlaying)
            {
                source.Play();
            }
        }
    }

    public void StopSource(AudioSource source)
    {
        if (source != null && source.clip != null && source.isPlaying)
        {
            source.Stop();
        }
    }


    //================================================================================
    // Music

    public void FadeOutMusic()
    {
        if (m_MusicPlayer != null)
        {
            m_MusicPlayer.FadeOut();
        }
    }


    //================================================================================
    // Vol

    public bool IsMusicActive()
    {
        // Active means a stored volume above zero, so within the toggle cycle only the 0 step
        // counts as muted.
        return (GetMusicVolume() > 0);
    }

    public int GetMusicVolume()
    {
        return m_Options.MusicVolume;
    }

    public void UpdateMusicVolume()
    {
        if (m_Mixer != null && m_Options != null)
        {
            int cur_vol = m_Options.MusicVolume;
            float float_vol = CalculateFloatVolume(cur_vol);

            m_Mixer.SetFloat(MUSIC_VOLUME, float_vol);
            OnMusicVolumeChanged?.Invoke(float_vol);
        }
    }

    public void ToggleMusicVolume()
    {
        if (m_Mixer != null && m_Options != null)
        {
            int cur_vol = m_Options.MusicVolume;
            int next_vol = ToggleIntVolume(cur_vol);
            m_Options.MusicVolume = next_vol;

            UpdateMusicVolume();
        }
    }

    public bool IsSFXActive()
    {
        return (GetSFXVolume() > 0);
    }

    public int GetSFXVolume()
    {
        return m_Options.SFXVolume;
    }

    public void UpdateSFXVolume()
    {
        if (m_Mixer != null && m_Options != null)
        {
            int cur_vol = m_Options.SFXVolume;
            float float_vol = CalculateFloatVolume(cur_vol);

            m_Mixer.SetFloat(SFX_VOLUME, float_vol);
            OnSFXVolumeChanged?.Invoke(float_vol);
        }
    }

    public void ToggleSFXVolume()
    {
        if (m_Mixer != null && m_Options != null)
        {
            int cur_vol = m_Options.SFXVolume;
            int next_vol = ToggleIntVolume(cur_vol);
            m_Options.SFXVolume = next_vol;

            UpdateSFXVolume();
        }
    }

    /// <summary>
    /// Returns 0 when there is no mixer.
    /// </summary>
    float GetMixerValue(string name)
    {
        float ret_vol = 0;
        if (m_Mixer != null)
        {
            m_Mixer.GetFloat(name, out ret_vol);
        }
        return ret_vol;
    }

    /// <summary>
    /// Steps down by 10 and wraps below zero back to full: 100, 90, ... 10, 0, then 100 again. For
    /// example 0 becomes -10, which is replaced by 100.
    /// </summary>
    int ToggleIntVolume(int value)
    {
        value -= VOLUME_STEP;
        if (value < 0) value = VOLUME_MAX;

        return value;
    }

    /// <summary>
    /// Converts a 0–100 percentage to decibels as 20·log10(value/100); the tiny offset keeps log10
    /// away from zero. Examples: 100 gives about 0 dB, 70 gives about -3.1 dB, and 0 gives 20·(-5)
    /// = -100 dB.
    /// </summary>
    float CalculateFloatVolume(int value)
    {
        return (Mathf.Log10((value / 100f) + 0.00001f) * 20);
    }
}
