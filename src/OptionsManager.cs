using UnityEngine;

/// <summary>
/// Player options, read from and written to the save on every access.
/// </summary>
public class OptionsManager
{
    #region Attributes

    private const string MUSIC_VOLUME_KEY = "opt_music_volume";
    private const string SFX_VOLUME_KEY = "opt_sfx_volume";
    private const string REDUCE_MOTION_KEY = "opt_reduce_motion";
    private const string PULL_CONTROLS_KEY = "opt_pull_controls";

    private const int VOLUME_MIN = 0;
    private const int VOLUME_MAX = 100;

    private readonly SaveManager m_Save;

    public bool DEBUG_UnlockAll { get { return false; } }

    /// <summary>
    /// 0..100, starting at AudioManager.VOLUME_START.
    /// </summary>
    public int MusicVolume
    {
        get { return m_Save.Load(MUSIC_VOLUME_KEY, AudioManager.VOLUME_START); }
        set { m_Save.Save(MUSIC_VOLUME_KEY, Mathf.Clamp(value, VOLUME_MIN, VOLUME_MAX)); }
    }

    public int SFXVolume
    {
        get { return m_Save.Load(SFX_VOLUME_KEY, AudioManager.VOLUME_START); }
        set { m_Save.Save(SFX_VOLUME_KEY, Mathf.Clamp(value, VOLUME_MIN, VOLUME_MAX)); }
    }

    public bool IsReduceMotionOn
    {
        get { return m_Save.Load(REDUCE_MOTION_KEY, false); }
        set { m_Save.Save(REDUCE_MOTION_KEY, value); }
    }

    /// <summary>
    /// When on, aiming points away from the swipe, like pulling back a slingshot.
    /// </summary>
    public bool PullControls
    {
        get { return m_Save.Load(PULL_CONTROLS_KEY, false); }
        set { m_Save.Save(PULL_CONTROLS_KEY, value); }
    }

    #endregion Attributes

    public OptionsManager(SaveManager save)
    {
        m_Save = save;
    }
}
