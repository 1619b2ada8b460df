/*
 * Menu state that plays the transition panel toward or away from a level. On entry it picks a
 * start point and colour, fades the music when showing, then shows and starts the panel. It raises
 * OnFinished when the panel reports the end.
 */
using UnityEngine;

using LSTools;

public class MenuGameTransitionState : AGameState
{
    private static readonly Color FALLBACK_COLOR = new Color(219f/255f, 250f/255f, 237f/255f);

    public readonly AEvent OnFinished = new AEvent();
    
    private bool m_IsShowing = true;
    private UITransitionPanel m_Panel = null;


    public MenuGameTransitionState() : base(EGameStateID.MenuGameTransition) { }


    protected override void HandleEnter(AState prevState)
    {
        MenuManager menuManager = GolfManager.Instance.Menu;
        LevelData level = menuManager.Flow.TargetLevel;

        UILevelSelectPanel levelSelectPanel = menuManager.UI.LevelSelectPanel;
        Vector3 buttonPos = Vector3.zero;
        UILevelButton button = levelSelectPanel.GetLevelButton(level);
        // The level's button is the start point only when showing; otherwise the transition starts
        // from the origin.
        if (button != null && m_IsShowing)
        {
            buttonPos = button.Transform.position;
        }

        
        Color panelColor = FALLBACK_COLOR;
        if (level != null)
        {
            WorldPaletteData palette = level.GetPalette();
            if (palette != null)
            {
                panelColor = palette.BackgroundColor;
            }
        }

        if (m_IsShowing)
        {
            AudioManager audio = GolfManager.Instance.Audio;
            if (audio != null)
            {
                audio.FadeOutMusic();
            }
        }

        m_Panel = menuManager.UI.TransitionPanel;
        // The binder keeps one binding per event and handler, so entering again does not bind
        // twice.
        m_Binder.Bind(m_Panel.OnFinished, HandleTransitionFinished);

        m_Panel.Show(false, true);
        m_Panel.StartTransition(buttonPos, panelColor, m_IsShowing);
    }
    
    /// <summary>
    /// Read in HandleEnter, so it must be set before the state is entered.
    /// </summary>
    public void SetShow(bool set)
    {
        m_IsShowing = set;
    }

    /// <summary>
    /// m_Panel is assigned in HandleEnter, so the state must have been entered once.
    /// </summary>
    public void SetPanelColor(Color col)
    {
        m_Panel.SetColor(col);
    }
    
    private void HandleTransitionFinished()
    {
        OnFinished.Invoke();
    }
}
