/*
 * Plays the exit from a level back to the menu: entering starts the camera outro, clears the
 * cards, hides the top panel and the tutorial window and fades the music, then OnFinished fires
 * once after CAMERA_DURATION seconds.
 */
using UnityEngine;

using LSTools;

public class PlayMenuTransitionState : AGameState
{
    private static readonly float CAMERA_DURATION = 1.2f;
    private bool m_StartedCameraOutro = false;
    private bool m_FinishedTimer = false;
    private float m_Timer = 0.0f;
    
    public readonly AEvent OnFinished = new AEvent();

    public PlayMenuTransitionState() : base(EGameStateID.PlayMenuTransitionState) { }
    
    protected override void HandleEnter(AState prevState)
    {
        GameManager gameMgr = GolfManager.Instance.Game;
        if (gameMgr != null)
        {
            if (gameMgr.Camera != null)
            {
                // The outro is told whether reduced motion is on.
                gameMgr.Camera.SetCameraOutro(GolfManager.Instance.Options.IsReduceMotionOn);
            }
            
            gameMgr.LevelMgr.ClearCards(false);
            
            gameMgr.UI.TopPanel.Hide(false, true);
          
            gameMgr.UI.TutorialPanel.DespawnCurrentWindow();
        }
        
        m_FinishedTimer = false;
        m_StartedCameraOutro = false;
        m_Timer = 0.0f;
        
        // Fade Music
        AudioManager audioManager = GolfManager.Instance.Audio;
        if (audioManager != null)
        {
            audioManager.FadeOutMusic();
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        
        // The check runs before the timer grows, so OnFinished fires on the first update that
        // begins with at least 1.2 s accumulated; m_FinishedTimer stops it firing again while the
        // state stays active.
        if (!m_FinishedTimer && m_Timer >= CAMERA_DURATION)
        {
            m_FinishedTimer = true;
            OnFinished.Invoke();
        }
        
        m_Timer += Time.deltaTime;
    }
}
