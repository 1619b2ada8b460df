/*
 * Extends the base audio lookup with gameplay sound sources: camera intro and outro, ball hits and
 * falls, block effects and game UI. Each inspector field maps to one ESFXType in GetSourceSFX.
 * PlaySFX and StopSFX from the base class go through this override, so these types become playable
 * wherever this component is used instead of the base one.
 */
using UnityEngine;

public class GameAudioManager : AudioManager
{
    [Space]
    [SerializeField]
    AudioSource m_CameraIntroSFX = null;

    [SerializeField]
    AudioSource m_CameraOutroSFX = null;

    [Header("Ball")]
    [SerializeField]
    AudioSource m_BallRollHitSFX = null;

    [SerializeField]
    AudioSource m_BallAirHitSFX = null;

    [SerializeField]
    AudioSource m_BallRolloverSFX = null;

    [SerializeField]
    AudioSource m_BallWallBounceSFX = null;

    [SerializeField]
    AudioSource m_BallFallShortSFX = null;

    [SerializeField]
    AudioSource m_BallFallAbyssSFX = null;

    [Header("Blocks")]
    [SerializeField]
    AudioSource m_EndEnterSFX = null;

    [SerializeField]
    AudioSource m_EndConfetti = null;

    [SerializeField]
    AudioSource m_SandStopSFX = null;

    [SerializeField]
    AudioSource m_SandLaunchSFX = null;

    [SerializeField]
    AudioSource m_QuicksandSwallowSFX = null;

    [SerializeField]
    AudioSource m_WaterSplashSFX = null;

    [SerializeField]
    AudioSource m_SpringSmallSFX = null;

    [SerializeField]
    AudioSource m_SpringLargeSFX = null;

    [SerializeField]
    AudioSource m_PortalEnterSFX = null;

    [SerializeField]
    AudioSource m_PortalExitSFX = null;

    [SerializeField]
    AudioSource m_ConveyorSFX = null;

    [SerializeField]
    AudioSource m_IceSlideSFX = null;

    [Header("Game UI")]
    [SerializeField]
    AudioSource m_WorldCompleteSFX = null;

    [SerializeField]
    AudioSource m_CardSelectSFX = null;

    [SerializeField]
    AudioSource m_CardClickSFX = null;

    [SerializeField]
    AudioSource m_CardRemoveSFX = null;

    [SerializeField]
    AudioSource m_CardInvalidSFX = null;

    [SerializeField]
    AudioSource m_UndoSFX = null;

    [SerializeField]
    AudioSource m_RestartSFX = null;


    //================================================================================
    // SFX

    protected override AudioSource GetSourceSFX(ESFXType type)
    {
        // The base mapping is tried first. It returns null both for types it does not handle and
        // for its own types whose source is unassigned. In that second case the switch below has
        // no matching case and also returns null.
        AudioSource res = base.GetSourceSFX(type);
        if (res != null)
        {
            return res;
        }

        switch (type)
        {
            case ESFXType.CameraIntro: return m_CameraIntroSFX;
            case ESFXType.CameraOutro: return m_CameraOutroSFX;
            case ESFXType.BallRollHit: return m_BallRollHitSFX;
            case ESFXType.BallAirHit: return m_BallAirHitSFX;
            case ESFXType.BallRollover: return m_BallRolloverSFX;
            case ESFXType.BallWallBounce: return m_BallWallBounceSFX;
            case ESFXType.BallFallShort: return m_BallFallShortSFX;
            case ESFXType.BallFallAbyss: return m_BallFallAbyssSFX;
            case ESFXType.EndEnter: return m_EndEnterSFX;
            case ESFXType.EndConfetti: return m_EndConfetti;
            case ESFXType.SandStop: return m_SandStopSFX;
            case ESFXType.SandLaunch: return m_SandLaunchSFX;
            case ESFXType.QuicksandSwallow: return m_QuicksandSwallowSFX;
            case ESFXType.WaterSplash: return m_WaterSplashSFX;
            case ESFXType.SpringSmall: return m_SpringSmallSFX;
            case ESFXType.SpringLarge: return m_SpringLargeSFX;
            case ESFXType.PortalEnter: return m_PortalEnterSFX;
            case ESFXType.PortalExit: return m_PortalExitSFX;
            // Conveyor and IceSlide are the types Ball starts and stops on terrain changes. If
            // these sources loop, repeated PlaySource calls leave them running instead of
            // restarting them.
            case ESFXType.Conveyor: return m_ConveyorSFX;
            case ESFXType.IceSlide: return m_IceSlideSFX;
            case ESFXType.WorldComplete: return m_WorldCompleteSFX;
            case ESFXType.CardSelect: return m_CardSelectSFX;
            case ESFXType.CardClick: return m_CardClickSFX;
            case ESFXType.CardRemove: return m_CardRemoveSFX;
            case ESFXType.CardInvalid: return m_CardInvalidSFX;
            case ESFXType.Undo: return m_UndoSFX;
            case ESFXType.Restart: return m_RestartSFX;
        }
        // Unknown types and unassigned fields both give null, which PlaySource and StopSource
        // ignore.
        return null;
    }
}
